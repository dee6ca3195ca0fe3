/*
 * Animates a pickup's visual child along one axis and switches its detection object on or off.
 */
using UnityEngine;


public class Score : MonoBehaviour
{
	public enum AnimationAxis
	{
		X, Y, Z
	}

	[Header("Attributes")]
	public AnimationAxis axis;
	public AnimationCurve curve;
	[Range(0, 1.5f)] public float multiplier;
	public float offset;

	[Header("References")]
	public GameObject detectionObject;
	public Transform visualTransform;


	bool disabled;


	void Update()
	{
		//Axis
		switch(axis)
		{
			//X
			case (AnimationAxis.X):
			// The curve is read at Time.time plus offset, so pickups with different offsets sit at
			// different points of the same curve; multiplier scales the distance.
			visualTransform.localPosition = Vector3.right * curve.Evaluate(Time.time + offset) * (multiplier);
			break;

			//Y
			case (AnimationAxis.Y):
			visualTransform.localPosition = Vector3.up * curve.Evaluate(Time.time + offset) * (multiplier);
			break;

			//Z
			case (AnimationAxis.Z):
			visualTransform.localPosition = Vector3.forward * curve.Evaluate(Time.time + offset) * (multiplier);
			break;
		}
	}

	/// <summary>
	/// Returns true only when the state actually changes; a repeated call returns false and does
	/// nothing.
	/// </summary>
	public bool EnableCoin()
	{
		//Check
		if(disabled)
		{
			//State
			disabled = false;

			//Trigger
			detectionObject.SetActive(true);

			//Return
			return true;
		}
		else
		{
			//Return
			return false;
		}
	}

	public bool DisableCoin()
	{
		//Check
		if(!disabled)
		{
			//State
			disabled = true;
			
			//Trigger
			detectionObject.SetActive(false);
			
			//Return
			return true;
		}
		else
		{
			//Return
			return false;
		}
	}
}
