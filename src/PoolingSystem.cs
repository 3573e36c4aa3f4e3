/*
 * Keeps instances of one prefab for reuse: the constructor prefills inactive copies under a
 * parent, Create hands out the first inactive one or instantiates another, and Remove deactivates
 * and reparents an object so it can be handed out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolingSystem
{
    private List<GameObject> pooledObjects = new List<GameObject>();

    private GameObject original;

    private Transform objectParent;
    private string objectName = "ObjectName";

    public PoolingSystem(GameObject obj, int initialSize, string name, Transform parent)
    {
        original = obj;
        objectName = name;
        objectParent = parent;
        GameObject go = null;
        for (int a = 0; a < initialSize; a++)
        {
            go = Object.Instantiate(original, Vector3.zero, Quaternion.identity) as GameObject;
            go.name = name;
            go.transform.parent = objectParent;
            go.SetActive(false);
            pooledObjects.Add(go);
        }
    }
    public void Remove(GameObject obj)
    {
        obj.transform.parent = objectParent;
        obj.name = objectName;
        obj.SetActive(false);
    }

    /// <summary>
    /// Unlike Remove, this leaves the object as it is, but Create will no longer return it.
    /// </summary>
    public void RemoveFromList(GameObject obj)
    {
        pooledObjects.Remove(obj);
    }

    public GameObject Create()
    {
        for (int a = 0; a < pooledObjects.Count; a++)
        {
            // An object counts as free when inactive in the hierarchy, the state the constructor
            // and Remove leave it in.
            if (!pooledObjects[a].activeInHierarchy)
            {
                pooledObjects[a].SetActive(true);
                return pooledObjects[a];
            }
        }
        GameObject go = Object.Instantiate(original, Vector3.zero, Quaternion.identity) as GameObject;
        pooledObjects.Add(go);
        go.name = objectName;
        go.transform.parent = objectParent;
        return go;
    }
}
