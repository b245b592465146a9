/*
 * Builds one equipment piece from pooled cell objects, one per entry in info.list, each placed by
 * its pointVec2.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class EquipmentUIObj : MonoBehaviourPoolBasic
{
    public List<EquipmentEachBoxUIObj> objs = new List<EquipmentEachBoxUIObj>();
    public GameObject eachBoxObj;

    public Equipment info;

    public void InitObj(Equipment info)
    {
        this.info = info;
        // Old cells go back to the pool first, so reusing a pooled piece does not stack cells.
        RemoveObjs();
        for (int i = 0; i < info.list.Count; i++)
        {
            var temp = (EquipmentEachBoxUIObj)Singleton<ObjectPoolManager>.Instance.Acquire(eachBoxObj, this.transform);


            temp.Init(info.list[i]);

            // Cells sit 103 units apart across and 105 up, so offset (2,1) lands at (206,105).
            temp.transform.localPosition = new Vector3(103 * info.list[i].pointVec2.x, 105 * info.list[i].pointVec2.y);


            objs.Add(temp);


        }

    }

    public void RemoveObjs()
    {
        foreach (var root in objs)
        {
            Singleton<ObjectPoolManager>.Instance.Recycle(root);
        }
        objs.Clear();
    }
}
