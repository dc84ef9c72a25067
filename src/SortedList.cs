/*
 * Serializable holder for a GameObject list filled through Unity serialization; the indexer and
 * Count pass straight through to it.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SortedList {
    [SerializeField] private List<GameObject> sortedList;

    public List<GameObject> List {
        get { return sortedList; }
    }

    public GameObject this[int key] {
        get { return sortedList[key]; }
        set { sortedList[key] = value; }
    }

    public int Count {
        get { return sortedList.Count; }
    }
}
