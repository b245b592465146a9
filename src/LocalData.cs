/*
 * Holds the game's persistent player state and moves it to and from PlayerPrefs through
 * PlayerPrefsHelper. PlayerBasicData loads every store in its constructor and keeps typed
 * key-value dictionaries plus whole entity objects in memory. It writes them back one store at a
 * time or all at once through Save. PlayerDateConfig is a facade, reached through GameDateManager,
 * that forwards its properties to that same PlayerBasicData, advances time in DayPass and saves
 * every 30 days. MainSaveData appends a snapshot of the current run to a list kept sorted by
 * highest gametime first, and flushes that list on its own, apart from Save.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;
using System;


/// <summary>
/// 全局存档
/// </summary>
public static class MainSaveData
{
    public static List<SavePlayerData> datas=>Singleton<GameDateManager>.Instance.basicData.saveDataList;

    public static void SaveToLibary()
    {
        // Each call appends a new snapshot even when an identical one is already present; nothing
        // here limits the list's length.
        datas.Add(new SavePlayerData());

        // Comparing the second item to the first sorts by descending gametime: snapshots at 10, 40
        // and 25 end up as 40, 25, 10.
        datas.Sort((SavePlayerData data, SavePlayerData playerData)=>
        {
            return playerData.gametime.CompareTo(data.gametime);
        });

        // This step writes the list and flushes PlayerPrefs, which makes the snapshot durable;
        // PlayerBasicData.Save never writes saveDataList.
        Singleton<GameDateManager>.Instance.basicData.SaveSaveDataList();
    }
}


/// <summary>
/// [Serializable] with public fields, so JsonUtility can write it inside the Serialization&lt;T&gt;
/// list wrapper.
/// </summary>
[Serializable]
public class SavePlayerData
{
    public ulong gametime;//游戏时间
    public int[] talents;//已解锁天赋
    public float versionId;//当前版本号

    /// <summary>
    /// Copies from the PlayerEntity.instanse static, not from PlayerBasicData.playerEntity, so that
    /// instance must exist before a snapshot is taken.
    /// </summary>
    public SavePlayerData()
    {
        gametime = PlayerEntity.instanse.passTime;
        // ToArray copies the values, so later changes to passedTalents don't alter a stored
        // snapshot.
        talents = PlayerEntity.instanse.passedTalents.ToArray<int>();
        // Application.version must read as a single float such as 1.2. The invariant culture keeps
        // a comma-decimal locale from changing the result. A string with two dots, such as 1.2.3,
        // makes float.Parse throw, and then SaveToLibary adds nothing.
        versionId = float.Parse(Application.version, System.Globalization.CultureInfo.InvariantCulture);
    }
}

/// <summary>
/// Owns the in-memory save state; a new instance loads every store from PlayerPrefs and creates an
/// empty store for any missing key.
/// </summary>
public class PlayerBasicData
{
    /// <summary>
    /// 玩家数据
    /// </summary>
    /// 

    Dictionary<string, string> _stringData;
    /// <summary>
    /// Six typed dictionaries, each stored as one JSON string under its own StorageMapTable key;
    /// the private Get and Set helpers below read and upsert them.
    /// </summary>
    Dictionary<string, int> _intData;
    Dictionary<string, float> _floatData;
    Dictionary<string, bool> _boolData;
    Dictionary<string, long> _longData;
    Dictionary<string, ulong> _ulongData;
    /// <summary>
    /// 时间
    /// </summary>
    public ulong gametime
    {
        // Game time has no PlayerPrefs key of its own: it lives under the GameTime key inside
        // _ulongData and reads as 0 until first set.
        get { return Getulong(StorageMapTable.GameTime, 0); }
        set
        {
            // Every assignment rewrites the whole ulong dictionary into PlayerPrefs, without
            // calling PlayerPrefs.Save.
            Setulong(StorageMapTable.GameTime, value);
        }

    }
        //格子数据
    public List<BoxEntity> boxList;
    //玩家基础数值属性
    public PlayerEntity playerEntity;
    public PlaceEntity placeEntity;
    /// <summary>
    /// 演好主播好感度
    /// </summary>
    public LuesData luesData;
    /// <summary>
    /// 游戏进度存档列表
    /// </summary>
    public List<SavePlayerData> saveDataList;

    /// <summary>
    /// Counts occurrences per key in _intData: three calls with the same key leave it at 3. The
    /// count reaches PlayerPrefs only through SaveInt, Save or a later SetInt.
    /// </summary>
    public void AddResRecorder(string key)
    {
        if (_intData.ContainsKey(key))
        {
            _intData[key]++;
            return;
        }

        _intData.Add(key, 1);
    }    
    
    /// <summary>
    /// True once the key exists in _intData, whether AddResRecorder or SetInt put it there, since
    /// both use the same dictionary.
    /// </summary>
    public bool ContainsResRecorder(string key)
    {
        return _intData.ContainsKey(key);

    }

    public PlayerBasicData()
    {
        Debug.Log("Init PlayerBasicData");
        playerEntity = new PlayerEntity();
        placeEntity = new PlaceEntity();
        placeEntity.InitPlaceEntity(1);

        boxList = new List<BoxEntity>();
        luesData = new LuesData();

        //初始化键值对
        _stringData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, string>(StorageMapTable.StringValues);
        // For a missing key, each GetSafety call writes an empty store and returns it, so after a
        // first run every key is present; an existing key is parsed back from its JSON.
        _intData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, int>(StorageMapTable.IntValues);
        _floatData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, float>(StorageMapTable.FloatValues);
        _boolData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, bool>(StorageMapTable.BoolValues);
        _longData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, long>(StorageMapTable.LongValues);
        _ulongData = PlayerPrefsHelper.GetSafetyDictionaryKey<string, ulong>(StorageMapTable.UlongValues);
        //初始化玩家数据
        playerEntity = PlayerPrefsHelper.GetSafetyDataKey<PlayerEntity>(StorageMapTable.PlayerEntity);
        // The entities are replaced by the loaded or newly created ones; a missing key yields a
        // plain new PlaceEntity, without the InitPlaceEntity(1) call made above.
        placeEntity = PlayerPrefsHelper.GetSafetyDataKey<PlaceEntity>(StorageMapTable.PlaceEntity);
        boxList = PlayerPrefsHelper.GetSafetyListKey<BoxEntity>(StorageMapTable.BoxList);
        luesData = PlayerPrefsHelper.GetSafetyDataKey<LuesData>(StorageMapTable.LuesData);
        // saveDataList is loaded here but written only through SaveSaveDataList.
        saveDataList = PlayerPrefsHelper.GetSafetyListKey<SavePlayerData>(StorageMapTable.SaveDataList);

    }

    /// <summary>
    /// Starts a new run. Game time goes to 0 and is written at once through its setter, while the
    /// new entities stay in memory until Save. saveDataList and every dictionary entry except game
    /// time are kept.
    /// </summary>
    public void CleanWorld()
    {
        gametime = 0;
        playerEntity = new PlayerEntity();
        placeEntity = new PlaceEntity();
        placeEntity.InitPlaceEntity(1);

        boxList = new List<BoxEntity>();

        luesData = new LuesData();

    }


    //key的模型
    public void Save()
    {
        // The dictionaries are written first without a flush; the entity saves that follow each
        // call PlayerPrefs.Save, which also flushes those earlier writes. saveDataList is not part
        // of this.
        SaveInt();
        SaveFloat();
        SaveString();
        SaveBool();
        Savelong();

        SaveUlong();
        //玩家数据的保存
        SavePlayerEntity();
        SavePlaceEntity();
        SaveBoxList();
        SaveLuesData();
    }

    public void SaveSaveDataList()
    {
        PlayerPrefsHelper.SetList(StorageMapTable.SaveDataList, saveDataList);
        PlayerPrefs.Save();
    }


    public void SaveInt()
    {
        PlayerPrefsHelper.SetDictionary<string, int>(StorageMapTable.IntValues, _intData);
    }

    public void SaveFloat()
    {
        PlayerPrefsHelper.SetDictionary<string, float>(StorageMapTable.FloatValues, _floatData);
    }

    public void SaveString()
    {
        PlayerPrefsHelper.SetDictionary<string, string>(StorageMapTable.StringValues, _stringData);
    }
    public void SaveBool()
    {
        PlayerPrefsHelper.SetDictionary<string, bool>(StorageMapTable.BoolValues, _boolData);
    }    
    public void Savelong()
    {
        PlayerPrefsHelper.SetDictionary<string, long>(StorageMapTable.LongValues, _longData);
    }    
    public void SaveUlong()
    {
        PlayerPrefsHelper.SetDictionary<string, ulong>(StorageMapTable.UlongValues, _ulongData);
    }

    /// <summary>
    /// 玩家存档
    /// </summary>
    public void SavePlayerEntity()
    {
        PlayerPrefsHelper.SetData<PlayerEntity>(StorageMapTable.PlayerEntity, playerEntity);
        PlayerPrefs.Save();
    }
    public void SavePlaceEntity()
    {
        PlayerPrefsHelper.SetData<PlaceEntity>(StorageMapTable.PlaceEntity, placeEntity);
        PlayerPrefs.Save();
    }    
    public void SaveBoxList()
    {
        PlayerPrefsHelper.SetList(StorageMapTable.BoxList, boxList);
        PlayerPrefs.Save();
    }
    public void SaveLuesData()
    {
        PlayerPrefsHelper.SetData<LuesData>(StorageMapTable.LuesData, luesData);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns initcount when the key is absent, without storing it.
    /// </summary>
    private int GetInt(string key, int initcount)
    {
        if (!_intData.ContainsKey(key))
        {
            return initcount;
        }
        return _intData[key];
    }

    /// <summary>
    /// Upserts the value, then rewrites the whole int dictionary into PlayerPrefs; the long, ulong
    /// and float setters follow the same pattern for their own dictionaries.
    /// </summary>
    private void SetInt(string key, int value)
    {
        if (!_intData.ContainsKey(key))
        {
            _intData.Add(key, value);
        }else
        {
            _intData[key] = value;
        }

        SaveInt();
    }    
    private long Getlong(string key, long initcount)
    {
        if (!_longData.ContainsKey(key))
        {
            return initcount;
        }
        return _longData[key];
    }

    private void Setlong(string key, long value)
    {
        if (!_longData.ContainsKey(key))
        {
            _longData.Add(key, value);
        }else
        {
            _longData[key] = value;
        }

        Savelong();
    }
    private ulong Getulong(string key, ulong initcount)
    {
        if (!_ulongData.ContainsKey(key))
        {
            return initcount;
        }
        return _ulongData[key];
    }

    private void Setulong(string key, ulong value)
    {
        if (!_ulongData.ContainsKey(key))
        {
            _ulongData.Add(key, value);
        }else
        {
            _ulongData[key] = value;
        }

        SaveUlong();
    }    
    /// <summary>
    /// The only public getter; intValue is the fallback returned for an absent key.
    /// </summary>
    public float GetFloat(string key, float intValue)
    {
        if (!_floatData.ContainsKey(key))
        {
            return intValue;
        }
        return _floatData[key];
    }
    private void SetFloat(string key, float value)
    {
        if (!_floatData.ContainsKey(key))
        {
            _floatData.Add(key, value);
        }
        else
        {
            _floatData[key] = value;
        }
        SaveFloat();
    }
}

/// <summary>
/// Facade for the current run: its properties read and write GameDateManager's basicData on every
/// access, so they always follow whichever instance is current there.
/// </summary>
public class PlayerDateConfig
{
    /// <summary>
    /// 获取当前数据
    /// </summary>
    public static PlayerDateConfig currData => Utility.Singleton<GameDateManager>.Instance.currPlayerDate;
    /// <summary>
    /// 获取当前内存数据
    /// </summary>
    public static PlayerBasicData saveData => Singleton<GameDateManager>.Instance.basicData;
    /// <summary>
    /// gold and ADCount live only on this object; PlayerBasicData.Save doesn't write them. ADCount
    /// starts at 5.
    /// </summary>
    public int gold;
    public int ADCount=5;

    public ulong gametime
    {
        get
        {
            return saveData.gametime;
        }
        set
        {
            saveData.gametime = value;
        }
    }

    public PlayerEntity playerEntity
    {
        get
        {
            return saveData.playerEntity;
        }
    }

    public PlaceEntity placeEntity
    {
        get
        {
            return saveData.placeEntity;
        }
        set
        {
            saveData.placeEntity = value;
        }
    }

    public List<BoxEntity> boxList
    {
        get
        {
            return saveData.boxList;
        }
    }

    public LuesData luesData
    {
        get
        {
            return saveData.luesData;
        }set
        {
            saveData.luesData = value;
        }
    }

    /// <summary>
    /// Resets the run through CleanWorld, which keeps saveDataList and the other dictionary
    /// entries.
    /// </summary>
    public void Init()
    {
        saveData.CleanWorld();
    }

    //时间前进
    public void DayPass()
    {
        // Each day runs in this order: time advances and is written to PlayerPrefs, the player
        // updates, each box runs in list order, then TimePass listeners fire and already see the
        // new time.
        gametime++;
        playerEntity.DayPass();

        for(int i=0;i<boxList.Count; i++)
        {
            boxList[i].Exe();
        }

        EventManager.Instance.DispatchEvent(EventID.TimePass);

        // Full save on days divisible by 30, checked after the increment: going from 29 to 30
        // saves, going from 30 to 31 does not.
        if(gametime%30==0)
            Save();
    }

    public  void ChangePlace(PlaceEntity place)
    {
        // Changes only the in-memory placeEntity; it reaches PlayerPrefs on the next Save.
        placeEntity = place;

        EventManager.Instance.DispatchEvent(EventID.PlaceAlter);
    }

    /// <summary>
    /// Counts boxes whose x equals the argument: boxes at x 1, 2, 1 give 2 for x = 1, and an empty
    /// list gives 0.
    /// </summary>
    public  int GetBoxCount(int x)
    {
        int num = 0;
        foreach (BoxEntity box in boxList)
        {
            if (box.x == x)
                num++;
        }

        return num;
    }

    public void Save()
    {
        saveData.Save();
    }
}
