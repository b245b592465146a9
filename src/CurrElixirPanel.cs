/*
 * Slide-out panel of carried elixir slots. BagChangeStage opens it by playing one TweenPosition
 * forward and closes it by playing the same tween in reverse. The new-elixir flow raises the panel
 * depth and starts a selection tween on every slot. On level-up, each slot's talent values are
 * animated to the properties panel, then every slot is cleared and laid out again in the grid.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 携带的神符
/// </summary>
public class CurrElixirPanel : MonoBehaviour
{
    public UIGrid grid;
    public List<ElixirUIObj> elixirUiObjs;

    public Vector2Int moveX;
    public TweenPosition tweenPosition;
    public bool isclose;

    private void Awake()
    {
        // Starts in the closed state. Only x is overwritten; y keeps its scene value.
        isclose = true;
        transform.localPosition = new Vector3(moveX.x, transform.localPosition.y, 0);
    }

    public void Refresh()
    {
        for (int i = 0; i < elixirUiObjs.Count; i++)
        {
            elixirUiObjs[i].InitUIObj(null);
        }

    }

    public void PlayerLevelUp()
    {

        // The loop stops at the first empty slot, so later slots get no animation.
        foreach (var root in elixirUiObjs)
        {
            var temp = root.elixir;

            if (temp == null)
            {
                break;
            }
            var boxIds = temp.talentIds;
            var values = temp.addCounts;


            
            for (int i = 0; i < boxIds.Count; i++)
            {
                int k = i;
                
                // Talent ids count from 1: id 3 flies to propertiesPanel.boxes[2], starting from
                // this slot's box k.
                RandomMoveControler.map[boxIds[k]].ShowAnimation(values[i], root.boxes[k].transform.position,
                    Utility.SingletonMonoBehaviour<BoxMapManager>.Instance.propertiesPanel.boxes[boxIds[k] - 1].transform,
                    () =>
                    {
                      

                    }, "");
            }


        }
        // Slots are emptied only after every animation has been started.
        Refresh();

        foreach (var root in elixirUiObjs)
        {
            // Each slot is put back under the grid and marked as re-parented so that Reposition
            // can lay them out.
            root.transform.parent = grid.transform;

            NGUITools.MarkParentAsChanged(root.gameObject);
        }

        grid.Reposition();


    }

    public void NewElixirPanelOpen()
    {
        BagChangeStage(false);
        // Depth 6 while selecting; closing restores it to 3.
        GetComponent<UIPanel>().depth = 6;
        for (int i = 0; i < elixirUiObjs.Count; i++)
        {
            elixirUiObjs[i].StartSelect();
        }
    }

    public void NewElixirPanelClose()
    {
        BagChangeStage(true);
        GetComponent<UIPanel>().depth=3;
        for (int i = 0; i < elixirUiObjs.Count; i++)
        {
            elixirUiObjs[i].EndSelect();
        }

    }
    public void Btn_click()
    {
       
        // The flag is the new closed state, so a toggle passes the opposite of isclose.
        BagChangeStage(!isclose);
    }

    public void BagChangeStage(bool isclose)
    {
        this.isclose = isclose;

        tweenPosition.enabled = true;

        if (isclose)
        {
            tweenPosition.PlayReverse();
        }
        else
        {
            tweenPosition.PlayForward();
        }
    }
}
