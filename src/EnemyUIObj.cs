/*
 * Shows an enemy's name, attack and health bar. A null entity hides the attack label and zeroes
 * the bar, but leaves the name text as it was.
 */
using UnityEngine;

public class EnemyUIObj : MonoBehaviour
{
    public UISlider hpslider;
    public UILabel hplabel;
    public UILabel attlabel;
    public UILabel nameLabel;

    private EnemyEntity entity;
    public void Refresh(EnemyEntity entity)
    {
        this.entity = entity;

        if (entity == null)
        {
            attlabel.gameObject.SetActive(false);

            hplabel.text = "null";
            hpslider.value = 0;
            return;
        }

        nameLabel.text = entity.name;
        nameLabel.gradientTop = entity.levelTopColor;
        nameLabel.gradientBottom = entity.levelDownColor;

        // The attack label shows only for attack above zero.
        attlabel.gameObject.SetActive(entity.attack>0);
        attlabel.text = entity.attack.ToString();
        // The float cast avoids integer division: hp 30 of 40 gives 0.75 rather than 0.
        hpslider.value = (float)entity.hp / entity.maxHp;
        hplabel.text = entity.hp.ToString();
    }
}
