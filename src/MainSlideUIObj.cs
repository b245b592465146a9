/*
 * Shows an experience bar and label. InitObj sets both at once and stores showMax for later calls.
 * Refresh acts only when exp or maxExp differ from the last values shown. It then updates the
 * label and tweens the slider from its current value to exp/maxExp along levelSliderCurve over
 * levelSliderMoveTime. Both calls pick the bar texture from the player's level: level 11 or below
 * uses tex1, higher levels use tex2.
 */
using System.Collections;
using UnityEngine;

public class MainSlideUIObj : MonoBehaviour
{
    public UISlider expSlider;
    public UILabel expLabel;

    private ulong oldexp;
    private ulong oldmaxExp;
    private bool showMax;
    public float levelSliderMoveTime = 1f;
    public AnimationCurve levelSliderCurve;
    private Coroutine lsmCor;

    public UITexture fore;
    public UITexture backg;

    public Texture tex1;
    public Texture tex2;


    /// <summary>
    /// showMax chooses between showing "exp/max" and exp alone. A maxExp of zero makes the slider
    /// value NaN or infinite.
    /// </summary>
    public void InitObj(ulong exp, ulong maxExp,bool showMax = true)
    {
        expLabel.text =showMax? exp.ToString() + "/" + maxExp.ToString():exp.ToString();
        // Stops any running tween so it cannot overwrite the value set next.
        StopAllCoroutines();
        // Both operands become float, so values above 2^24 lose precision in the ratio.
        expSlider.value = (1.0f * exp) / (1.0f * maxExp);
        oldexp = exp;
        oldmaxExp = maxExp;
        this.showMax = showMax;
        RefreshTex();
    }

    public void Refresh(ulong exp, ulong maxExp)
    {
        // Identical values leave the running tween and the label untouched.
        if (oldexp != exp ||oldmaxExp!=maxExp)
        {
            RefreshTex();
            oldexp = exp;
            oldmaxExp = maxExp;
            expLabel.text =showMax? exp.ToString() + "/" + maxExp.ToString():exp.ToString();
            StopAllCoroutines();
            lsmCor = StartCoroutine(LevelSliderMove());
        }
    }

    private void RefreshTex()
    {
            if (PlayerEntity.instanse.level <= 11)
            {
                fore.mainTexture = tex1;
                backg.mainTexture = tex1;
            }
            else
            {
                fore.mainTexture = tex2;
                backg.mainTexture = tex2;
            }
    }

    IEnumerator LevelSliderMove()
    {
        var oldValue = expSlider.value;
        // The target is computed from the stored fields, which Refresh updated before starting
        // this tween.
        var newValue = (1.0f * oldexp) / (1.0f * oldmaxExp);
        var time = 0f;
        while (true)
        {
            time += Time.deltaTime;
            expSlider.value = (newValue - oldValue) * levelSliderCurve.Evaluate(time / levelSliderMoveTime) + oldValue;
            if (time >= levelSliderMoveTime)
            {
                // The final frame sets the exact ratio, whatever the curve returns at its end.
                expSlider.value = newValue;
                break;
            }
            yield return 0;
        }
    }
}
