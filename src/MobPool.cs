/*
 * Keeps deactivated copies of each prefab in one queue per prefab index, all parented under a
 * single container object. Preload must run first because it builds the container and the queues.
 * GetObjectForIndex hands objects out active and unparented, and PoolObject takes them back under
 * the index the caller passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MobPool : MonoBehaviour {
	public GameObject[] prefabs;
	public Queue<GameObject>[] Pool;

	protected GameObject containerObject;
	// Use this for initialization
	void Start () {

	}
	
	public void Preload(int[] counts) {
		containerObject = new GameObject ("Pool_" + gameObject.name);

		Pool = new Queue<GameObject>[prefabs.Length];
		for (int i = 0; i < Pool.Length; ++i) {
			Pool [i] = new Queue<GameObject> ();

			// counts needs at least prefabs.Length entries, or this index throws.
			for (int j = 0; j < counts [i]; ++j) {
				GameObject obj = Instantiate(prefabs [i]);

                PoolObject (i, obj);
			}
		}
	}

	public void UnLoad() {
		// Pooled objects are children of the container, so they are destroyed along with it.
		Destroy (containerObject);
	}

	public GameObject GetObjectForIndex(int index, bool onlyPooled = true) {
		if(Pool[index].Count > 0) {
			GameObject obj = Pool [index].Dequeue ();
			obj.transform.parent = null;
			obj.SetActive (true);
			return obj;
			
		}
		else {
			// The new instance is not tracked by the pool. It joins a queue only if it is later
			// passed to PoolObject.
			if(!onlyPooled){				
				GameObject prefab = prefabs[index];
				GameObject obj = Instantiate(prefab);
				//注意，这里是主动分配对象

				return obj;
				
				
			}
			
		}		

		return null;
	}

	public void PoolObject(int index, GameObject obj) {
		obj.SetActive (false);
		obj.transform.parent = containerObject.transform;
		
		Pool [index].Enqueue (obj);		
		
	}
}
