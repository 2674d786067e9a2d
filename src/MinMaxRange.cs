using UnityEngine;

[System.Serializable]
public class MinMaxRange
{
    public float Min;
    public float Max;

    /// <summary>
    /// Each read draws a new value between Min and Max.
    /// </summary>
    public float GetRandomValue
    {
        get
        {
            return Random.Range(Min, Max);
        }
    }
}
