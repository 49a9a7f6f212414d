/*
 * While pressed, re-runs the first onPress delegate of the UIEventTrigger each interval of real
 * time, unaffected by timeScale.
 */
using UnityEngine;

public class RepeatButton : MonoBehaviour {

    private bool mIsPressed = false;
    private float mNextClick = 0.0f;

    public float interval = 0.25f;

	private UIEventTrigger event_action;

	// Use this for initialization
	void Awake() {
		event_action = GetComponent<UIEventTrigger>();
	}

    void Start() {
    }

    void Update() {
        if (mIsPressed && Time.realtimeSinceStartup > mNextClick) {

            mNextClick = Time.realtimeSinceStartup + interval;

			if(event_action != null)
				event_action.onPress[0].Execute();
        }
    }


    void OnPress(bool isPressed) {
        mIsPressed = isPressed;
        // Resetting here delays the first repeat by one interval after the press.
        mNextClick = Time.realtimeSinceStartup + interval;
    }

}
