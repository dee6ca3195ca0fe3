/*
 * When enabled and touched by the player, plays a death sound, stops the player's movement and the
 * camera follow, and tells the GameplayManager the game has ended.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
	#region Inspector Variables
	[Header("Attributes")]
	public bool canWork;

	[Header("References")]
	public GameplayManager gameplayManager;

	[Header("External References")]
	public AudioClip dieClip;
	public UnityEngine.Audio.AudioMixerGroup sourceGroup;
	#endregion

	#region MonoBehaviour Methods
	private void OnTriggerEnter(Collider other)
	{
		if (canWork)
		{
			if (other.tag == "Player")
			{
				// Each hit adds a fresh AudioSource to this object to play the clip.
				AudioSource source = gameObject.AddComponent<AudioSource>();
				source.playOnAwake = false;
				source.clip = dieClip;
				source.outputAudioMixerGroup = sourceGroup;
				source.Play();

				other.GetComponent<PlayerMovement>().enabled = false;

				// The main camera must carry a CameraMovement component.
				Camera.main.GetComponent<CameraMovement>().enabled = false;
				gameplayManager.SetEnd();
			}
		}
	}
	#endregion
}
