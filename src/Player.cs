/*
 * Collects coins. On a "Score" trigger it asks the parent Score to disable its coin, and only if
 * that returns true does it add one point and play the pickup sound.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	#region Inspector Variables
	[Header("References")]
	public GameplayManager gameplayManager;

	[Header("External References")]
	public AudioClip scoreClip;
	public UnityEngine.Audio.AudioMixerGroup sourceGroup;
	#endregion

	#region MonoBehaviour Methods
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Score")
		{
			if (other.transform.parent.GetComponent<Score>().DisableCoin())
			{
				gameplayManager.AddScore(1);

				// A new AudioSource per pickup lets quick successive pickups play over each other.
				AudioSource source = gameObject.AddComponent<AudioSource>();
				source.playOnAwake = false;
				source.clip = scoreClip;
				source.outputAudioMixerGroup = sourceGroup;
				source.Play();

				// The temporary source is removed once its clip has had time to finish.
				Destroy(source, source.clip.length);
			}
		}
	}
	#endregion
}
