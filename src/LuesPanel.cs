/*
 * Shows the element-awareness gains of a realm breakthrough. OpenPanel zeroes the box counters,
 * picks a tip by data.level and starts Move, which counts each box from its shown value up to
 * data.values over moveTime. A reroll spends one of rerollCount, redraws the values and saves.
 * Tripling one value goes through a confirm popup and a rewarded ad, and it locks out both rerolls
 * and further triples. Confirm hides the panel, adds the values to the player's talents, writes
 * them to the story log, sets level to -1 and saves.
 */
using Excel2Json;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utility;

public class LuesPanel : MonoBehaviour
{
    /// <summary>
    /// Level 1 selects the first entry; any level past the end of the array uses the last entry.
    /// </summary>
    private string[] desstrs = new string[] {
        "tips:提升元素认知能让你吸收对应灵气时获得更多的经验",
        "tips:元素认知的提升主要靠境界提升或者吸收灵草",
        "tips:胡乱的使用法则，有时候可能会让你感到更加的糟糕",
        "tips:退出游戏时，先回到主界面，可以让你的存档更加的安全",
        "",
        "",
        "",
        "",
        "",
        "",
        "",
        "》成神《",
        "神位增强了",
    };

    public UILabel des;
    public UILabel maxValueLabel;
    public List<BoxUIObj> objs;
    public List<GameObject> doubleBtns;

    public UIButton rerollBtn;
    public UILabel rerollLabel;

    private int oldmaxValue;

    private int[] oldValue;

    private bool isNeedRefresh;

    private LuesData data { get { return PlayerDateConfig.currData.luesData; } }

    public void OpenPanel()
    {
        Utility.SingletonMonoBehaviour<AudioManager>.Instance.PlayAudion("ding");

        isNeedRefresh = false;
        gameObject.SetActive(true);
        // Five slots match the five Click_Double handlers, so objs and doubleBtns must not hold
        // more than five entries.
        oldValue = new int[5];

        for (int i = 0; i < objs.Count; i++)
        {
            // Box types are 1-based, matching GetTalentStr(i + 1) in Click_Comfirm.
            objs[i].SetType(i + 1);
            objs[i].value = 0 ;
            oldValue[i] = 0;
        }

        if (data.level - 1 < desstrs.Length)
        {
            des.text = desstrs[data.level - 1];
        }
        else
        {
            des.text = desstrs[desstrs.Length - 1];
        }

        RefreshRerollBtn();
        StartCoroutine(Move());
    }

    private void RefreshRerollBtn()
    {
        // Click_Reroll checks this same condition again, so a disabled state and the click handler
        // agree.
        rerollBtn.isEnabled = !data.isDouble && data.rerollCount > 0;
        rerollLabel.text = "重新随机(" + data.rerollCount + "/" + LuesData.MAXREROLL + ")";
    }

    public float moveTime;
    public AnimationCurve movecurve;

    public IEnumerator Move()
    {
        for (int i = 0; i < objs.Count; i++)
        {
            // Each tween starts from the numbers on screen, and the triple buttons stay hidden
            // until the tween ends.
            oldValue[i] = objs[i].value;
            doubleBtns[i].gameObject.SetActive(false);
        }
        var timer = 0f;
        var total = 0;
        while (true)
        {
            timer += Time.deltaTime;
            if (timer > moveTime) {
                // ToArray makes a new array, so a later triple written into data.values does not
                // change these start values.
                oldValue = data.values.ToArray();
                total = 0;
                for (int i = 0; i < objs.Count; i++)
                {
                    objs[i].value = oldValue[i];
                    total += oldValue[i];
                    // A triple is offered only while none has been used. For values {2,7,...},
                    // only the second button appears.
                    if (!data.isDouble && objs[i].value > 5)
                    {
                        doubleBtns[i].gameObject.SetActive(true);
                    }
                }
                oldmaxValue = total;
                maxValueLabel.text = "共提升元素认知:" + total + "点";
                break;
            }
            total = 0;
            for (int i = 0; i < objs.Count; i++)
            {
                // The cast truncates toward zero: from 0 to 7 at a curve value of 0.5, the box
                // shows 3.
                objs[i].value = oldValue[i] + (int)((data.values[i] - oldValue[i]) * movecurve.Evaluate(timer / moveTime));
                total += objs[i].value;
            }
            maxValueLabel.text = "共提升元素认知:" + total + "点";
            yield return 0;
        }
    }

    public void Click_Reroll()
    {
        if (!data.isDouble && data.rerollCount > 0)
        {
            // The count is spent before Reroll, and the save happens after the display has
            // restarted.
            data.rerollCount--;
            data.Reroll();
            Refresh();
            PlayerDateConfig.currData.Save();
        }
    }

    private void Refresh()
    {
        StopAllCoroutines();
        StartCoroutine(Move());
        RefreshRerollBtn();
    }

    /// <summary>
    /// After the ad succeeds, the value is tripled and the tween restarts. If the ad fails, its
    /// message is shown as a toast.
    /// </summary>
    private void Click_Double(int i)
    {
        SingletonMonoBehaviour<PopupPanel>.Instance.ShowPopupMassage
     (
         "每次境界提升只有一次三倍机会，是否观看广告",
         () => {
             Singleton<SDKManager>.Instance.ShowRewardAd(
                 () => {
                     data.isDouble = true;
                     data.values[i] = data.values[i] * 3;
                     Refresh();
                 },
                 (string s) => {
                     SingletonMonoBehaviour<PopupPanel>.Instance.ShowPopup(s);
                 },
                 SDKManager.AD_Double
                 );
         },
         () => { },
         "确定", "等会"
     );
    }

    public void Click_Double0()
    {
        Click_Double(0);
    }
    public void Click_Double1()
    {
        Click_Double(1);
    }
    public void Click_Double2()
    {
        Click_Double(2);
    }
    public void Click_Double3()
    {
        Click_Double(3);
    }
    public void Click_Double4()
    {
        Click_Double(4);
    }

   

    /// <summary>
    /// Reads data.values after AddTalent so the logged gains match what was applied.
    /// </summary>
    public void Click_Comfirm()
    {
        gameObject.SetActive(false);
        PlayerEntity.instanse.AddTalent(data.values);
        var gains = "";
        for (int i = 0; i < data.values.Length; i++)
        {
            gains += GlobleHelper.GetTalentStr(i + 1) + " " + data.values[i] + "↑  ";
        }
        SingletonMonoBehaviour<StoryPanel>.Instance.AddLabel(
           "因境界提升各元素认知也提高了:\n" + gains, 20);
        PlayerDateConfig.currData.luesData.level = -1;
        PlayerDateConfig.currData.Save();
    }
}
