/*
 * Title screen. It is shown by moving it to the origin and hidden by moving it 1500 units left.
 * Start resets the save with Init, opens the map and hides the title. When gametime is above 0,
 * Start asks for confirmation first. Continue opens the map without a reset.
 */
using UnityEngine;
using Utility;

public class StartPanel : SingletonMonoBehaviour<StartPanel> {
    public UILabel versionLabel;

    public BoxMapManager boxMapManager;
	public GameObject startBtn;
    public GameObject continuBtn;
	public GameObject rankBtn;
	public GameObject quitBtn;
    public GameObject A;
   
	public  void OpenPanel()
    {
        transform.localPosition = Vector3.zero;
        versionLabel.text = "V" + Application.version;
        // The threshold is stricter than Start's: at gametime 1, the Continue button is hidden,
        // yet Start still asks before overwriting.
        continuBtn.SetActive(PlayerDateConfig.currData.gametime > 1);
    }

    public void ClosePanel()
    {
        transform.localPosition = Vector3.left * 1500;
    }

    public void OnClick_Start()
    {
        if (PlayerDateConfig.currData.gametime > 0)
        {
            SingletonMonoBehaviour<PopupPanel>.Instance.ShowPopupMassage
            (
                "重新开始将覆盖以前的存档，是否确定重新开始",
                () =>
                {
                    PlayerDateConfig.currData.Init();
                    boxMapManager.OpenPanel();
                    ClosePanel();
                },
                () => {}, 
                "确定", "取消"
            );
        }
        else
        {
            PlayerDateConfig.currData.Init();
            boxMapManager.OpenPanel();
            ClosePanel();
        }
    }

    public void OnClick_Continu()
    {
        boxMapManager.OpenPanel();
        ClosePanel();
    }

	public void OnClick_Rank()

	{
        // Shows a fixed toast message.
        SingletonMonoBehaviour<PopupPanel>.Instance.ShowPopup("施工中");
    }

    public void OnClick_A()
    {
        A.SetActive(!A.activeSelf);
    }

    public void OnClick_Quit()
    {
        Application.Quit();
    }

}
