/*
 * PlayerPrefs keys for each save store, except GameTime, which is a key inside the ulong
 * dictionary stored under UlongValues. Changing any value leaves data already saved under the old
 * key unread.
 */
using UnityEngine;
/// <summary>
/// 本地存储地图索引
/// </summary>
public class StorageMapTable
{
    /// <summary>
    /// key类型的值
    /// </summary>
    public static string StringValues="001";
    public static string IntValues="002";
    public static string FloatValues="003";
    public static string BoolValues="004";
    public static string LongValues="005";
    public static string UlongValues="006";


    /// <summary>
    /// 游戏时间
    /// </summary>
    public static string GameTime= "100";
    public static string PlayerEntity="200";
    public static string PlaceEntity="300";
    public static string BoxList="400";    
    public static string LuesData="500";
    public static string SaveDataList="600";
}
