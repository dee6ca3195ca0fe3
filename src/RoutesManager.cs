/*
 * Collects every child Route in Awake, reversed from hierarchy order so index 0 is the last one
 * found; GetRoute reads that array.
 */
using UnityEngine;


public class RoutesManager : MonoBehaviour
{
	Route[] routes;


	void Awake()
	{
		//Routes
		routes = GetComponentsInChildren<Route>();

		//Reverse Order of Routes
		Route[] reversedRoutes = GetComponentsInChildren<Route>();
		for(int r = 0; r < reversedRoutes.Length; r++)
		{
			reversedRoutes[r] = routes[routes.Length - (1 + r)];
		}
		routes = reversedRoutes;
	}

	public Route GetRoute(int index)
	{
		//Return Route
		return routes[index];
	}

	public int routesLength
	{
		get {return routes.Length;}
	}
}
