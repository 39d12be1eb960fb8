using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps inactive copies of one template under this object and hands them out made active.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public GameObject pooledObject;
    public int pooledAmount = 5;

    List<GameObject> pooledObjects;

    void Awake()
    {
        pooledObjects = new List<GameObject>();
        for (int i = 0; i < pooledAmount; i++)
        {
            addObject();
        }
    }

    GameObject addObject()
    {
        GameObject obj = Instantiate(pooledObject, transform.position, Quaternion.identity) as GameObject;
        obj.SetActive(false);
        obj.transform.parent = transform;
        pooledObjects.Add(obj);
        return obj;
    }

    /// <summary>
    /// Activates and returns an inactive copy, making a new copy when all are in use.
    /// </summary>
    public GameObject GetPooledObject()
    {
        GameObject obj = pooledObjects.Find(item => !item.activeSelf);
        if (obj == null)
        {
            obj = addObject();
        }
        obj.SetActive(true);
        return obj;
    }
}
