/*
 * Moves a bonus around its route in increasing index order, wrapping to 0. It pulls the off-axis
 * coordinate onto the route line and sometimes hops to a neighbouring route at random when the
 * change timer allows and the side is clear.
 */
using UnityEngine;

public class BonusMovement : Movement
{
	#region Exclusive Variables
	private int randomValue;
	#endregion
	#region MonoBehaviour Methods
	protected override void Start()
	{
		base.Start();
	}

	protected override void Update()
	{
		base.Update();

		// Even indices pull x toward the target and odd indices pull z, the reverse of
		// EnemyMovement.
		switch (currentIndex)
		{
			case 0:
			case 2:
				currentPos = transform.position;
				currentPos.x = Mathf.Lerp(currentPos.x, routesManager.GetRoute(currentRoute).GetPosition(currentIndex).x, Time.deltaTime * translateSpeed);
				transform.position = currentPos;
				break;
			case 1:
			case 3:
				currentPos = transform.position;
				currentPos.z = Mathf.Lerp(currentPos.z, routesManager.GetRoute(currentRoute).GetPosition(currentIndex).z, Time.deltaTime * translateSpeed);
				transform.position = currentPos;
				break;
		}

		// Within 0.1 units the object snaps onto the point and targets the next one, wrapping past
		// the last index to 0.
		if (Mathf.Abs(distanceVector.magnitude) < 0.1f)
		{
			transform.position = routesManager.GetRoute(currentRoute).GetPosition(currentIndex);
			currentIndex++;
			if (currentIndex >= routesManager.GetRoute(currentRoute).positionsLength)
				currentIndex = 0;
		}

		if (canChange)
		{
			// The integer Random.Range excludes the maximum, so the value is 0, 1 or 2.
			randomValue = Random.Range(0, 3);
			// A roll of 1, or a side that is blocked, leaves canChange true, so another roll
			// happens next frame.
			if (randomValue != 1)
			{
				if (moveRight)
				{
					if (randomValue == 2)
					{
						currentRoute++;
						
						if (currentRoute >= routesManager.routesLength)
							currentRoute = 0;

						source.Play();

						canChange = false;
					}
				}

				if (moveLeft)
				{
					if (randomValue == 0)
					{
						currentRoute--;
						
						if (currentRoute < 0)
							currentRoute = routesManager.routesLength - 1;

						source.Play();

						canChange = false;
					}
				}
			}
		}
	}
	#endregion
}
