/*
 * Turns any trigger contact, with no tag check, into a side flag on a Movement. Enter and stay
 * report true, and exit reports false.
 */
using UnityEngine;

public class CharacterDetection : MonoBehaviour
{
	#region Enums
	public enum DetectionType { LEFT, RIGHT }
	#endregion

	#region Inspector Variables
	[Header("Attributes")]
	public DetectionType type;

	[Header("References")]
	public Movement movement;
	#endregion

	#region MonoBehaviour Methods
	private void OnTriggerEnter(Collider other)
	{
		// Movement stores the inverse, so reporting true here blocks moving to that side while
		// something overlaps the trigger.
		switch (type)
		{
			case DetectionType.LEFT:
				movement.SetMoveLeft(true);
				break;
			case DetectionType.RIGHT:
				movement.SetMoveRight(true);
				break;
		}
	}

	private void OnTriggerStay(Collider other)
	{
		switch (type)
		{
			case DetectionType.LEFT:
				movement.SetMoveLeft(true);
				break;
			case DetectionType.RIGHT:
				movement.SetMoveRight(true);
				break;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		switch (type)
		{
			case DetectionType.LEFT:
				movement.SetMoveLeft(false);
				break;
			case DetectionType.RIGHT:
				movement.SetMoveRight(false);
				break;
		}
	}
	#endregion
}
