/*
 * One elixir slot. It shows the elixir's name, its star level and one box per talent, or hides its
 * content when the slot is empty. A click passes the slot to NewElixirPanel only while that panel
 * holds an elixir to place.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElixirUIObj : MonoBehaviour
{
    public UILabel name;
    public UIGrid grid;
    public GameObject allObj;

    [HideInInspector]
    public List<BoxUIObj> boxes = new List<BoxUIObj>();


    public TweenScale tween;

    public Elixir elixir;

    public UIStarsGridContorl stars;
    private void Awake()
    {
        // Boxes are gathered once in child order, so box i shows talentIds[i].
        for (int i = 0; i < grid.transform.childCount; i++)
        {
            boxes.Add(grid.transform.GetChild(i).GetComponent<BoxUIObj>());
        }
    }


    public void InitUIObj(Elixir elixir)
    {
        this.elixir = elixir;
        if (elixir == null)
        {
            allObj.SetActive(false);
            return;
        }
        else
        {
            allObj.SetActive(true);
        }

        name.text = elixir.name;

        stars.count = elixir.level;

        // Example: three talents and five boxes show boxes 0 to 2 and hide 3 and 4. addCounts is
        // read at the same index, so it needs at least as many entries as talentIds.
        for (int i = 0; i < boxes.Count; i++)
        {
            if (i < elixir.talentIds.Count)
            {
                boxes[i].gameObject.SetActive(true);
                boxes[i].SetType(elixir.talentIds[i]);
                boxes[i].value = elixir.addCounts[i];
            }
            else
            {
                boxes[i].gameObject.SetActive(false);
            }
        }

        grid.Reposition();



    }

  
    public void StartSelect()
    {
        tween.gameObject.SetActive(true);
        tween.ResetToBeginning();
        tween.Play();
    }

    public void EndSelect()
    {
        tween.gameObject.SetActive(false);
    }

    public void On_SelectClick()
    {
        if (Utility.SingletonMonoBehaviour<NewElixirPanel>.Instance.elixir == null)
        {
            return;
        }

        Utility.SingletonMonoBehaviour<NewElixirPanel>.Instance.SelectElixir(this);
    }
}
