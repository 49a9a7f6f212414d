/*
 * Handles option-panel button presses. Only the close button acts, and it hides the panel's first
 * child.
 */
using UnityEngine;

public class Option : MonoBehaviour {

    public tk2dSprite bgm_volume;
    public tk2dSprite se_volume;

	void Start () {
	}

    void OnButtonEnter(GameObject button)
    {
        if (button.name == "BGMVolume")
        {
        }
        else if (button.name == "SEVolume")
        {
        }
        else if (button.name == "CloseBtn")
        {
            // The panel content is the first child, so this object stays active.
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }
}
