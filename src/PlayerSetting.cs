/*
 * An empty ScriptableObject type whose OnEnable hook does nothing.
 */
using UnityEngine;

internal class PlayerSetting : ScriptableObject 
{
    private void OnEnable()
    {
    }
}
