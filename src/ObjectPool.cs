using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps inactive copies of the level prefabs under this object for reuse. Callers ask for a type
/// by the prefab's name, and copies carry exactly that name, so name checks elsewhere still match.
/// </summary>
public class ObjectPool : MonoBehaviour
{
    public static ObjectPool instance;

    public List<GameObject> objectPrefabs = new List<GameObject>();
    public List<int> amountToBuffer = new List<int>();
    public int defaultBufferAmount = 3;

    List<GameObject>[] pooledObjects;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        pooledObjects = new List<GameObject>[objectPrefabs.Count];
        for (int i = 0; i < objectPrefabs.Count; i++)
        {
            pooledObjects[i] = new List<GameObject>();
            int bufferAmount = i < amountToBuffer.Count ? amountToBuffer[i] : defaultBufferAmount;
            for (int n = 0; n < bufferAmount; n++)
            {
                BackToPool(newObject(i));
            }
        }
    }

    GameObject newObject(int index)
    {
        GameObject obj = Instantiate(objectPrefabs[index], transform) as GameObject;
        obj.name = objectPrefabs[index].name;
        return obj;
    }

    /// <summary>
    /// Gives a pooled copy placed at position before it is activated, so OnEnable reads that
    /// position. With none pooled, a new copy is made unless onlyPooled, which gives null instead.
    /// </summary>
    public GameObject GetObjectForType(string objectType, bool onlyPooled, Vector3 position)
    {
        for (int i = 0; i < objectPrefabs.Count; i++)
        {
            if (objectPrefabs[i].name == objectType)
            {
                GameObject obj;
                if (pooledObjects[i].Count > 0)
                {
                    obj = pooledObjects[i][0];
                    pooledObjects[i].RemoveAt(0);
                }
                else if (!onlyPooled)
                {
                    obj = newObject(i);
                    obj.SetActive(false);
                }
                else
                {
                    return null;
                }
                obj.transform.position = position;
                obj.SetActive(true);
                return obj;
            }
        }
        return null;
    }

    /// <summary>
    /// Deactivates the object and keeps it for reuse under its prefab's name. Objects that are no
    /// pool type are left as they are.
    /// </summary>
    public void BackToPool(GameObject obj)
    {
        for (int i = 0; i < objectPrefabs.Count; i++)
        {
            if (objectPrefabs[i].name == obj.name)
            {
                obj.SetActive(false);
                obj.transform.parent = transform;
                pooledObjects[i].Add(obj);
                return;
            }
        }
    }
}
