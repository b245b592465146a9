/*
 * Draws one cell of a pooled equipment piece: a background coloured by box type, arrows pointing
 * along fingerVec2s, and an effect icon. An end cell uses the endArrows set and a normal cell uses
 * normalArrows; the other set is hidden. Clicking a cell that has an effect opens the shared
 * effect panel with that effect's icon and description.
 */
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class EquipmentEachBoxUIObj : MonoBehaviourPoolBasic
{
    [HideInInspector]
    public EquipmentEachBox info;
    public UISprite bgSprite;
    public UILabel deslabel;

    public UISprite sprite;

    public List<GameObject> endArrows = new List<GameObject>();
    public List<GameObject> normalArrows = new List<GameObject>();
    public void Init(EquipmentEachBox info)
    {
        this.info = info;

        bgSprite.color = GlobleHelper.GetBgColor((int)info.boxType);


        for (int i = 0; i < normalArrows.Count; i++)
        {
            // The tint goes on child index 1 of each normal arrow, so every normal arrow needs at
            // least two children. End arrows are not tinted.
            normalArrows[i].transform.GetChild(1).GetComponent<UISprite>().color = GlobleHelper.GetBgColor((int)info.boxType);

        }

        var shownArrows = info.isEnd ? endArrows : normalArrows;
        var hiddenArrows = info.isEnd ? normalArrows : endArrows;


        for (int i = 0; i < shownArrows.Count; i++)
        {
            // Arrows take directions in list order; arrows beyond the number of directions are
            // hidden.
            if (i < info.fingerVec2s.Count)
            {
                shownArrows[i].SetActive(true);
                // Directions map to 45-degree steps counterclockwise from up: (-1,1) gives 45,
                // left 90, down 180 and (1,1) 315. A vector outside these eight keeps the arrow's
                // current rotation.
                if (info.fingerVec2s[i] == Vector2Int.up)
                {
                    shownArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
                }
                else if (info.fingerVec2s[i] == new Vector2Int(-1, 1))
                {
                    shownArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 45));
                }
                else if (info.fingerVec2s[i] == Vector2Int.left)
                {
                    shownArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 90));
                }
                else if (info.fingerVec2s[i] == new Vector2Int(-1, -1))
                {
                    shownArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 135));
                }
                else if (info.fingerVec2s[i] == Vector2Int.down)
                {
                    shownArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
                }
                else if (info.fingerVec2s[i] == new Vector2Int(1, -1))
                {
                    shownArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 225));
                }
                else if (info.fingerVec2s[i] == Vector2Int.right)
                {
                    shownArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 270));
                }
                else if (info.fingerVec2s[i] == Vector2Int.one)
                {
                    shownArrows[i].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 315));
                }
            }
            else
            {
                shownArrows[i].SetActive(false);
            }
        }

        for (int i = 0; i < hiddenArrows.Count; i++)
        {
            hiddenArrows[i].SetActive(false);
        }

        sprite.gameObject.SetActive(true);
        // Only Absorb gets an icon here; every other type sets an empty sprite name.
        sprite.spriteName = GetEffectSpriteName(info.effectType);
    }

    private string GetEffectSpriteName(EquipmentEffectType type)
    {
        if (type==EquipmentEffectType.Absorb)
        {
            return "Spell-Icon";
        }
        else
        {
            return "";
        }
    }

    private void OnClick()
    {
        // Effect types whose underlying value is zero or below open nothing.
        if (info.effectType >0)
        {
            string spritename = "";
            // Types not listed pass an empty sprite name to the panel.
            switch (info.effectType)
            {
                case EquipmentEffectType.Change:
                    spritename = "Reload-Icon";
                    break;
                case EquipmentEffectType.Split:
                    spritename = "Resize-Plus-Icon";
                    break;
                case EquipmentEffectType.Absorb:
                    spritename = "Spell-Icon";
                    break;
                default:
                    break;
            }

            Utility.SingletonMonoBehaviour<BoxMapManager>.Instance.equipmentEachEffectPanel.OpenPanel(spritename, EquipmentEachBox.GetEffectDes(info.effectType, info.boxType));
        }
    }
}
