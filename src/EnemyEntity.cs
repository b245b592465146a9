using Excel2Json;
using System;
using UnityEngine;
using Utility;

/// <summary>
/// An enemy on the map: a random name, health and attack that grow with its level, and the colours
/// of that level's name.
/// </summary>
[Serializable]
public class EnemyEntity
{
    public string name;
    public int level;
    public int attack;
    public int hp;
    public int maxHp;
    public Color levelTopColor;
    public Color levelDownColor;

    public EnemyEntity(int level)
    {
        // FindEnemy may shift the level below 0 or past the last row, so it is kept within the sheet.
        int count = Singleton<ConfigDataManager>.Instance.GetConfigDataDictionary<LevelAttributeConfig>().Count;
        this.level = Math.Min(Math.Max(level, 0), count - 1);
        name = GenerateChineseWords.GetRandName(UnityEngine.Random.value < 0.5f);
        maxHp = 5 * (this.level + 1);
        hp = maxHp;
        attack = this.level + 1;
        LevelAttributeConfig config = Singleton<ConfigDataManager>.Instance.GetConfigData<LevelAttributeConfig>(this.level);
        levelTopColor = NGUIText.ParseColor(config.color[0]);
        levelDownColor = NGUIText.ParseColor(config.color[1]);
    }
}
