/*
 * Pins the left button to the bottom-left screen corner and the right button to the bottom-right
 * corner at start, and each keeps its own z.
 */
using UnityEngine;

public class BottomButton : MonoBehaviour
{
    public Camera camera;
    public tk2dSprite left_btn;
    public tk2dSprite right_btn;

    Vector3 left_btn_size;
    Vector3 right_btn_size;

	void Start()
    {
        left_btn_size = left_btn.GetUntrimmedBounds().size;
        right_btn_size = right_btn.GetUntrimmedBounds().size;

        // Screen point (0,0) is the bottom-left corner, and (Screen.width, 0) below is the
        // bottom-right corner.
        Vector3 pos = camera.ScreenToWorldPoint(new Vector3(0, 0, 0)) ;
        left_btn.transform.position = new Vector3(pos.x, pos.y, left_btn.transform.position.z);

        pos = camera.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
        right_btn.transform.position = new Vector3(pos.x, pos.y, right_btn.transform.position.z);
	}
}
