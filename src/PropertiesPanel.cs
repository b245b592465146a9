/*
 * Shows the player's talents and experience bar. InitPanel collects the boxes from the grid's
 * children once, gives them types 1 to 5 from arr, and sets the bar and talents at once.
 * RefreshPanel either sets the talents directly or tweens them from their shown values to
 * player.talents over moveTime. It also passes the experience to the slider, which tweens only
 * when the experience changed.
 */
using System.Collections;
using System.Collections.Generic;
using Utility;
using UnityEngine;

public class PropertiesPanel : MonoBehaviour
{
    public UIGrid grid;
    public MainSlideUIObj levelSlider;
    [HideInInspector]
    public List<BoxUIObj> boxes = new List<BoxUIObj>();

    private List<int> arr = new List<int>() { 1,2,3,4,5};


    private int[] oldValue;
    public float moveTime;
    public AnimationCurve movecurve;

    private PlayerEntity player { get { return PlayerDateConfig.currData.playerEntity; } }

    public void InitPanel()
    {
        // There are five slots, like arr, so the grid must not have more than five children.
        oldValue = new int[5];
        // Once filled, the list is kept, so a later InitPanel does not add the boxes twice.
        if (boxes.Count == 0)
        {
            grid.enabled = false;
            for (int i = 0; i < grid.transform.childCount; ++i)
            {
                boxes.Add(grid.transform.GetChild(i).GetComponent<BoxUIObj>());
                boxes[i].SetType(arr[i] );
            } 
        }

        levelSlider.InitObj(player.exp, player.maxExp);
        RefreshPanel(false);
    }

    public void RefreshPanel(bool animate=false)
    {
         RefreshTalent(animate);
        RefreshLevel();
    }

    /// <summary>
    /// True starts the tween; false sets the values at once.
    /// </summary>
    public void RefreshTalent(bool animate = false)
    
    {
      
        if (!animate)
        {
            List<int> values = new List<int>();
            for (int i = 0; i < boxes.Count; ++i)
            {
                // Box i shows GetTalent(i + 1) here but talents[i] when tweening.
                values.Add(player.GetTalent(i + 1));
                boxes[i].value = values[i];
            }
        }
        else
        {
            StartCoroutine(TalentsMove());
        }
    }

    public void RefreshLevel()
    {
        levelSlider.Refresh(player.exp, player.maxExp);
    }

    public IEnumerator TalentsMove()
    {
        for (int i = 0; i < boxes.Count; i++)
        {
            // The tween starts from the values on screen, so it continues smoothly from a previous
            // display.
            oldValue[i] = boxes[i].value;
        }
        var timer = 0f;
        while (true)
        {
            timer += Time.deltaTime;
            if (timer > moveTime)
            {
                // A copy: the next tween writes its start values into oldValue, which must not be
                // the talents themselves.
                oldValue = (int[])player.talents.Clone();
                for (int i = 0; i < boxes.Count; i++)
                {
                    boxes[i].value = oldValue[i];
                }
                break;
            }
            for (int i = 0; i < boxes.Count; i++)
            {
                // The cast truncates: from 3 to 10 at a curve value of 0.5, the box shows 6.
                boxes[i].value = oldValue[i] + (int)((player.talents[i] - oldValue[i]) * movecurve.Evaluate(timer / moveTime));
            }
            yield return 0;
        }
    }
}
