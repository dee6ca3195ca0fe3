/*
 * Handles a pickup that the player can collect and that, on touching a coin, brings that coin back
 * after a short delay. A player hit spawns a one-second particle effect, parks the object at the
 * origin, calls SetBonus and deactivates it. A "Score" hit stores the coin's Score and starts a
 * timer. Update later calls EnableCoin and removes one point if it returns true.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
	#region Inspector Variables
	[Header("Attributes")]
	[Range(0f, 0.5f)]
	public float doneTimer;

	[Header("References")]
	public GameplayManager gameplayManager;
	#endregion

	#region Exclusive Variables
	private Score hasToEnable;
	/// <summary>
	/// True means no coin is waiting to be re-enabled, so Update does nothing until a "Score"
	/// trigger clears it.
	/// </summary>
	private bool isDone = true;
	private float doneCounter;

	public GameObject particles;
	#endregion
	#region MonoBehaviour Methods
	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			GameObject particle = (GameObject)Instantiate(particles, transform.position + new Vector3(0f, 0.5f, 0f), Quaternion.identity);
			Destroy(particle, 1f);
			transform.position = Vector3.zero;
			gameplayManager.SetBonus();

			gameObject.SetActive(false);
		}
		else if (other.tag == "Score")
		{
			// The Score component sits on the trigger's parent, not on the trigger collider
			// itself.
			hasToEnable = other.transform.parent.GetComponent<Score>();
			isDone = false;
		}
	}

	private void Update()
	{
		if (!isDone)
		{
			doneCounter += Time.deltaTime;
			if (doneCounter >= doneTimer)
			{
				doneCounter = 0f;
				isDone = true;
				if (hasToEnable.EnableCoin())
					gameplayManager.RemoveScore(1);
			}
		}
	}
	#endregion
}
