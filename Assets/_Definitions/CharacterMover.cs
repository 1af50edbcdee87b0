using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks its character over the scene's walkable area (the GraphProvider): to the point, or the nearest point inside
/// the area, straight where the line stays inside, else along the pathfinder's path; the heading turns with each leg.
/// </summary>
public class CharacterMover : MonoBehaviour
{
	const float arrivedDistance = 0.1f;
	const float edgeOffset = 0.05f;

	/// <summary>
	/// Walking speed in units a second; running is runSpeedMultiplier times faster.
	/// </summary>
	public float speed = 3f;
	public float runSpeedMultiplier = 2f;

	List<Vector2> route = new List<Vector2>();
	Action onArrived;
	bool running;

	public bool isMoving { get; private set; }

	Graph Graph()
	{
		GraphProvider provider = FindObjectOfType<GraphProvider>();
		return provider != null ? provider.GetGraph() : null;
	}

	Vector2 InsideGraph(Vector2 point)
	{
		Graph graph = Graph();
		return graph != null ? graph.EnsurePointInsideGraph(point, edgeOffset) : point;
	}

	/// <summary>
	/// Whether the destination is far enough away to walk to.
	/// </summary>
	public bool WarrantsMove(Vector2 destination)
	{
		return Vector2.Distance(transform.GetPosition2D(), InsideGraph(destination)) > arrivedDistance;
	}

	public void MoveToPoint(Vector2 destination, Action onArrived, bool running)
	{
		Vector2 start = transform.GetPosition2D();
		Vector2 end = InsideGraph(destination);
		Graph graph = Graph();

		route.Clear();
		if (graph == null || graph.LineInsideGraph(start, end))
		{
			route.Add(end);
		}
		else
		{
			List<Vector2> waypoints = new GraphPathfinder(graph.nodes).GetPath(start, end);
			waypoints.Add(end);

			// head for the furthest waypoint in sight each time
			Vector2 from = start;
			for (int i = 0; i < waypoints.Count;)
			{
				int next = waypoints.Count - 1;
				while (next > i && !graph.LineInsideGraph(from, waypoints[next]))
				{
					next--;
				}
				route.Add(waypoints[next]);
				from = waypoints[next];
				i = next + 1;
			}
		}

		this.onArrived = onArrived;
		this.running = running;
		isMoving = true;
		FaceTowards(route[0]);
	}

	/// <summary>
	/// Walks the points in turn, off the walkable area's paths.
	/// </summary>
	public void FollowHardcodedPath(Vector2[] path, Action onArrived)
	{
		route = new List<Vector2>(path);
		this.onArrived = onArrived;
		running = false;
		isMoving = true;
		FaceTowards(route[0]);
	}

	/// <summary>
	/// Puts the character at the point at once (z stays); a hidden character reappears there.
	/// </summary>
	public void Teleport(Vector2 destination)
	{
		StopMovement();
		transform.SetPosition2D(destination);
		Character character = GetComponent<Character>();
		if (character != null && !character.visible)
		{
			character.lastActivePosition = new Vector3(destination.x, destination.y, character.lastActivePosition.z);
		}
	}

	/// <summary>
	/// Stops where the character is; the arrival callback is dropped.
	/// </summary>
	public void StopMovement()
	{
		isMoving = false;
		onArrived = null;
		route.Clear();
	}

	void Update()
	{
		if (!isMoving)
		{
			return;
		}

		float step = speed * (running ? runSpeedMultiplier : 1f) * Time.deltaTime;
		while (step > 0f && route.Count > 0)
		{
			Vector2 position = transform.GetPosition2D();
			float distance = Vector2.Distance(position, route[0]);
			if (distance > step)
			{
				transform.SetPosition2D(Vector2.MoveTowards(position, route[0], step));
				step = 0f;
			}
			else
			{
				transform.SetPosition2D(route[0]);
				step -= distance;
				route.RemoveAt(0);
				if (route.Count > 0)
				{
					FaceTowards(route[0]);
				}
			}
		}

		if (route.Count == 0)
		{
			isMoving = false;
			Action arrived = onArrived;
			onArrived = null;
			if (arrived != null)
			{
				arrived();
			}
		}
	}

	void FaceTowards(Vector2 point)
	{
		Vector2 direction = point - transform.GetPosition2D();
		CharacterHeading heading = GetComponent<CharacterHeading>();
		if (heading != null && direction.sqrMagnitude > 0f)
		{
			heading.SetHeading(direction.GetHeading());
		}
	}
}
