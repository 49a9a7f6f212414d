using UnityEngine;

/// <summary>
/// インスペクターで値の範囲を制限する
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class MyRangeAttribute : PropertyAttribute
{
    public readonly float min;
    public readonly float max;

    public MyRangeAttribute(float min, float max)
    {
        this.min = min;
        this.max = max;
    }
}
