using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Moves a chase runner between lanes: one lane up (-1) or down (+1), never past the edges. A move is ignored while
/// the runner is still switching, unless it is forced. onChangedLane is raised on every real change.
/// </summary>
public class ChaseCharacterMover : MonoBehaviour
{
	public float[] lanes = { 1.5f, 0f, -1.5f };
	/// <summary>
	/// Index into lanes. The default of 1 starts the runner on the middle lane, at y 0.
	/// </summary>
	public int currentLane = 1;
	public float switchTime = 0.25f;

	public event Action onChangedLane;

	bool switching;

	void Start()
	{
		SetY(lanes[currentLane]);
	}

	public void Move(int direction, bool forced = false)
	{
		if (switching && !forced)
		{
			return;
		}

		// Clamped, so a move past the top or bottom lane leaves the lane unchanged and raises no
		// event.
		int lane = Mathf.Clamp(currentLane + direction, 0, lanes.Length - 1);
		if (lane == currentLane)
		{
			return;
		}

		currentLane = lane;
		// A forced move cuts off the running tween so two switches never drive y at once. The new
		// tween starts from the current y.
		StopAllCoroutines();
		StartCoroutine(Switch(transform.position.y, lanes[lane]));
		if (onChangedLane != null)
		{
			onChangedLane();
		}
	}

	IEnumerator Switch(float from, float to)
	{
		switching = true;
		yield return StartCoroutine(pTween.To(switchTime, from, to, SetY));
		switching = false;
	}

	void SetY(float y)
	{
		transform.position = new Vector3(transform.position.x, y, transform.position.z);
	}
}
