/*
 * Loads every config sheet that ConfigMapper names as a JSON asset through AssetBundleLoadManager,
 * maps each one to its holder type, and stores the holder's row list under its row type. Lookups
 * cast that list back to List<T>, so they work only after Init has called back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Excel2Json;
using LitJson;
using UnityEngine;
using Utility;

/// <summary>
/// Holds the rows of every config sheet that ConfigMapper names, read from "Sheet.json".
/// </summary>
public class ConfigDataManager : Singleton<ConfigDataManager>
{
    private Dictionary<Type, IList> m_datas = new Dictionary<Type, IList>();

    /// <summary>
    /// callBack runs once every sheet is loaded.
    /// </summary>
    public void Init(Action callBack)
    {
        var mapper = ConfigMapper.GetMapperDict();
        int left = mapper.Count;
        foreach (var pair in mapper)
        {
            Type holderType = pair.Value;
            LoadResourceTask task = AssetBundleLoadManager.Instance.AddAssetTask(pair.Key + ".json", (asset, userData) =>
            {
                var holder = (IConfigDataHolder)JsonMapper.ToObject((asset as TextAsset).text, holderType);
                m_datas[holder.dataType] = holder.dataList;
                left--;
                if (left == 0)
                {
                    callBack?.Invoke();
                }
            });
            if (task == null)
            {
                Debug.LogError("No config sheet: " + pair.Key);
            }
        }
    }

    public T GetConfigData<T>(int id) where T : ConfigData
    {
        // Searches the rows in order and returns default when no row has the id.
        return GetConfigDataDictionary<T>().Find((data) => data.id == id);
    }

    public List<T> GetConfigDataDictionary<T>()
    {
        // Throws KeyNotFoundException for a row type that no loaded sheet has stored.
        return (List<T>)m_datas[typeof(T)];
    }
}
