/*
 * Makes a camera follow the story map's scroll object every frame: x and z are copied, y is the
 * negated y times Multiple, and depth sits DepthOffset above the base camera.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
	public class MapCameraController : MonoBehaviour 
	{
		public StoryTasksViewController controller;
		public float Multiple;
		public float DepthOffset;
		
		private Camera cam;
		
		void Start () 
		{
			cam = GetComponent<Camera>();
			cam.depth = controller.BaseCamera.depth + DepthOffset;
		}
		
		void Update () 
		{
			cam.transform.localPosition = new Vector3(controller.ScrollObj.transform.localPosition.x, -controller.ScrollObj.transform.localPosition.y * Multiple, controller.ScrollObj.transform.localPosition.z);
		}
	}
}
