/*
 * Maps config sheet names to the Excel2Json data holder types that load them. The dictionary is
 * built on the first GetMapperDict call, and that same mutable instance is returned to every
 * caller afterwards.
 */
using System;
using System.Collections.Generic;


public class ConfigMapper
{
    private static Dictionary<string, Type> m_mapperDict;

    public static Dictionary<string, Type> GetMapperDict()
    {
        CheckDict();
        return ConfigMapper.m_mapperDict;
    }

    static void CheckDict()
    {
        if (null == ConfigMapper.m_mapperDict)
        {
            ConfigMapper.m_mapperDict = new Dictionary<string, Type>();
            ConfigMapper.m_mapperDict.Add("BoysNameConfig", typeof(Excel2Json.BoysNameConfigDataHolder));
            ConfigMapper.m_mapperDict.Add("GirlsNameConfig", typeof(Excel2Json.GirlsNameConfigDataHolder));
            ConfigMapper.m_mapperDict.Add("LevelAttributeConfig", typeof(Excel2Json.LevelAttributeConfigDataHolder));

        }
    }
}
