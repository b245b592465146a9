/*
 * Keeps a scrolling log of pooled labels under rot. AddLabel puts the newest label at index 0 at
 * the top and fades it in after 0.5 s. It slides every label down so they stack by height plus
 * paddingy, dims labels from index 3 on, and recycles the label that reaches index 8. InitPanel
 * sends the pooled labels dormant, clears the list and logs the current time. DayPass logs the
 * time when gametime is a multiple of 60.
 */
using UnityEngine;
using System.Collections.Generic;
using Utility;

public class StoryPanel : SingletonMonoBehaviour<StoryPanel>
{
    public Transform rot;
    public GameObject obj;

    public List<UILabel> list;

    public AnimationCurve curve;

    public int paddingy = 5;

    public void InitPanel()
    {
        Singleton<ObjectPoolManager>.Instance.DormantPool(obj.name);
        list.Clear();
        AddLabel(GlobleHelper.ToTimeString(PlayerDateConfig.currData.gametime,true,true), 20);
    }

    public void DayPass()
    {
        if (PlayerDateConfig.currData.gametime % 60==0)
        {
            SingletonMonoBehaviour<StoryPanel>.Instance.AddLabel(GlobleHelper.ToTimeString(PlayerDateConfig.currData.gametime, true,true), 20);
        }
    }

    public void AddLabel(string message, int size = 20)
    {
        var label = Singleton<ObjectPoolManager>.Instance.Acquire(obj, rot).myTran.GetComponent<UILabel>();
        // Inserting at the front shifts every older label's index by one, and that index sets its
        // position and fade.
        list.Insert(0, label);
        label.gameObject.transform.localPosition = Vector3.zero;
        label.fontSize = size;
        label.text = message;
        // Pooled labels keep their tween components, so GetOrAddComponent reuses them and
        // ResetToBeginning restarts them.
        var ta = label.gameObject.GetOrAddComponent<TweenAlpha>();
        ta.from = 0;
        ta.to = 1;
        ta.delay = 0.5f;
        ta.duration = 0.5f;
        ta.animationCurve = curve;
        ta.ResetToBeginning();
        ta.PlayForward();

        int h = 0;

        for (int i = 0; i < list.Count; ++i)
        {
            var tp = list[i].GetOrAddComponent<TweenPosition>(false);
            tp.from = list[i].transform.localPosition;
            // Worked example: with heights 20 and 30 and paddingy 5, the first three labels end at
            // y 0, -25 and -60.
            tp.to = new Vector3(0, -h);
            tp.duration = 0.5f;
            tp.animationCurve = curve;
            tp.ResetToBeginning();
            tp.PlayForward();

            h += list[i].height+paddingy;
        }

        for(int i = 3; i < list.Count; ++i)
        {
            var oldLabel = list[i];

            var tpa= list[i].GetOrAddComponent<TweenAlpha>(false);
            tpa.from = list[i].alpha;
            tpa.delay = 0;
            // Indices 3 to 7 target alpha 0.8, 0.6, 0.4, 0.2 and 0.0. Index 8 targets -0.2.
            tpa.to = 1 - (i - 2) * 0.2f;
            tpa.duration = 0.5f;
            tpa.animationCurve = curve;
            tpa.ResetToBeginning();
            tpa.PlayForward();

            if (i == 8)
            {
                // A label is recycled 0.5 s after it first passes index 7, once. The variable is
                // captured because i changes as the loop goes on.
                Singleton<TimerManager>.Instance.AddTimer(0.5f, () =>
                {
                    Singleton<ObjectPoolManager>.Instance.Recycle(oldLabel.GetComponent<IPoolObject>());
                    list.Remove(oldLabel);
                }, Timer.TimerType.GameTimeUpdate);
           }
        }
    }
}
