/*
 * After a one-second delay, keeps a smoothed frame time and turns the Antialiasing effect off once
 * the estimated FPS falls below minFPS. Nothing here turns it back on.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

public class FPSCounter : MonoBehaviour
{
	#region Inspector Variables
	[Header("Attributes")]
	public int minFPS;

	[Header("References")]
	public Antialiasing antialiasing;
	#endregion

	#region Exclusive Variables
	private float deltaTime;
	private float fps;
	private bool canWork;
	#endregion
	#region MonoBehaviour Methods
	private void Start()
	{
		// The delay keeps the slow first frames after load from triggering the switch.
		Invoke("CanWork", 1f);
	}

	private void Update()
	{
		if (canWork)
		{
			// This is an exponential moving average with weight 0.1. For example, an average of
			// 0.016 and a frame of 0.026 give 0.017, or about 58.8 FPS.
			deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
			fps = 1f / deltaTime;
			if (fps < minFPS)
				antialiasing.enabled = false;
		}
	}
	#endregion

	#region Extra Methods
	private void CanWork()
	{
		canWork = true;
	}
	#endregion
}
