/*
 * Base mover for route-following objects. Each frame it steps toward the current route point at
 * speed, eases its rotation to face that point, and re-arms canChange once changeTimer seconds
 * have passed. Subclasses read distanceVector to detect arrival and advance currentIndex. They
 * also clear canChange after a lane change and consult moveLeft and moveRight, which
 * CharacterDetection sets.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
	#region Inspector Variables
	[Header("Attributes")]
	[Range(0f, 10f)]
	public float moveSpeed;
	[Range(0f, 10f)]
	public float rotationSpeed;
	[Range(0f, 15f)]
	public float translateSpeed;
	[Range(0f, 10f)]
	public float changeTimer;

	[Header("Routes Attributes")]
	public int currentRoute;
	public int currentIndex;

	[Header("References")]
	public RoutesManager routesManager;

	[Header("Audio References")]
	public AudioSource source;
	#endregion

	#region Extra Inspector Variables
	/// <summary>
	/// Actual step speed. It is copied from moveSpeed in Start, and subclasses may keep updating
	/// it.
	/// </summary>
	protected float speed;
	#endregion

	#region Exclusive Variables
	protected bool moveLeft;
	protected bool moveRight;
	protected bool canChange;
	private float changeCounter;
	private Vector3 directionPos;
	private Quaternion directionRot;
	private Quaternion prevRot;
	protected Vector3 distanceVector;
	protected Vector3 currentPos;
	#endregion
	#region MonoBehaviour Methods
	protected virtual void Start()
	{
		speed = moveSpeed;
	}

	protected virtual void Update()
	{
		directionPos = routesManager.GetRoute(currentRoute).GetPosition(currentIndex) - transform.position;
		// The unnormalized offset is kept so subclasses can use its length as the distance left to
		// the target.
		distanceVector = directionPos;
		directionPos.Normalize();
		transform.position += directionPos * speed * Time.deltaTime;

		// LookAt only yields the facing rotation. Restoring prevRot lets the lerp turn gradually
		// instead of snapping.
		prevRot = transform.rotation;
		transform.LookAt(routesManager.GetRoute(currentRoute).GetPosition(currentIndex));
		directionRot = transform.rotation;
		transform.rotation = prevRot;
		transform.rotation = Quaternion.Lerp(transform.rotation, directionRot, Time.deltaTime * rotationSpeed);

		// Once true, canChange stays set until a subclass clears it after changing route.
		if (!canChange)
		{
			changeCounter += Time.deltaTime;
			if (changeCounter >= changeTimer)
			{
				canChange = true;
				changeCounter = 0f;
			}
		}
	}
	#endregion

	#region Extra Methods
	public void SetMoveLeft(bool state)
	{
		// The stored flag is the inverse of the trigger state: a side counts as free only when
		// nothing overlaps it.
		moveLeft = !state;
	}

	public void SetMoveRight(bool state)
	{
		moveRight = !state;
	}
	#endregion
}
