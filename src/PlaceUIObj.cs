/*
 * Fills a place card. The ring chart gets the raw boxwidgets, and the grid lists each positive
 * weight's share of the total, largest first, as a percentage. Grid children beyond the number of
 * shares are hidden. Refresh updates the elixir and equipment counts.
 */
using Excel2Json;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlaceUIObj : MonoBehaviour
{
    public UILabel name;


    public UITexture dangerTexture;
    public UILabel dangerLabel;

    public UITexture luckTexture;
    public UILabel luckLabel;


    public UILabel elixirLabel;

    public CircularChartManager cchart;


    public PlaceEntity placeEntity;

    public UIGrid evGrid;
     
    public struct BoxWidget{
        public int id;
        public float value;
        public BoxWidget(int id,float value) { this.id = id;this.value =value; }

    }
    public void InitUIObj(PlaceEntity placeEntity)
    {
        this.placeEntity = placeEntity;
        cchart.Refresh(placeEntity.boxwidgets.ToList());

        var shares = new List<BoxWidget>();
        var sum = 0.0f;

        for (int i = 0; i < placeEntity.boxwidgets.Length; i++)
        {
            sum += placeEntity.boxwidgets[i];
        }

        for (int i = 0; i < placeEntity.boxwidgets.Length; i++)
        {
            if (placeEntity.boxwidgets[i] > 0)
            {
                // The id is the array index. For weights {2,0,6} the sum is 8, giving shares of
                // 0.25 for id 0 and 0.75 for id 2; id 1 is skipped.
                shares.Add(new BoxWidget(i, 1.0f * (placeEntity.boxwidgets[i] / sum)));  
            }
        }
        // The arguments are compared in reverse, so the sort is descending.
        shares.Sort((widget,boxWidget)=> { return boxWidget.value.CompareTo(widget.value); });
        for (int i = 0; i < evGrid.transform.childCount; i++)
        {
            var ch = evGrid.transform.GetChild(i);

            ch.gameObject.SetActive(i < shares.Count);
            if (i < shares.Count)
            {
                var boxui = ch.GetComponent<BoxUIObj>();
                boxui.SetType(shares[i].id);
                // Format ".0" keeps one decimal and no leading zero: 75.0% prints "75.0%", while
                // 0.5% prints ".5%".
                boxui.SetValue((shares[i].value * 100.0f).ToString(".0") + "%");
            }
        }
        evGrid.Reposition();

        name.text = placeEntity.placeName;

        Refresh();
    }

    public void Refresh()
    {
        elixirLabel.text = placeEntity.elixirList.Count.ToString();
        luckLabel.text = placeEntity.equipList.Count.ToString();
    }
}
