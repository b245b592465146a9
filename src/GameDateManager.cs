/*
 * Singleton holding the current player date data and basic player data, creating each on first
 * access. DayPass advances the player date first, then updates the story panel and refreshes the
 * box map.
 */
using Excel2Json;
using UnityEngine;
using Utility;

public class GameDateManager : Singleton<GameDateManager>
{
    PlayerDateConfig _currPlayerDate;
    PlayerBasicData _basicData;
    public PlayerDateConfig currPlayerDate
    {
        get
        {
            if (_currPlayerDate == null)
            {
                _currPlayerDate = new PlayerDateConfig();
            }
            return _currPlayerDate;
        }
    }
    public PlayerBasicData basicData
    {
        get
        {
            if (_basicData == null)
            {
                _basicData = new PlayerBasicData();
            }
            return _basicData;
        }
    }
    public void DayPass()
    {
        currPlayerDate.DayPass();
        StoryPanel.Instance.DayPass();
        BoxMapManager.Instance.DayRefresh();
    }
}
