/*
 * Saved player state: level, experience, talents and used elixirs. AddExp levels up when exp
 * reaches maxExp. LevelUp rebuilds the level data, records a clear at level 12, posts story text
 * and events, and saves.
 */
using Excel2Json;
using System;
using System.Linq;
using Utility;

[Serializable]
public class PlayerEntity {
    public int level;
    public ulong passTime;
    [UnityEngine.SerializeField]
    public int[] talents = new int[] { 1, 1, 1, 1, 1 };
    [UnityEngine.SerializeField]
    public int[] passedTalents;
    public ulong exp = 0;
    [UnityEngine.SerializeField]
    public System.Collections.Generic.List<Elixir> usedElixir = new System.Collections.Generic.List<Elixir>();

    public EquipmentControler equipmentControler = new EquipmentControler();

    public static PlayerEntity instanse
    {
        get
        {
            return Singleton<GameDateManager>.Instance.currPlayerDate.playerEntity;
        }
    }

    public LevelAttributeConfig nextLevelConfig
    {
        get
        {
            return Singleton<ConfigDataManager>.Instance.GetConfigData<LevelAttributeConfig>(level + 1);
        }
    }

    public bool haveNextLevel
    {
        get
        {
            // A next level exists while the config holds more rows than the current level.
            return Singleton<ConfigDataManager>.Instance.GetConfigDataDictionary<LevelAttributeConfig>().Count > level;
        }
    }

    public ulong maxExp
    {
        get
        {
            if (level <= 11)
            {
                // Doubles per level, so level 3 needs 500 × 8 = 4000.
                return 500 * (ulong)UnityEngine.Mathf.Pow(2, level);
            }
            else {
                // The growth factor is cast to a whole number, so level 12 (factor 1.2) needs 500
                // × 2048 × 1 = 1,024,000.
                return 500 * (ulong)UnityEngine.Mathf.Pow(2, 11) * (ulong)(1 + 0.2f * (level - 11));
            }
        }
    }

    public int GetTalent(int id)
    {
        return talents[id - 1];
    }

    public int tapValue {
        get
        {
            return 1;
        }
    }

    public void AddExp(int add)
    {
        exp += (ulong)add;
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion("talentup");
        if (exp >= maxExp)
        {
            // Experience past maxExp is dropped, and one AddExp raises at most one level.
            exp = 0;
            LevelUp();
        }
    }

    public void LevelUp()
    {
        level += 1;
        PlayerDateConfig.currData.luesData = new LuesData(level);
        // Reaching level 12 counts as passing the game: the time and a copy of the talents are
        // kept and saved to the library.
        if (level == 12) {
            passTime = Singleton<GameDateManager>.Instance.currPlayerDate.gametime;
            passedTalents = talents.ToArray();
            MainSaveData.SaveToLibary();
            Singleton<SDKManager>.Instance.TalkingDataGAOnEvent(SDKManager.PassGame, new System.Collections.Generic.Dictionary<string, object> { { "time", passTime } });
        }
        SingletonMonoBehaviour<StoryPanel>.Instance.AddLabel(GlobleHelper.ToTimeString(PlayerDateConfig.currData.gametime,true) + " 境界提升了!", 40);
        if (level < 100)
        {
            Singleton<SDKManager>.Instance.TalkingDataGAOnEvent(SDKManager.PlayerLevelUp, null, level.ToString());
        }
        Singleton<EventManager>.Instance.DispatchEvent(EventID.PlayerLevelUp, true);
        // Saving comes last so the new level data is stored.
        PlayerDateConfig.currData.Save();
    }

    public void AddTalent(int[] talentIds )
    {
        for (int i = 0; i < talentIds.Length; i++)
        {
            // Adds by position, so talentIds must not be longer than five.
            talents[i] += talentIds[i];
        }
        Singleton<EventManager>.Instance.DispatchEvent(EventID.PlayerUseElixir);
    }

    public void DayPass()
    {
    }
    public void Hurt(int count)
    {
    }
}
