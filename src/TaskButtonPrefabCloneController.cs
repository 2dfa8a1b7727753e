using Zenmera.PopStars;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Clone of a prefab with given path and file name
/// </summary>
public class TaskButtonPrefabCloneController : PrefabTemplateController
{
	/// <summary>
	/// Public fields filled from outside, for example in the Inspector; nothing in this class reads
	/// them.
	/// </summary>
	public int Level;
	public StoryTasksViewController StoryTasksController;
	public List<Transform> WayPoints;
	
    public TaskButtonPrefabCloneController()
    {
    }

    // Get prefab path
    protected override string GetFilePath()
    {
        return "communal_prefab/";
    }

    // Get the prefab name
    protected override string GetPrefabName()
    {
        return "task_button";
    }


    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }
}
