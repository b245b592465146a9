/*
 * Offers two kinds of popup. ShowPopup takes a pooled PopupUIObj under this transform for an award
 * count or a message. ShowPopupMassage fills the single shared confirm dialog and stores its two
 * handlers until a button is clicked. Calling ShowPopupMassage again before a click replaces the
 * earlier handlers.
 */
using UnityEngine;
using Utility;

public class PopupPanel : SingletonMonoBehaviour<PopupPanel> {
	public GameObject popupObj;
    public GameObject popupMassage;

    public UILabel pmlabel;

    public UILabel confrimlabel;
    public UILabel cancellabel;

    System.Action confrimAction;
    System.Action cancelAction;

    public void ShowPopup(int awardCount){
        (Singleton<ObjectPoolManager>.Instance.Acquire(popupObj, transform) as PopupUIObj).InitObj(awardCount);
    }

    public void ShowPopup(string str)
    {
        (Singleton<ObjectPoolManager>.Instance.Acquire(popupObj, transform) as PopupUIObj).InitObj(str);
    }

    public void ShowPopupMassage(string str,System.Action confrimAction,System.Action cancelAction,string confrimStr="确定",string cancelStr= "取消")
    {
        SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion("ding");

        popupMassage.SetActive(true);
        pmlabel.text = str;
        confrimlabel.text = confrimStr;
        cancellabel.text = cancelStr;
        this.confrimAction = confrimAction;
        this.cancelAction = cancelAction;
    }

    public void Click_confrim()
    {
        // A null handler is skipped. The handler runs before the dialog is hidden.
        confrimAction?.Invoke();
        popupMassage.SetActive(false);
    }

    public void Click_cancel()
    {
        cancelAction?.Invoke();
        popupMassage.SetActive(false);
    }
}
