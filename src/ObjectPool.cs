using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Manages a pool of objects.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	#region PoolEntry class (serializable)
		
	/// <summary>
	/// Defines one type of objects that should go into the pool and how many such objects we want.
	/// </summary>
	[Serializable]
	public class ObjectPoolEntry
	{
		/// <summary>
		/// Pooled objects are matched to entries by name, so prefab names must be unique across
		/// entries.
		/// </summary>
		public GameObject prefab;
		public int count;
	}
	#endregion

	#region Public fields
	public ObjectPoolEntry[] entries;
	#endregion
	
	#region Private members
	/// <summary>
	/// Holds the queue of objects pooled for each entry.
	/// </summary>
	[HideInInspector]
	public List<GameObject>[] Pool;
	
	/// <summary>
	/// The container object that we will keep unused pooled objects so we can keep the hierarchy clean
	/// </summary>
	protected GameObject containerObject;
	
	#endregion
	
	#region Unity lifecycle
	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
	}
	
	/// <summary>
	/// Start this instance and creates all the required objects for the defined pools 
	/// </summary>
	void Start()
	{
		var poolName = "Pool_" + gameObject.name;
		
		// Create an object container that will keep our pooled objects and ease the management in the editor hierarchy
		containerObject = new GameObject(poolName);
		
		// One list per entry, at the same index as entries.
		Pool = new List<GameObject>[entries.Length];
		for (int i = 0; i < entries.Length; i++)
		{
			var entry = entries[i];
			// Create a pooled list of enemies
			Pool[i] = new List<GameObject>();
			for (int j = 0; j < entry.count; j++)
			{
				var newObj = Instantiate(entry.prefab);
				// Instantiate appends "(Clone)"; the name is reset so PoolObject can match it by
				// prefab name.
				newObj.name = entry.prefab.name;
				PoolObject(newObj);
			}
		}
	}

	/// <summary>
	/// Resizes each list to its entry count. It does nothing before Start has built the container.
	/// </summary>
	public void Reset()
	{
		if (null == containerObject) {
			return;
		}
		// This only counts objects now in the pool; objects taken out are not included.
		for (int i = 0; i < Pool.Length; i++)
		{
			int countNew = entries[i].count;
			int countOld = Pool[i].Count;
			if (countOld < countNew)
			{
				var entry = entries[i];
				for (int j = countOld; j < entry.count; j++)
				{
					var newObj = Instantiate(entry.prefab);
					newObj.name = entry.prefab.name;
					PoolObject(newObj);
				}
			}
			else if (countOld > countNew)
			{
				for (int j = countNew; j < countOld; j++)
				{
					Destroy(Pool[i][j]);
				}
				Pool[i].RemoveRange(countNew, countOld - countNew);
			}
			if (Pool[i].Count != entries[i].count)
			{
				Debug.LogWarning(string.Format("Reset {0} with game object {1} went wrong", "Pool_" + gameObject.name, Pool[i][0].name));
			}
		}
	}
	#endregion
	
	#region Public methods
	
	/// <summary>
	/// Returns a pooled object of a certain type
	/// </summary>
	/// <returns>
	/// The <see cref="GameObject"/>.
	/// </returns>
	/// <param name='objectType'>
	/// Object type.
	/// </param>
	/// <param name='onlyPooled'>
	/// If it's only from the pool. If there are no more objects of this type and onlyPooled is passed false, then it creates a new object
	/// </param>
	public GameObject GetObjectForType(string objectType, bool onlyPooled = true)
	{
		
		for (int i = 0; i < entries.Length; i++)
		{
			GameObject prefab = entries[i].prefab;
			if (prefab.name != objectType)
			{
				continue;
			}
			
			// Takes from the end so removal does not shift the remaining items. Destroyed objects
			// are dropped as the loop passes them.
			for (int j = Pool[i].Count - 1; j >= 0; j--)
			{
				var go = Pool[i][j];
				
				// remove it from the pool list
				Pool[i].RemoveAt(j);
				
				if (go != null)
				{
					// remove it from the container - we don't want to keep track of the pooled objects in the editor once they are taken out
					// so they go back to the root of the hierarchy owned byt he scene.
					go.transform.parent = null;
					
					// make the object visible
					go.SetActive(true);
					
					return go;
				}
			}			
			
			// Case:
			// we found the object type we're looking for, but there are no more in the pool, and onlyPooled is marked as false, so we instantiate a new object
			if (!onlyPooled)
			{
				// instantiate a new object
				var newObj = Instantiate(entries[i].prefab);
				newObj.name = entries[i].prefab.name;
				return newObj;
			}
		}
		
		return null;
	}

	/// <summary>
	/// Pools a game object - it doesn't destroy it, but merely hides it and puts it in the pool to be reused later 
	/// </summary>
	/// <param name='obj'>
	/// The object to pool
	/// </param>
	public void PoolObject(GameObject obj)
	{
		if(null == obj){
			Debug.Log("ObjectPool PoolObject obj = null");
			return;
		}

		// Objects whose name matches no entry are left untouched and active.
		for (int i = 0; i < entries.Length; i++)
		{
			if (entries[i].prefab.name != obj.name)
			{
				continue;
			}
			
			// hide the item
			obj.SetActive(false);
			
			// change the parenting container so it's kept neat and tidy
			obj.transform.parent = containerObject.transform;
			
			// add the object to the pool
			Pool[i].Add(obj);
			break;
		}
	}
	
	#endregion

}
