/*
 * Keeps inactive GameObjects per source object so they can be reused instead of instantiated each
 * time. The first Pool to wake becomes the shared instance and creates a "Pool Container" child
 * that parks pooled objects. The static methods all forward to that instance, so they throw if
 * called before that Awake runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pool : MonoBehaviour
{
    private static Pool ins;
    private Transform poolContainer;
    public Dictionary<UnityEngine.Object,List<GameObject>> dicPool = new Dictionary<UnityEngine.Object, List<GameObject>>();

    void Awake()
	{
        if (ins == null) {
            ins = GetComponent<Pool>();
		poolContainer = new GameObject().GetComponent<Transform>();
		poolContainer.SetParent(ins.transform);
		poolContainer.name = "Pool Container";
        }
	}

    public static void initPool(UnityEngine.Object res,int num)
	{
        ins.insInitPool(res, num);
	}

    public static GameObject getGameObject(UnityEngine.Object res)
	{
        return ins.inGetGameObject(res);
	}

    public static void putBackInPool(UnityEngine.Object res,GameObject gameObj)
	{
        ins.insPutBackInPool(res, gameObj);
	}

    void insPutBackInPool(UnityEngine.Object res,GameObject gameObj)
	{
        List<GameObject> list = null;
        // Putting an object back into a source that was never initialised or fetched logs an error
        // and leaves the object active where it is.
        dicPool.TryGetValue(res, out list);
        if (list == null)
		{
            Debug.LogError("pool with res : " + res.name + " doe not exist");
            return;
		}
        list.Add(gameObj);
        gameObj.transform.SetParent(poolContainer);
		gameObj.SetActive(false);
	}

    GameObject inGetGameObject(UnityEngine.Object res)
	{
        List<GameObject> list = null;
        dicPool.TryGetValue(res, out list);
        if (list == null)
		{
            list = new List<GameObject>();
            dicPool.Add(res, list);
		}
        GameObject gameObj = null;
        // An empty list does not block: a new instance is created, and it joins the list when it
        // is put back. A pool thus grows to the largest number of objects out at once.
        if (list.Count == 0) 
		{
            gameObj = Instantiate(res) as GameObject;
		}
		else
		{
			// Taking from the end keeps removal constant time.
			gameObj = list[list.Count - 1];
            list.RemoveAt(list.Count-1);
		}
		gameObj.SetActive(true);
		return gameObj;
	}

	void insInitPool(UnityEngine.Object res, int num)
	{
		List<GameObject> list = null;
		dicPool.TryGetValue(res, out list);
        if (list == null)
		{
            list = new List<GameObject>(num);
            dicPool.Add(res, list);
		}
		else
		{
            // When the source is already pooled, the instances built below join its stored list.
            list.Capacity = list.Count + num;
		}
		for (int i = 0; i < num; i++)
		{
			GameObject gameObj = Instantiate(res) as GameObject;
			gameObj.transform.SetParent(poolContainer);
			list.Add(gameObj);
			gameObj.SetActive(false);
		}
	}
}
