/*
 * Moves moveObject along a Catmull-Rom path that runs through its starting transform, each control
 * object in list order and endObject. It advances to the next interpolated point once per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SplineTest : MonoBehaviour
{
	public List<GameObject> controls;

    public GameObject moveObject;
    public GameObject endObject;

    IEnumerator<Vector3> store;

    public SplineTest()
    {
    }

    // Use this for initialization
    void Start()
    {
        List<Transform> trans = new List<Transform>();
        trans.Add(moveObject.transform);
        foreach (var c in controls)
            trans.Add(c.transform);
        trans.Add(endObject.transform);
        store = Interpolate.NewCatmullRom(trans.ToArray(), 20, false).GetEnumerator();
    }

    // Update is called once per frame
    void Update()
    {
        // Once MoveNext returns false, the object stays at the last point it was given.
        if (store.MoveNext())
        {
            moveObject.transform.position = store.Current;
        }
    }
}
