/*
 * Builds a level from a map texture, one grid cell per pixel, and can build Route objects from the
 * same pixels. CreateLevel instantiates the prefab whose color matches each pixel, counts score
 * pickups into GameplayManager.totalScores and, when createRoutes is set, groups pure-blue pixels
 * into four-corner routes under routesManager. DeleteLevel destroys both sets of children and
 * resets the state. It must run before CreateLevel is used again, since the score count is reset
 * only there.
 */
using UnityEngine;


public class LevelGenerator : MonoBehaviour
{
	[Header("Attributes")]
	public bool createRoutes;

	[Header("References")]
	public GameplayManager gameplayManager;
	public Transform routesManager;
	/// <summary>
	/// elements[0] is treated as the score pickup, so the order of this array matters.
	/// </summary>
	public LevelElement[] elements;

	[Header("External References")]
	public Texture2D mapTexture;


	Vector2 mapPos;
	Vector2 mapSize;
	Color[] mapData;
	int scores;


	public void CreateLevel()
	{
		//Reference Size
		mapSize.x = mapTexture.width;
		mapSize.y = mapTexture.height;

		//Extraction Map Data
		mapData = mapTexture.GetPixels();

		//Elements
		float offset = 0f;
		// GetPixels returns rows from the bottom, left to right, so pixel m lands at world (m %
		// width, 0, m / width); e.g. width 20 and m 45 give (5, 0, 2).
		for(int m = 0; m < mapData.Length; m++)
		{	
			// Colors must match exactly, and the first matching element wins.
			for(int e = 0; e < elements.Length; e++)
			{
				//Compare Color
				if(mapData[m] == elements[e].color)
				{
					//Create Level Element
					GameObject newElement = Instantiate(elements[e].prefab, new Vector3(mapPos.x, 0, mapPos.y), Quaternion.identity) as GameObject;
					newElement.transform.SetParent(transform);

					//Check Offset
					switch(e)
					{
						//Score
						case (0):
						newElement.transform.GetComponent<Score>().offset = offset;
						// Each pickup's animation offset grows by 0.01, so neighbouring pickups
						// bob slightly out of phase.
						scores++; offset += 0.01f;
						break;
					}

					//Stop
					break;
				}
			}

			//Update Position
			mapPos.x += 1;
			if(mapPos.x == mapSize.x)
			{
				mapPos.y += 1;
				mapPos.x = 0;
			}
		}

		//Set Scores
		gameplayManager.totalScores = scores;

		//Restart Position
		mapPos = Vector2.zero;

		//Routes
		if(createRoutes)
		{
			//Init Variables
			int rNumber = 0, pNumber = 0;
			// Each blue value from 1 to 255 is one route key: pixels with red and green zero and
			// that blue are taken in scan order as corners. The corner count carries over between
			// blue values, so a key with fewer than four pixels takes corners from the next key.
			GameObject route = null;
			GameObject checkPoint = null;
			Color32 routeColor;

			//Blue Values
			for(int c = 1; c < 256; c++)
			{
				//Routes Data
				for(int m = 0; m < mapData.Length; m++)
				{
					//Get Color
					routeColor = mapData[m];

					//Comparate
					if(routeColor.r == 0 && routeColor.g == 0 && routeColor.b == c)
					{
						//Positions
						switch(pNumber)
						{
							//Up
							case (0):
							route = new GameObject("Route" + rNumber);
							route.transform.SetParent(routesManager);
							route.transform.position = Vector3.zero;
							route.AddComponent<Route>();
							
							checkPoint = new GameObject("Route" + rNumber + "_0" + pNumber);
							checkPoint.transform.SetParent(route.transform);
							checkPoint.transform.position = new Vector3(mapPos.x, 0, mapPos.y);

							pNumber++;
							break;

							//Right
							case (1):
							checkPoint = new GameObject("Route" + rNumber + "_0" + pNumber);
							checkPoint.transform.SetParent(route.transform);
							checkPoint.transform.position = new Vector3(mapPos.x, 0, mapPos.y);

							pNumber++;
							break;

							//Bottom
							case (2):
							checkPoint = new GameObject("Route" + rNumber + "_0" + pNumber);
							checkPoint.transform.SetParent(route.transform);
							checkPoint.transform.position = new Vector3(mapPos.x, 0, mapPos.y);

							pNumber++;
							break;

							//Left
							case (3):
							checkPoint = new GameObject("Route" + rNumber + "_0" + pNumber);
							checkPoint.transform.SetParent(route.transform);
							checkPoint.transform.position = new Vector3(mapPos.x, 0, mapPos.y);

							//Swap Bottom & Left
							Vector3 posA = route.transform.GetChild(2).position;
							// Scan order finds a rectangle's corners as bottom-left, bottom-right,
							// top-left, top-right; swapping the last two gives a loop around the
							// rectangle.
							Vector3 posB = route.transform.GetChild(3).position;
							route.transform.GetChild(2).position = posB;
							route.transform.GetChild(3).position = posA;

							//Increase
							rNumber++;
							pNumber = 0;
							break;
						}
					}

					//Update Position
					mapPos.x += 1;
					if(mapPos.x >= mapSize.x)
					{
						mapPos.x = 0;
						mapPos.y += 1;
					}
				}

				//Restart
				mapPos = Vector2.zero;
			}
		}
	}

	public void DeleteLevel()
	{
		//Destroy Map
		GameObject[] elements = new GameObject[transform.childCount];
		for (int e = 0; e < elements.Length; e++)
		{
			elements[e] = transform.GetChild(e).gameObject;
		}
		// Children are collected first because DestroyImmediate removes them at once and would
		// shift the indices GetChild reads.
		for (int e = 0; e < elements.Length; e++)
		{
			DestroyImmediate(elements[e]);
		}

		//Destroy Routes
		elements = new GameObject[routesManager.childCount];
		for (int e = 0; e < elements.Length; e++)
		{
			elements[e] = routesManager.GetChild(e).gameObject;
		}
		for (int e = 0; e < elements.Length; e++)
		{
			DestroyImmediate(elements[e]);
		}

		//Reference Size
		mapPos = Vector2.zero;
		mapSize = Vector2.zero;
		mapData = new Color[0];

		//Vars
		scores = 0;
	}
}


//Classes ----------

[System.Serializable]
public class LevelElement
{
	public GameObject prefab;
	public Color color;
}
