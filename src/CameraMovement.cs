/*
 * Follows a target at the offset captured in Start. Each LateUpdate eases the camera's position
 * and rotation toward that offset and toward facing the target.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
	#region Inspector Variables
	[Header("Attributes")]
	[Range(0f, 10f)]
	public float positionDamping;
	[Range(0f, 10f)]
	public float rotationDamping;

	[Header("References")]
	public GameObject target;
	#endregion

	#region Exclusive Variables
	private Vector3 offset;
	private Vector3 desiredPosition;
	private Quaternion desiredRotation;
	private Quaternion rotation;
	#endregion
	#region MonoBehaviour Methods
	private void Start()
	{
		offset = transform.position - target.transform.position;
	}

	private void LateUpdate()
	{
		desiredPosition = target.transform.position + offset;
		// The lerp factor is deltaTime times damping: at 60 fps with damping 6 the camera covers
		// 0.1 of the remaining gap per frame.
		transform.position = Vector3.Lerp(transform.position, desiredPosition, Time.deltaTime * positionDamping);
		// LookAt is used only to compute the facing rotation. The previous rotation is restored so
		// the lerp starts from where the camera was.
		rotation = transform.rotation;
		transform.LookAt(target.transform.position);
		desiredRotation = transform.rotation;
		transform.rotation = rotation;
		transform.rotation = Quaternion.Lerp(transform.rotation, desiredRotation, Time.deltaTime * rotationDamping);
	}
	#endregion
}
