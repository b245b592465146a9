using System;
using System.Collections;
using System.Collections.Generic;

namespace Excel2Json
{
    /// <summary>
    /// One row of a config sheet.
    /// </summary>
    public class ConfigData
    {
        public int id;
    }

    public interface IConfigDataHolder
    {
        Type dataType { get; }
        IList dataList { get; }
    }

    /// <summary>
    /// A sheet as Excel2Json writes it: {"datas":[row, ...]}.
    /// </summary>
    public class ConfigDataHolder<T> : IConfigDataHolder where T : ConfigData
    {
        public List<T> datas = new List<T>();

        public Type dataType
        {
            get { return typeof(T); }
        }

        public IList dataList
        {
            get { return datas; }
        }
    }

    /// <summary>
    /// A level: its name and the two "RRGGBB" colours of its name, top and bottom.
    /// </summary>
    public class LevelAttributeConfig : ConfigData
    {
        public string name;
        public List<string> color;
    }

    public class BoysNameConfig : ConfigData
    {
        public string ChineseName;
    }

    public class GirlsNameConfig : ConfigData
    {
        public string ChineseName;
    }

    public class LevelAttributeConfigDataHolder : ConfigDataHolder<LevelAttributeConfig>
    {
    }

    public class BoysNameConfigDataHolder : ConfigDataHolder<BoysNameConfig>
    {
    }

    public class GirlsNameConfigDataHolder : ConfigDataHolder<GirlsNameConfig>
    {
    }
}
