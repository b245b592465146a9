/*
 * Shows count of the grid's children, as stars for example. Awake collects the children. Setting
 * count activates the first count children, hides the rest and repositions the grid. Setting the
 * same value again does nothing, and _count starts at -1, so the first assignment of any
 * non-negative value always applies.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStarsGridContorl:MonoBehaviour
{
    List<GameObject> objs = new List<GameObject>();

    public UIGrid grid;
    int _count =-1;

    public int count
    {
        get
        {
            return _count;
        }
        set
        {
            if (_count != value)
            {
                _count = value;
                for (int i = 0; i < objs.Count; i++)
                {
                    objs[i].gameObject.SetActive(i < value);
                }
                grid.Reposition();
            }
        }
    }

    void Awake()
    {
        for(int i = 0; i < grid.transform.childCount; i++)
        {
            objs.Add(grid.transform.GetChild(i).gameObject);
        }
    }
}
