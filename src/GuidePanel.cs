/*
 * Two-step tutorial. Step 0 shows in games with gametime below 5 and listens for TimePass. Once
 * gametime passes 10 it moves to step 1, which listens for BoxCollect and ends on the first
 * collect. Each step's object is visible only while that step is active, and its listener is
 * removed when it ends.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class GuidePanel : MonoBehaviour
{
    public List<GameObject> objs;

    public int currIndex = -1;

    public void InitGuidePanel()
    {
        if (PlayerDateConfig.currData.gametime<5)
        {
            StartGuide(0);
        }

    }

    public void ResetGuidePanel()
    {
       
        EndGuide(currIndex);

    }

    public void StartGuide(int index)
    {
        // Ending index-1 closes the previous step. For step 0 this matches no case and only resets
        // currIndex, which is why currIndex is set afterwards.
        EndGuide(index - 1);
        currIndex = index;
        // An index beyond objs keeps currIndex set but shows nothing.
        if (index < objs.Count)
        {
            objs[index].gameObject.SetActive(true);

            switch (index)
            {
                case 0:
                    Utility.Singleton<Utility.EventManager>.Instance.AddEventListener(EventID.TimePass, Guide0);

                    break;
                case 1:
                    Utility.Singleton<Utility.EventManager>.Instance.AddEventListener(EventID.BoxCollect, Guide1);
                    break;



            }
        }

    }

    public void EndGuide(int index)
    {
        currIndex = -1;
        // Only steps 0 and 1 have cleanup; any other index just resets currIndex.
        switch (index)
        {
            case 0:
                objs[0].gameObject.SetActive(false);

                Utility.Singleton<Utility.EventManager>.Instance.RemoveEventListener(EventID.TimePass, Guide0);
                break;
            case 1:
                objs[1].gameObject.SetActive(false);
                Utility.Singleton<Utility.EventManager>.Instance.RemoveEventListener(EventID.BoxCollect, Guide1);

                break;

        }

    }

    void Guide0(object[] objs)
    {
        if (PlayerDateConfig.currData.gametime > 10)
        {
            StartGuide(1);
        }

    }

    void Guide1(object[] objs)
    {
        EndGuide(1);
    }

  


}
