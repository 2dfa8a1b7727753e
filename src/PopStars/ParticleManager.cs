/*
 * Lazily creates one helper object that builds effects from prefabs loaded from Resources by path.
 * NewParticle instantiates the prefab under a container at a local position and leaves it
 * inactive. CreateParticle places one at the origin, copies the parent's layer to every descendant
 * and sets a render queue on a RenderQueueController, adding one if absent. Callers activate the
 * result themselves.
 */
using UnityEngine;

namespace Zenmera.PopStars
{
	public class ParticleManager : MonoBehaviour 
	{
		private static ParticleManager _Instance=null;
		
		private ParticleManager() {
		}
		
		public static ParticleManager Instance{
			get{
				if (_Instance == null)
				{
					GameObject go=new GameObject("_ParticleManager");
					_Instance = go.AddComponent<ParticleManager>();
					// DontDestroyOnLoad keeps the helper alive across scene loads.
					DontDestroyOnLoad(go);
				}
				return _Instance;
			}
		}
		
		public GameObject CreateParticle(string name, GameObject parentObject, int renderQueue=6000)
		{
			GameObject go=NewParticle(name, parentObject, Vector3.zero);
			// Passing true includes inactive children, which matters because NewParticle has just
			// deactivated the root.
			Transform[] childTransfom=go.GetComponentsInChildren<Transform>(true);
			foreach(Transform child in childTransfom)
			{
				child.gameObject.layer=parentObject.layer;
			}		

			RenderQueueController rqController=go.GetComponent<RenderQueueController>();
			if (rqController==null){
				rqController=go.AddComponent<RenderQueueController>();
			}		
			rqController.RenderQueue=renderQueue;
			
			return go;	
		}
		
		public GameObject NewParticle(string name, GameObject containerObject, Vector3 position)
		{
			GameObject go = GameObject.Instantiate(UnityEngine.Resources.Load(name)) as GameObject;
			go.transform.parent=containerObject.transform;
			go.transform.localPosition=position;
			go.SetActive(false);
			return go;
		}
	}
}
