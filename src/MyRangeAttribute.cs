using UnityEngine;

/// <summary>
/// インスペクターで値の範囲を制限する
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class MyRangeAttribute : PropertyAttribute
{
    public MyRangeAttribute(float min, float max)
    {
    }
}
