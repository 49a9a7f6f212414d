using UnityEngine;

/// <summary>
/// インスペクターでenumをフラグとして選べるようにする
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class EnumFlagsAttribute : PropertyAttribute
{
}
