using Zenmera.PopStars;
using UnityEngine;

/// <summary>
/// Clone of a prefab with given path and file name
/// </summary>
public class GirlModelPrefabCloneController : PrefabTemplateController
{
    public GirlModelPrefabCloneController()
    {
    }

    // Get prefab path
    protected override string GetFilePath()
    {
        // The trailing slash is part of the returned path; GetPrefabName supplies "girl"
        // separately.
        return "character/";
    }

    // Get the prefab name
    protected override string GetPrefabName()
    {
        return "girl";
    }


    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }
}
