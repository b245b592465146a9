/*
 * Returns a random ChineseName from the boy or girl name config list, chosen by isboy.
 */
using Excel2Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;
 
    public class GenerateChineseWords
    {   
        //随机姓名
        public static string GetRandName(bool isboy)
        {
            List<BoysNameConfig> _boyNameList = Singleton<ConfigDataManager>.Instance.GetConfigDataDictionary<BoysNameConfig>();
            List<GirlsNameConfig> _girlsNameList = Singleton<ConfigDataManager>.Instance.GetConfigDataDictionary<GirlsNameConfig>();
            if (isboy)
            {
                // Random.Range with int bounds excludes the maximum, so the index runs from 0 to
                // Count-1. An empty list makes the index 0, and indexing it throws.
                return _boyNameList[UnityEngine.Random.Range(0, _boyNameList.Count)].ChineseName;
            }
            else
            {
                return _girlsNameList[UnityEngine.Random.Range(0, _girlsNameList.Count)].ChineseName;
            }
        }
    }
