/*
 * Jitters the camera by random x and y offsets. The instance Shake makes a single offset from the
 * position saved in Awake, scaled by the orthographic size. The static overloads go through the
 * most recently awakened instance and run a coroutine that drives offsets through
 * pTween.RealtimeTo. When it finishes, the camera goes back to where it was when that shake began.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Must be attached to the camera.
/// </summary>
public class CameraShake : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the static Shake calls need a camera whose CameraShake component has
	/// already run Awake.
	/// </summary>
	private static CameraShake instance;

    private Vector3 startPos;
    public float shakeStayTime = 0.1f;

    public void Awake()
    {
		instance = this;
        startPos = transform.position;
    }
    
    public void Shake(float magnitude)
    {
        magnitude *= GetComponent<Camera>().orthographicSize;

        Vector3 delta = new Vector3(
            Random.Range(-magnitude, magnitude),
            Random.Range(-magnitude, magnitude),
            0);

        transform.position = startPos + delta;
    }

    public static void Shake(AnimationCurve curve)
    {
		instance.StartCoroutine(instance._Shake(curve));
    }

	public static void Shake(float duration, float magnitude) 
	{
		instance.StartCoroutine(instance._Shake(duration, magnitude));
	}

	private IEnumerator _Shake(AnimationCurve curve)
	{
		Vector3 startPos = transform.position;
		
		float duration = curve.lastTime();

		yield return StartCoroutine(pTween.RealtimeTo(duration, 0, duration, delegate(float t)
		{
			// Curve values are divided by 360 and scaled by the main camera's size: a value of 36
			// at size 3.6 gives offsets of up to 0.36 units.
			float magnitude = curve.Evaluate(t) / 360.0f * Camera.main.orthographicSize;
			
			Vector3 delta = new Vector3(
				Random.Range(-magnitude, magnitude),
				Random.Range(-magnitude, magnitude),
				0);
			
			transform.position = startPos + delta;
			t += shakeStayTime / Time.timeScale;
		}));
		
		// Restores the position captured when this shake started, not the one saved in Awake.
		transform.position = startPos;
	}

	private IEnumerator _Shake(float duration, float magnitude) 
	{
		Vector3 startPos = transform.position;
		
		yield return StartCoroutine(pTween.RealtimeTo(duration, 0, duration, delegate(float t)
		{
			Vector3 delta = new Vector3(
				Random.Range(-magnitude, magnitude),
				Random.Range(-magnitude, magnitude),
				0);
			
			transform.position = startPos + delta;
			t += shakeStayTime / Time.timeScale;
		}));
		
		transform.position = startPos;
	}
}
