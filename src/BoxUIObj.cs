using UnityEngine;
using Utility;

/// <summary>
/// A box coloured by its type, showing a number or a text. On the map it stands for a box, and a
/// click collects it.
/// </summary>
public class BoxUIObj : MonoBehaviourPoolBasic
{
    public UISprite bg;
    public UILabel label;

    [HideInInspector]
    public BoxEntity entity;

    private int m_value;

    public int value
    {
        get { return m_value; }
        set
        {
            m_value = value;
            label.text = value.ToString();
        }
    }

    public void SetType(int id)
    {
        bg.color = GlobleHelper.GetColor(id);
    }

    public void SetValue(string str)
    {
        label.text = str;
    }

    private void OnClick()
    {
        if (entity != null)
        {
            SingletonMonoBehaviour<BoxMapManager>.Instance.TapBox(entity);
        }
    }
}
