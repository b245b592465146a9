/*
 * Draws one ring segment: Refresh first rotates it by priorObj's fill (a full fill is 360 degrees,
 * and NaN counts as zero) and then sets its own fill to r.
 */
using UnityEngine;

public class FollowRound : MonoBehaviour
{
    public UITexture priorObj;
    public UITexture currTexture;

    public void InitObj(Color color)
    {
        currTexture.color = color;
    }

    public void Refresh(float r)
    {
        if (priorObj != null)
        {
            var old = priorObj.fillAmount;
            if (float.IsNaN(old))
                old = 0;

            transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 360 * old));
        }
        currTexture.fillAmount = r;
    }

    
}
