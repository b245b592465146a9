/*
 * Popup that shows an effect icon at its native pixel size with a description, and hides itself on
 * a background click.
 */
using UnityEngine;

public class EquipmentEachEffectPanel : MonoBehaviour
{
    public UISprite sprite;
    public UILabel label;


    public void OpenPanel(string spritename, string des)
    {
        this.gameObject.SetActive(true);
        sprite.spriteName = spritename;
        label.text = des;
        sprite.MakePixelPerfect();
    }


    public void OnBGClick()
    {
        this.gameObject.SetActive(false);
    }
}
