/*
 * Reusable confirm dialog. OpenPanel stores two callbacks and fills the labels. Each button hides
 * the panel before running its callback, so a callback may open it again. ReOpen shows it again
 * with the previous text and callbacks.
 */
using System;
using UnityEngine;

public class CommonConfirmPanel : MonoBehaviour
{
    public GameObject closeBtn;

    public UILabel confrimLabel;
    public UILabel quitLabel;

    public UILabel consumeLabel;
    public GameObject consumeObj;
    public GameObject showAd;
    public UILabel currAdLabel;

    public UILabel desLabel;


    private Action confrimAction;
    private Action quitAction;

    public void OpenPanel(string des, Action confrimAction, Action quitAction, string confrim = "确定", string quit = "放弃", bool isShowAd = false, int consumeCount = 0, bool showClose = true)
    {
        this.confrimAction = confrimAction;
        this.quitAction = quitAction;
        this.gameObject.SetActive(true);
        closeBtn.gameObject.SetActive(showClose);

        // The cost row appears only for a nonzero count, but the label text is written even when
        // the row is hidden.
        consumeObj.gameObject.SetActive(consumeCount!=0);
        consumeLabel.text = "X"+ consumeCount.ToString();

        desLabel.text = des; 
        showAd.gameObject.SetActive(isShowAd);
        RefreshAdCont();

        confrimLabel.text = confrim;
        quitLabel.text = quit;
    }

    public void ReOpen()
    {
        this.gameObject.SetActive(true);
    }

    public void RefreshAdCont()
    {
        // The ad count is read from PlayerDateConfig.currData on each call. OpenPanel refreshes
        // it, and other callers must call this after the count changes.
        currAdLabel.text =  ":" + PlayerDateConfig.currData.ADCount.ToString();

    }

    public void ClosePanel()
    {
        gameObject.SetActive(false);
    }

    public void Quit_Click()
    {
        this.gameObject.SetActive(false);
        quitAction?.Invoke();
    }

    public void Comfrim_Click()
    {
        this.gameObject.SetActive(false);
        confrimAction?.Invoke();
    }

    
}
