/*
 * Moves an enemy around its route in decreasing index order, speeding up and shortening its
 * lane-change delay over time. It hops one route toward the player's route number when the change
 * timer allows and that side is clear. Every hop redraws the EnemyLine for the new route.
 */
using UnityEngine;

public class EnemyMovement : Movement
{
	#region Inspector Variables
	[Header("Attributes")]
	[Range(0f, 0.25f)]
	public float speedAdditive;

	[Header("References")]
	public EnemyLine enemyLine;
	public PlayerMovement playerMovement;
	#endregion

	#region MonoBehaviour Methods
	protected override void Start()
	{
		base.Start();

		// Only positions 0–3 are drawn, so each route needs at least four points.
		enemyLine.UpdateEnemyLine(routesManager.GetRoute(currentRoute).GetPosition(0), routesManager.GetRoute(currentRoute).GetPosition(1), routesManager.GetRoute(currentRoute).GetPosition(2), routesManager.GetRoute(currentRoute).GetPosition(3));
	}

	protected override void Update()
	{
		// moveSpeed grows by speedAdditive per second. With 0.1, it is 6 units faster after 60
		// seconds.
		moveSpeed += speedAdditive * Time.deltaTime;
		// changeTimer shrinks at a quarter of that rate, for example 0.025 per second for 0.1, so
		// lane changes come more often.
		changeTimer -= (speedAdditive/4) * Time.deltaTime;
		// speed must be refreshed before base.Update, which moves the object by it.
		speed = moveSpeed;

		base.Update();

		// Odd indices pull x and even indices pull z, the opposite of BonusMovement.
		switch (currentIndex)
		{
			case 1:
			case 3:
				currentPos = transform.position;
				currentPos.x = Mathf.Lerp(currentPos.x, routesManager.GetRoute(currentRoute).GetPosition(currentIndex).x, Time.deltaTime * translateSpeed);
				transform.position = currentPos;
				break;
			case 0:
			case 2:
				currentPos = transform.position;
				currentPos.z = Mathf.Lerp(currentPos.z, routesManager.GetRoute(currentRoute).GetPosition(currentIndex).z, Time.deltaTime * translateSpeed);
				transform.position = currentPos;
				break;
		}

		if (Mathf.Abs(distanceVector.magnitude) < 0.1f)
		{
			transform.position = routesManager.GetRoute(currentRoute).GetPosition(currentIndex);
			// The enemy walks indices backward, wrapping from -1 to the last index.
			currentIndex--;
			if (currentIndex < 0)
				currentIndex = routesManager.GetRoute(currentRoute).positionsLength - 1;
		}

		// Routes are compared as plain numbers, so wrap-around is not treated as a shortcut. Here
		// a clear right side lowers the route number and a clear left side raises it.
		if (playerMovement.currentRoute < currentRoute)
		{
			if (moveRight)
			{
				if (canChange)
				{
					currentRoute--;
					
					if (currentRoute < 0)
						currentRoute = routesManager.routesLength - 1;

					source.Play();

					canChange = false;

					enemyLine.UpdateEnemyLine(routesManager.GetRoute(currentRoute).GetPosition(0), routesManager.GetRoute(currentRoute).GetPosition(1), routesManager.GetRoute(currentRoute).GetPosition(2), routesManager.GetRoute(currentRoute).GetPosition(3));
				}
			}
		}
		else if (playerMovement.currentRoute > currentRoute)
		{
			if (moveLeft)
			{
				if (canChange)
				{
					currentRoute++;
					
					if (currentRoute >= routesManager.routesLength)
						currentRoute = 0;

					source.Play();

					canChange = false;

					enemyLine.UpdateEnemyLine(routesManager.GetRoute(currentRoute).GetPosition(0), routesManager.GetRoute(currentRoute).GetPosition(1), routesManager.GetRoute(currentRoute).GetPosition(2), routesManager.GetRoute(currentRoute).GetPosition(3));
				}
			}
		}
	}
	#endregion
}
