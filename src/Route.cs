/*
 * Caches its children's world positions once in Awake, in child order, as waypoints; moving a
 * child later does not change them.
 */
using UnityEngine;


public class Route : MonoBehaviour
{
	Transform[] targets;
	Vector3[] positions;


	void Awake()
	{
		//Arrays
		targets = new Transform[transform.childCount];
		positions = new Vector3[targets.Length];
		for(int p = 0; p < positions.Length; p++)
		{
			//Positions
			targets[p] = transform.GetChild(p);
			positions[p] = targets[p].position;
		}
	}

    public Vector3 GetPosition(int index)
	{
		//Return Position
		return positions[index];
	}

	public int positionsLength
	{
		get {return positions.Length;}
	}
}
