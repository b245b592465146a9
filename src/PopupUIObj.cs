/*
 * A pooled toast that plays its tween and shows either "X" plus a count or a message text.
 * TweenFinish returns it to the pool.
 */
using UnityEngine;
using Utility;

public class PopupUIObj : MonoBehaviourPoolBasic
{
    public GameObject awardObj;
    public GameObject tagObj;
    public UILabel awardLabel;
    public UILabel tagDes;
    public UIPlayTween tweens;

    public void InitObj(int awardCount)
    {
        // Play(true) runs the tween forward from the start each time a pooled instance is reused.
        tweens.Play(true);
        awardObj.SetActive(true);
        tagObj.SetActive(false);
        awardLabel.text = "X" + awardCount;
    }

    public void InitObj(string str)
    {
        tweens.Play(true);
        awardObj.SetActive(false);
        tagObj.SetActive(true);
        tagDes.text = str;
    }

    public void TweenFinish()
    {
        Singleton<ObjectPoolManager>.Instance.Recycle(this);
    }
}
