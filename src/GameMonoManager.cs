/*
 * Awake starts two SDK services and shows the loading sprite. It then loads asset bundles, and
 * only in their callback the config data. Once configs are ready, it hides the sprite, opens the
 * start panel and plays background music.
 */
using UnityEngine;
using Utility;


public class GameMonoManager : SingletonMonoBehaviour<GameMonoManager>
{
    public UISprite loadSprite;
    public string channelId = "TapTap";
    private void Awake()
    {
       
        Singleton<SDKManager>.Instance.TalkingDataInit();
        Singleton<SDKManager>.Instance.CsjInit();


        loadSprite.gameObject.SetActive(true);
        SingletonMonoBehaviour<AssetBundleLoadManager>.Instance.InitAssetsManager(()=> {
            Singleton<ConfigDataManager>.Instance.Init(() => {
                loadSprite.gameObject.SetActive(false);
                StartPanel.Instance.OpenPanel();
                SingletonMonoBehaviour<AudioManager>.Instance.PlayBGM("bensound-acousticbreeze");
            });
        });
       
    }
}
