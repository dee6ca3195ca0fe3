/*
 * Moves the player around the current route and lets it jump to a neighbouring route from keys or
 * swipes. Update first reads touches, then eases the player along one axis toward the next
 * waypoint, advances the waypoint index, sets speed and applies a route change when the base flags
 * allow it. AndroidInput keeps the run and swipe flags that Update reads, and they stay set until
 * their touch ends.
 */
using UnityEngine;


public class PlayerMovement : Movement
{
	[Header("Attributes")]
	[Range(0, 2.5f)] public float sensitivity;


	bool runInput;
	bool canMoveLeft, canMoveRight;
	Vector2 delta;
	float deltaLenght;
	Vector2 lastPos;
	bool touchedMoveSide;
	int moveFinger, runFinger;
	GameManager gameManager;


	protected override void Start ()
	{
		//Base
		base.Start();

		//Start
		canChange = true;
		touchedMoveSide = false;
		gameManager = GameManager.Instance;
	}

	protected override void Update ()
	{
		//Base
		base.Update();

		//Input
		AndroidInput();

		//Movement
		switch(currentIndex)
		{
			// Legs 0 and 2 ease only x, and legs 1 and 3 ease only z. The lerp factor deltaTime *
			// translateSpeed, e.g. 0.0167 * 6 = 0.1, closes about a tenth of the gap per frame.
			case 0:
			case (2):
			currentPos = transform.position;
			currentPos.x = Mathf.Lerp(currentPos.x, routesManager.GetRoute(currentRoute).GetPosition(currentIndex).x, (Time.deltaTime) * translateSpeed);
			transform.position = currentPos;
			break;

			case (1):
			case (3):
			currentPos = transform.position;
			currentPos.z = Mathf.Lerp(currentPos.z, routesManager.GetRoute(currentRoute).GetPosition(currentIndex).z, (Time.deltaTime) * translateSpeed);
			transform.position = currentPos;
			break;
		}
		
		//Index
		if(Mathf.Abs(distanceVector.magnitude) < 0.1f)
		{
			//Position
			transform.position = routesManager.GetRoute(currentRoute).GetPosition(currentIndex);

			//Index
			currentIndex++;
			// On arrival within 0.1 the player snaps onto the waypoint so lerp gaps do not build
			// up, and the index wraps to 0 after the last waypoint.
			if(currentIndex >= routesManager.GetRoute(currentRoute).positionsLength)
			{
				currentIndex = 0;
			}
		}

		//Run
		if(runInput)
		{
			// Running doubles moveSpeed; the result is rewritten to speed every frame.
			speed = moveSpeed * 2;
		}
		else
		{
			speed = moveSpeed;
		}

		//Change Route
		if(canChange)
		{
			//Right
			if(moveRight)
			{
				// A held arrow key or a swipe flag both trigger. canChange is cleared, so only one
				// route step happens until it is set again; e.g. with routesLength 4, route 3
				// wraps to 0.
				if(Input.GetKey(KeyCode.RightArrow) || canMoveRight)
				{
					currentRoute++;
					if(currentRoute >= (routesManager.routesLength))
					{
						currentRoute = 0;
					}

					//Audio
					source.Play();

					//Movement
					canChange = false;
				}
			}

			//Left
			if(moveLeft)
			{
				if(Input.GetKey(KeyCode.LeftArrow) || canMoveLeft)
				{
					currentRoute--;
					if(currentRoute < 0)
					{
						// Going left from route 0 wraps to the last route.
						currentRoute = routesManager.routesLength - 1;
					}
					
					//Audio
					source.Play();

					//Movement
					canChange = false;
				}
			}
		}
	}

	void AndroidInput()
	{
		//Touches
		foreach (Touch touch in Input.touches)
		{
			//Changed
			if(touch.phase != TouchPhase.Ended)
			{
				//Detect Last Side
				if(touch.position.x > Screen.width / 2)
				{
					// With RightHanded true the right half of the screen steers and the left half
					// runs; false swaps them.
					touchedMoveSide = gameManager.RightHanded;
				}
				else
				{
					touchedMoveSide = !gameManager.RightHanded;
				}

				//Detect Move
				if(touchedMoveSide)
				{
					//Debug
					Debug.Log("Movement");
					moveFinger = touch.fingerId;

					//Depeding of Route Dir
					switch(currentIndex)
					{
						//X Up
						case 0:
						// deltaPosition is this frame's finger travel in pixels and must exceed
						// sensitivity; on legs 0 and 2 the same screen direction maps to opposite
						// turns.
						if(touch.deltaPosition.x < -sensitivity)
						{
							canMoveLeft = false;
							canMoveRight = true;
						}
						else if(touch.deltaPosition.x > sensitivity)
						{
							canMoveLeft = true;
							canMoveRight = false;
						}
						else
						{
							Debug.Log(touch.deltaPosition.x.ToString());
						}
						break;

						//Z Left
						case 1:
						if(touch.deltaPosition.y < -sensitivity)
						{
							canMoveLeft = false;
							canMoveRight = true;
						}
						else if(touch.deltaPosition.y > sensitivity)
						{
							canMoveLeft = true;
							canMoveRight = false;
						}
						else
						{
							Debug.Log(touch.deltaPosition.x.ToString());
						}
						break;

						//X Down
						case 2:
						if(touch.deltaPosition.x < -sensitivity)
						{
							canMoveLeft = true;
							canMoveRight = false;
						}
						else if(touch.deltaPosition.x > sensitivity)
						{
							canMoveLeft = false;
							canMoveRight = true;
						}
						else
						{
							Debug.Log(touch.deltaPosition.x.ToString());
						}
						break;

						// Z Right
						case 3:
						if(touch.deltaPosition.y < -sensitivity)
						{
							canMoveLeft = true;
							canMoveRight = false;
						}
						else if(touch.deltaPosition.y > sensitivity)
						{
							canMoveLeft = false;
							canMoveRight = true;
						}
						else
						{
							Debug.Log(touch.deltaPosition.x.ToString());
						}
						break;
					}
				}
				//Detect Run
				else
				{
					//Debug
					Debug.Log("Run");

					//Run
					runInput = true;
					// The stored finger ids let an ending touch clear its own flags even if it
					// ends on the other half.
					runFinger = touch.fingerId;
				}
			}
			//Ended
			else
			{
				//Detect Last Side
				if(touch.position.x > Screen.width / 2)
				{
					// The ending touch is sorted again by its final position; a finger that last
					// held the other half clears that half's flags too.
					touchedMoveSide = gameManager.RightHanded;
				}
				else
				{
					touchedMoveSide = !gameManager.RightHanded;
				}

				//Detect Move
				if(touchedMoveSide || touch.fingerId == moveFinger)
				{
					//Debug
					Debug.Log("End Movement");

					//Change
					canMoveLeft = false;
					canMoveRight = false;
				}
				//Detect Run
				if(!touchedMoveSide || touch.fingerId == runFinger)
				{
					//Debug
					Debug.Log("End Run");

					//Run
					runInput = false;
				}
			}
		}
	}

	void WindowsInput()
	{
		//Check Run
		if(!runInput)
		{
			//Run
			if(Input.GetKey(KeyCode.Space))
			{
				runInput = true;
			}
			else
			{
				runInput = false;
			}
		}
	}
}
