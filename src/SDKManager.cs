/*
 * Shows rewarded video ads through the Pangle SDK and sends analytics events through TalkingData.
 * CsjInit starts the SDK; its callback creates the ad loader and requests the first ad, and the
 * load listener stores the ready ad on the singleton. ShowRewardAd keeps the caller's callbacks on
 * the singleton for the interaction listener to use later. A reward verification sets a flag, and
 * closing the ad runs success only if that flag is set, then requests the next ad. The singleton
 * holds one ad and one set of callbacks at a time.
 */
using ByteDance.Union;
using UnityEngine;
using Utility;
using System.Collections.Generic;
using System;

public class SDKManager : Singleton<SDKManager>
{

    string slotID = "YOUR_AD_SLOT_ID";
    AdNative _adNative;




    /// <summary>
    /// Event ID strings passed to TalkingDataGAOnEvent.
    /// </summary>
    public static string PlayerLevelUp = "PlayerLevelUp";

    public static string PassGame = "PassGame";

    public static string ADClick = "ADClick";

    public static string ADRewardVerify = "ADRewardVerify";

    public static string AD_Double = "AD_Double";

    public static string AD_GodHelp_Show = "AD_GodHelp_Show";
    public static string AD_GodHelp = "AD_GodHelp";

    public RewardVideoAd rewardVideoAd;

    public Action success;

    public Action<string> fail;

    public string talkingDataKey;

    public Dictionary<string, object> talkingDataDic;

    public bool rewardVerify = false;


    public void CsjInit()
    {
        // The callback does the same work whatever b reports: it creates the ad loader, asks for
        // permissions and requests the first ad.
        Pangle.InitializeSDK((bool b, string message) =>
        {
            Debug.Log("------------------" + b + "|" + message);
            _adNative = SDK.CreateAdNative();
            //主动申请设备和应用权限（IDFA ，Location ，Contacts ，Album ，Calendar ） 
            //NotSupportException情况属于csj以外的环境，如在EditorMode运行。
            SDK.RequestPermissionIfNecessary();
            LoadRewardAd();
        });
    }   
    private class RewardVideoAdListener : IRewardVideoAdListener
    {
        public void OnError(int code, string message)
        {
            Debug.Log("ADSDK - 广告加载失败" + message);
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            Debug.Log("ADSDK - 广告已加载");
            //5. 设置广告互动监听回调
            ad.SetRewardAdInteractionListener(
                new RewardAdInteractionListener());
            // The ad becomes showable only here; ShowRewardAd checks this field.
            Instance.rewardVideoAd = ad;
        }

        public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
        {
        }

        public void OnRewardVideoCached()
        {
            Debug.Log("ADSDK - 广告缓存完毕");
        }
    }
    private class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        public void OnAdShow()
        {
            Debug.Log("ADSDK - 广告展示");
        }

        public void OnAdVideoBarClick()
        {
            Debug.Log("ADSDK - 点击视频");
        }

        public void OnAdClose()
        {
            Debug.Log("ADSDK - 广告关闭");
            // Success runs when the ad closes, not at verification, and only if OnRewardVerify
            // reported true; resetting the flag keeps it from carrying over to the next ad.
            if (Instance.rewardVerify)
            {
                Instance.success?.Invoke();
                Instance.rewardVerify = false;
            }
            // Cleared before reloading, so LoadRewardAd has nothing to dispose and ShowRewardAd
            // refuses until the next load arrives.
            Instance.rewardVideoAd = null;
            Instance.LoadRewardAd();
        }

        public void OnVideoComplete()
        {
            Debug.Log("ADSDK - 视频播放完成");
        }
        public void OnVideoSkip()
        {
            Debug.Log("VideoSkip - 视频跳过");
        }

        public void OnVideoError()
        {
            Instance.fail?.Invoke("ADSDK - 视频播放错误");
        }

        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            Debug.Log($"ADSDK - 奖励发放有效-{rewardName}-{rewardVerify}-{rewardAmount}");
            // Stores the SDK's verdict; a false value makes OnAdClose skip success.
            Instance.rewardVerify = rewardVerify;

            Instance.TalkingDataGAOnEvent(ADRewardVerify, Instance.talkingDataDic, Instance.talkingDataKey);
        }
    }
    //talkingData
    public void TalkingDataGAOnEvent(string eventID, Dictionary<string, object> dic = null, string type = "")
    {
        // A non-null dic sends a parameter event with type as its label. Otherwise a non-empty
        // type sends a labelled event, and an empty one sends a bare event. ShowRewardAd with its
        // default empty key therefore sends a bare ADClick.
        if(dic!=null)
            TalkingDataPlugin.TrackEventWithParameters(eventID, type, dic);
        else
        {
            if (!string.IsNullOrEmpty(type))
            {
                TalkingDataPlugin.TrackEventWithLabel(eventID, type);
            }
            else
            {
                TalkingDataPlugin.TrackEvent(eventID);
            }
        }
    }

    public void TalkingDataInit()
    {
        TalkingDataPlugin.SessionStarted("YOUR_TALKINGDATA_APP_ID", GameMonoManager.Instance.channelId);
    }

    public void LoadRewardAd()
    {
        // Does nothing until CsjInit's callback has created _adNative, so calls made before that
        // are dropped.
        if (_adNative == null)
            return;
        //3. 创建激励广告请求类型参数AdSlot，具体参数含义参考：https://partner.open-oceanengine.com/union/media/union/download/detail?id=5&docId=61ee3db1b682ba028c65da65&osType=par4&osName=Android

        if (rewardVideoAd != null)
        {
            // Any ad still held is disposed before the new request, so calling this again discards
            // a ready ad.
            rewardVideoAd.Dispose();
            rewardVideoAd = null;
        }

        AdSlot adSlot = new AdSlot.Builder()
            .SetCodeId(slotID) //广告位id
            .SetUserID("65959")
            .SetOrientation(AdOrientation.Vertical)
            .Build();
        //4. 请求广告
        _adNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener());
    }

    public void ShowRewardAd(Action success, Action<string> fail, string talkingDataKey = "")
    {
        if (rewardVideoAd == null)
        {
            Debug.LogError("请先加载广告");
            // fail is invoked here without a null check, so callers must pass one.
            fail("请先加载广告");
            LoadRewardAd();
            SingletonMonoBehaviour<PopupPanel>.Instance.ShowPopup("广告加载失败");
            return;
        }

        // These overwrite any earlier callbacks; the listener reads them when the ad closes or
        // errors.
        this.success = success;
        this.fail = fail;
        this.talkingDataKey = talkingDataKey;
        
        rewardVideoAd.ShowRewardVideoAd();
        TalkingDataGAOnEvent(ADClick, null, talkingDataKey);
    }
}
