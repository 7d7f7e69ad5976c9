using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pool of inactive copies of one prefab. nextFree hands out a free copy, counted in use until
/// freeObject, and null once all are in use; freeObject deactivates a copy and makes it free again.
/// </summary>
public class ObjectRecycler {

	private List<GameObject> freeObjects;

	public ObjectRecycler(GameObject prefab, int count) {
		freeObjects = new List<GameObject>();
		for(int i = 0; i < count; i++) {
			GameObject obj = Object.Instantiate(prefab) as GameObject;
			obj.SetActive(false);
			freeObjects.Add(obj);
		}
	}

	public GameObject nextFree {
		get {
			if(freeObjects.Count == 0) {
				return null;
			}
			GameObject obj = freeObjects[0];
			freeObjects.RemoveAt(0);
			return obj;
		}
	}

	public void freeObject(GameObject obj) {
		obj.SetActive(false);
		if(!freeObjects.Contains(obj)) {
			freeObjects.Add(obj);
		}
	}
}
