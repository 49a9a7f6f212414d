/*
 * Keeps one pause flag in a static field shared by every instance. PauseAction toggles between
 * OnPause, which stops time and audio and shows the pause object, and OffPause, which undoes this.
 * When the app goes to the background while not paused, GameManager pauses once; background blocks
 * repeats until the app returns.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour 
{
	[SerializeField]
	private GameObject pause;
	[SerializeField]
	private UIButton[] button;

	private bool background;

	private static bool _pause;
	public static bool Pause {
		get { return _pause; }
		set { _pause = value; }
	}
	
	void OnApplicationPause(bool arg_pause){
		if (arg_pause)
		{
			if (!background && !Pause)
			{
				background = true;
				GameManager.Instance.Pause ();
			}
		}
		else
		{
			if (background)
			{
				background = false;
			}
		}
	}

	public void PauseAction()
	{
		if (!Pause) {
			OnPause ();
		} else {
			OffPause ();
		}
	}

	public void OnPause()
	{
		Pause = true;
		AudioController.PauseAll (0f);
		AudioController.Play ("ポーズ");
		Time.timeScale = 0f;
		if (pause != null)
			pause.SetActive (Pause);
	}

	public void OffPause()
	{
		Pause = false;
		if (pause != null)
			pause.SetActive (Pause);
		Time.timeScale = 1f;
		AudioController.Play ("決定");
		AudioController.UnpauseAll (0f);
	}
	
}
