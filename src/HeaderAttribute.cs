/*
 * Marks a field with a title and a note, both of which the constructor discards.
 */
using UnityEngine;

/// <summary>
/// インスペクターに見出しと説明を表示する
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class HeaderAttribute : PropertyAttribute
{
    public HeaderAttribute(string title, string note)
    {
    }
}
