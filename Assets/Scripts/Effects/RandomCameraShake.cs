/*
 * Runs forever from Start, alternating a shake of random strength for a random time with a
 * zero-strength Shake call held for a random pause.
 */
using UnityEngine;
using System.Collections;

public class RandomCameraShake : MonoBehaviour 
{
    public CameraShake shaker;

    public float minShake = 0.1f;
    public float maxShake = 0.2f;

    public float minTime = 0.1f;
    public float maxTime = 1f;

    public float minTimeNoShake = 1f;
    public float maxTimeNoShake = 1f;

	// Use this for initialization
	void Start () 
    {
        StartCoroutine(Shake());
	}

    IEnumerator Shake()
    {
        while(true)
        {
            shaker.Shake(Random.Range(minShake, maxShake));
            yield return new WaitForSeconds(Random.Range(minTime, maxTime));
            shaker.Shake(0);
            // The pause bounds are both 1 by default, so the gap stays fixed at one second.
            yield return new WaitForSeconds(Random.Range(minTimeNoShake, maxTimeNoShake));
        }
    }
}
