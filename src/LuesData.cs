/*
 * Serializable record of five random values with a level, a double flag and a reroll allowance
 * that starts at MAXREROLL.
 */
using System;
using UnityEngine;
[Serializable]
public class LuesData
{
    public int level;
    [SerializeField]
    public int[] values;
    public int rerollCount;

    public static int MAXVALUE=11;
    public static int MAXREROLL = 3;

    public bool isDouble;

    public LuesData()
    {

        // The parameterless constructor uses level -1.
        Init(-1);
    }

    public LuesData(int level)
    {
       Init(level);
    }

    private void Init(int level)
    {
        this.level = level;
        // Unity's integer Random.Range excludes its maximum, so with MAXVALUE 11 each value falls
        // between 1 and 10.
        values = new int[]
        {
            UnityEngine.Random.Range(1, MAXVALUE),
            UnityEngine.Random.Range(1, MAXVALUE),
            UnityEngine.Random.Range(1, MAXVALUE),
            UnityEngine.Random.Range(1, MAXVALUE),
            UnityEngine.Random.Range(1, MAXVALUE),
        };
        rerollCount = MAXREROLL;

        isDouble = false;
    }

    public void Reroll()
    {
        // Only the five values are replaced; level, rerollCount and isDouble keep their current
        // values.
        values = new int[]
        {
            UnityEngine.Random.Range(1, MAXVALUE),
            UnityEngine.Random.Range(1, MAXVALUE),
            UnityEngine.Random.Range(1, MAXVALUE),
            UnityEngine.Random.Range(1, MAXVALUE),
            UnityEngine.Random.Range(1, MAXVALUE),
        };
    }
}
