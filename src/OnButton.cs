/*
 * Forwards mouse presses and releases on this object to sendobj as OnButtonDown and OnButtonUp,
 * passing this GameObject, each only when its flag is set in state.
 */
using UnityEngine;

public class OnButton : MonoBehaviour {

    public GameObject sendobj;
    [HideInInspector]
    public ButtonState state;

    private void Start() {
    }

    private void OnMouseDown() {

        if (MyException.HasFlag(state, ButtonState.OnMouseDown)) {
            sendobj.SendMessage("OnButtonDown", gameObject, SendMessageOptions.DontRequireReceiver);
        }

    }

    private void OnMouseUp() {

        if (MyException.HasFlag(state, ButtonState.OnMouseUp)) {
            sendobj.SendMessage("OnButtonUp", gameObject, SendMessageOptions.DontRequireReceiver);
        }
    }
}
