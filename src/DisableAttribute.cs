using UnityEngine;

/// <summary>
/// インスペクターで編集できないようにする
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class DisableAttribute : PropertyAttribute
{
}
