/*
 * Drives a ring chart built from FollowRound segments. Awake gives each segment a color by its
 * index and an empty fill. Refresh turns integer values into fractions of their sum and starts
 * Move, which tweens each segment's fill from its current fillAmount to the new fraction along
 * curve over movetime seconds. A later Refresh stops the running tween and starts the next one
 * from the fills now on screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CircularChartManager:MonoBehaviour
{
    public List<FollowRound> rounds;
    public AnimationCurve curve;
    public float movetime;
    private void Awake()
    {
        for (int i = 0; i < rounds.Count; i++)
        {
            rounds[i].transform.localRotation = Quaternion.identity;
            rounds[i].InitObj(GlobleHelper.GetColor(i));
            rounds[i].Refresh(0);
        }
    }

    public void Refresh(List<int> values)
    {
        var oldV = new List<float>();
        var newV = new List<float>();

        // The start values are read from what is drawn, so an interrupted tween continues from its
        // current position rather than jumping.
        for (int i = 0; i < rounds.Count; i++)
        {
            oldV.Add(rounds[i].currTexture.fillAmount);
        }

        int sum = 0;
        for(int i = 0; i < values.Count; ++i)
        {
            sum += values[i];
        }

        for (int i = 0; i < rounds.Count; i++)
        {
            // Worked example: values {1,3} give 0.25 and 0.75. A zero sum gives NaN or infinity.
            // values needs at least rounds.Count entries, and any extra entries still add to the
            // sum.
            newV.Add(1.0f*values[i] /sum);
        }

        StopAllCoroutines();
        StartCoroutine(Move(oldV, newV));
    }

    IEnumerator Move(List<float> oldList,List<float> newList)
    {
        var time = 0f;
        while (true)
        {
            time += Time.deltaTime;
            if (time > movetime)
                time = movetime;

            for (int i = 0; i < oldList.Count; i++)
            {
                var oldV = oldList[i];
                var newV = newList[i];
                rounds[i].Refresh(curve.Evaluate(time / movetime) * (newV - oldV) + oldV);
            }

            if (time >= movetime)
            {
                for (int i = 0; i < oldList.Count; i++)
                {
                    // The last frame assigns the exact targets, so the curve's end value cannot
                    // leave a segment slightly off.
                    rounds[i].Refresh(newList[i]);
                }
                break;
            }
            yield return 0;
        }
    }
}
