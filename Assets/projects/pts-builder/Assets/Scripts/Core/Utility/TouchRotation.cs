/*
 * Measures a two-finger twist: each call compares the angle of the line between two touches now
 * and one frame earlier, returning the current angle and the signed change.
 */
using UnityEngine;

public class TouchRotation
{
	public TouchRotation()
	{
	}

	public void GetRotation(ref float turnAngle, ref float delta)
	{
		turnAngle = 0;
		turnAngleDelta = 0;

		if (Input.touchCount == 2)
		{
			Touch touch1 = Input.touches[0];
			Touch touch2 = Input.touches[1];
			if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
			{
				float angle = Angle(touch1.position, touch2.position);
				float oldAngle = Angle(touch1.position - touch1.deltaPosition, touch2.position - touch2.deltaPosition);
				// Shortest signed difference; e.g. from 350 to 10 degrees gives 20.
				turnAngleDelta = Mathf.DeltaAngle(oldAngle, angle);

				if (Mathf.Abs(turnAngleDelta) > minTurnAngle)
				{
					turnAngle = angle;
				}
				else
				{
					turnAngleDelta = 0;
				}
			}
		}

		delta = turnAngleDelta;
	}

	private float Angle(Vector2 pos1, Vector2 pos2)
	{
		Vector2 from = pos2 - pos1;
		Vector2 to = new Vector2(1, 0);

		float result = Vector2.Angle(from, to);
		Vector3 cross = Vector3.Cross(from, to);

		// The cross product's z is -from.y, so lines pointing down map to 180 to 360, giving a
		// counter-clockwise angle from +x; e.g. straight down gives 270.
		if (cross.z > 0)
		{
			result = 360f - result;
		}

		return result;
	}

	private const float minTurnAngle = 0f;
	private float turnAngleDelta;
}
