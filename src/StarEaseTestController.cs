/*
 * Builds a 10x10 grid of star prefabs at Start. Each star gets a random colour sprite and a
 * RealignEaseEffect centred on the scene object named "Center".
 */
using UnityEngine;
using ZenmeRa.Resource;
using Zenmera.PopStars;

public class StarEaseTestController : MonoBehaviour
{
    private const int ROW = 10;
    private const int COL = 10;
    private const int STAR_SIZE = 50;

    public Transform starPos;

    public StarEaseTestController()
    {
    }

    // Use this for initialization
    void Start()
    {
        GameObject center = GameObject.Find("Center");
        for (int row = 0; row < ROW; ++row)
        {
            for (int col = 0; col < COL; ++col)
            {
                // Columns step right and rows step down, 50 units apart. Example: row 2, col 3
                // gives an offset of (150, -100, 0) from starPos.
                Vector3 pos = starPos.localPosition + new Vector3(col * STAR_SIZE, -row * STAR_SIZE, 0f);

                GameObject star = (GameObject)Instantiate(Resources.Load(R.Panel.board_nine_star.Path), pos, Quaternion.identity);
                // After reparenting, localPosition is reset to pos because pos is in starPos's
                // parent space, while Instantiate applied it as a world position.
                star.transform.parent = starPos.parent;
                star.transform.localPosition = pos;
                star.transform.localScale = Vector3.one;
                UISprite sr = star.GetComponent<UISprite>();
                // Random.Range with ints excludes the upper bound, so the colour values run from 1
                // to 5. The sprite name is "star_" plus the lower-cased enum name.
                Star.StarColor colorType = (Star.StarColor)Random.Range(1, 6);
                sr.spriteName = "star_" + colorType.ToString().ToLower();

                RealignEaseEffect ease = star.AddComponent<RealignEaseEffect>();
                ease.SetCenter(center.transform);                
            }
        }
    }
}
