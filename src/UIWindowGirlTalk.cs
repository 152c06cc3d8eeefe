/*
 * Shows a text message, follows the camera each frame while followToCam is set, and plays a shoot
 * sound with a one-time DragonBones animation that callers can await as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DragonBones;

public class UIWindowGirlTalk : UIWindow
{
	public UnityArmatureComponent animGirl;
	public Text text;
	public AudioSource soundShoot;
	
	[SerializeField]
	private bool followToCam = true;

	#region MonoBehaviour CALLBACKS

	private void Update()
	{
		if (followToCam) {
			MoveToCam();
		}
	}
	  

	#endregion

	public void SetText(string message)
	{
		text.text = message;
	}

	public IEnumerator PlayShoot()
	{
		soundShoot.Play ();
		animGirl.animation.Play ("Shoot", 1);

		// Uses unscaled time, so the wait still ends when Time.timeScale is zero; the duration
		// comes from the animation state just started.
		yield return new WaitForSecondsRealtime(animGirl.animation.lastAnimationState._duration);
	}
}
