/*
 * Object pool keyed by Resources path. Create gets an object from the path's PoolItem, either
 * reusing a queued one or instantiating the loaded prefab and naming it after the path, then
 * parents, positions and activates it. Remove looks the pool up by the object's name, so a spawned
 * object must keep its name. Preload fills a queue ahead of time. Clear destroys only queued
 * objects. Objects in use are not tracked. Instance lazily creates a host object that is not
 * marked to survive scene loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Zenmera.PopStars
{
	public class RenderPoolManager : MonoBehaviour 
	{
		class PoolItem
		{
			private string path;
			private UnityEngine.Object obj;
			private Queue<GameObject> Items=new Queue<GameObject>();
			
			public PoolItem(string path)
			{
				this.path=path;
				obj=null;
				// With an empty path nothing is loaded, and Spawn then returns null for a new
				// object.
				if(!string.IsNullOrEmpty(path))
				{
				  obj = Resources.Load<GameObject>(path);
				}
			}
			
			public GameObject Spawn()
			{
				// Queued objects come back first-in, first-out, already inactive and unparented.
				if(Items.Count > 0)
				{
					return Items.Dequeue();
				}
				
				GameObject go=null;
				if(obj != null)
				{
					go = GameObject.Instantiate(obj) as GameObject;
				}
				if(go != null)
				{
					go.name=path;
				}
				
				return go;
			}
			
			public void Despawn(GameObject go)
			{
				if(go != null)
				{
					ParticleAnimHelper.Stop(go);
					// Detaching keeps a pooled object alive if its former parent is later
					// destroyed.
					go.transform.parent=null;
					go.transform.localPosition=Vector3.zero;
					go.transform.localRotation=Quaternion.identity;
					go.transform.localScale=Vector3.one;
					go.SetActive(false);
					Items.Enqueue(go);
				}
			}
			
			public void DestroySelf()
			{
				obj=null;
				
				foreach(var go in Items)
				{
					GameObject.Destroy(go);
				}
				Items.Clear();
			}
		}
		
		private static RenderPoolManager _instance;
		
		private Dictionary<string, PoolItem> _pools=new Dictionary<string, PoolItem>();
		
		private RenderPoolManager() {
		}
		
		public GameObject Spawn(string path)
		{
			PoolItem pool;
			// On a miss, TryGetValue leaves pool null, and a pool is made for the path.
			_pools.TryGetValue(path, out pool);
			if(pool == null)
			{
				pool=new PoolItem(path);
				_pools[path]=pool;
			}
			
			return pool.Spawn();
		}
		
		public void Despawn(GameObject go, string path)
		{
			PoolItem pool;
			_pools.TryGetValue(path, out pool);
			if(pool == null)
			{
				// Despawning under a path never spawned still creates its pool, so any object can
				// be queued under its name.
				pool=new PoolItem(path);
				_pools[path]=pool;
			}
			
			pool.Despawn(go);
		}
		
		public bool ContrainPool(string path)
		{
			return _pools.ContainsKey(path);
		}
		
		public void Clear()
		{
			foreach(var pool in _pools.Values)
			{
				pool.DestroySelf();
			}
			_pools.Clear();
		}
		
		public static RenderPoolManager Instance{
			get{
				if (null == _instance)
				{
					GameObject go=new GameObject("_EffectManager");
					_instance = go.AddComponent<RenderPoolManager>();
				}
				return _instance;
			}
		}
		
		public void Preload(string path,int num=1)
		{
			List<GameObject> list=new List<GameObject>();
			// All copies are created before any is removed. Removing inside this loop would make
			// each Create reuse the same object, so num=3 would leave one queued copy instead of
			// three.
			for (int i=0; i<num; ++i){
				GameObject go=Create(path);
				go.SetActive(false);
				list.Add(go);
			}
			foreach (GameObject go in list){
				Remove(go);			
			}		
		}
		
		public GameObject Create(string path)
		{
			return Create(path, Vector3.zero);
		}
		
		public GameObject Create(string path, Vector3 localPos)
		{
			return Create(path, localPos, null);
		}
		
		public GameObject Create(string path, Vector3 localPos, Transform parent)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			
			GameObject go=Spawn(path);
			
			if (go != null)
			{
				// A fresh instance is active straight after Instantiate. Toggling it off and on
				// again makes its components re-enable after it has been placed.
				go.SetActive(false);
				
				go.transform.parent=parent;
				go.transform.localPosition=localPos;
				go.transform.localScale=Vector3.one;
				
				go.SetActive(true);
				return go;
			}
			
			Logger.LogError("not found: "+path);
			
			return null;
		}
		
		public void Remove(GameObject go)
		{
			if( null == go)
			{
				return;
			}
			// The name was set to the path in Spawn and serves as the pool key.
			Despawn(go, go.name);
		}			
	}
}
