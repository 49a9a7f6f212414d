using UnityEngine;

/// <summary>
/// インスペクターに見出しと説明を表示する
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
public class HeaderAttribute : PropertyAttribute
{
    public readonly string title;
    public readonly string note;

    public HeaderAttribute(string title, string note)
    {
        this.title = title;
        this.note = note;
    }
}
