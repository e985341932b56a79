/*
 * Keeps one list of reusable instances per prefab in Pool, filled at start and reached through a
 * static instance. Callers receive an inactive object and must activate it themselves. An object
 * counts as free again once it is deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolPlayer : MonoBehaviour
{
    int PoolCount = 5;

    public static PoolPlayer current;
    public GameObject[] Pool;
    public List<GameObject>[] _poolPlayer;
    private bool Willgrow = true;

    /// <summary>
    /// The last instance to wake becomes the shared one.
    /// </summary>
    void Awake()
    {
        current = this;
    }

    void Start()
    {
        _poolPlayer = new List<GameObject>[Pool.Length];
        for (int j = 0; j < Pool.Length; j++)
        {
            _poolPlayer[j] = new List<GameObject>();
            for (int i = 0; i < PoolCount; i++)
            {
                GameObject obj = Instantiate(Pool[j]) as GameObject;
                // Parks each spare out of view at x -100.
                obj.transform.position = new Vector3(-100.0f, 0.0f, 0.0f);
                obj.name = obj.name.Replace("(Clone)", string.Empty);
                obj.SetActive(false);
                _poolPlayer[j].Add(obj);
            }
        }
    }

    public GameObject GetPoolObject(int index)
    {

        // Returns the first inactive entry, so an object that is not activated after being handed
        // out is returned again on the next call.
        for (int i = 0; i < _poolPlayer[index].Count; i++)
        {
            if (!_poolPlayer[index][i].activeInHierarchy)
            {
                return _poolPlayer[index][i];
            }
        }

        if (Willgrow)
        {
            // A grown instance keeps the prefab's position rather than the parking spot.
            GameObject obj = (GameObject)Instantiate(Pool[index]);
            obj.name = obj.name.Replace("(Clone)", string.Empty);
            _poolPlayer[index].Add(obj);
            obj.SetActive(false);
            return obj;
        }
        return null;
    }



    void Update()
    {

    }
}
