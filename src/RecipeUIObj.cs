/*
 * Lists a recipe's ingredient box types and counts in grid slots collected in Awake. A null recipe
 * hides the whole object. Slots beyond the recipe, or with a zero count, are hidden, and the grid
 * is repositioned so hidden slots leave no gaps. Refresh redraws from the stored info.
 */
using Excel2Json;
using System.Collections.Generic;

public class RecipeUIObj:UnityEngine.MonoBehaviour
{
    public UILabel name;

    public Recipe info;

    public UIGrid grid;

    List<BoxUIObj> objs = new List<BoxUIObj>();

    private void Awake()
    {
        for (int i = 0;i < grid.transform.childCount; i++)
        {
            objs.Add(grid.transform.GetChild(i).GetComponent<BoxUIObj>());
        }
    }

    public void Init(Recipe info)
    {
        if (info == null)
        {
            // Returns before info is assigned, so the previous recipe stays stored.
            gameObject.SetActive(false); return; 
        }
        gameObject.SetActive(true);
        name.text = info.name;

        this.info = info;
        for (int i = 0;i < objs.Count; i++)
        {
            if (i < info.needBoxIds.Count)
            {
                // needCounts is indexed alongside needBoxIds, so it must be at least as long.
                if (info.needCounts[i] == 0)
                {
                    objs[i].gameObject.SetActive(false);
                    continue;
                }
                objs[i].gameObject.SetActive(true);
                objs[i].SetType(info.needBoxIds[i]);

                objs[i].value = info.needCounts[i];
            }
            else
            {
                objs[i].gameObject.SetActive(false);
            }
        }

        grid.Reposition();
    }

    public void Refresh()
    {
        Init(info);
    }
}
