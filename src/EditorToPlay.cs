/*
 * Button handler that passes the "Game" scene and 0.25 to FadeManager's GraduallyDarkly.
 */
using UnityEngine;

public class EditorToPlay : MonoBehaviour {

    public void OnTap()
    {
        Singleton<FadeManager>.Instance.GraduallyDarkly("Game", 0.25f);
    }
}
