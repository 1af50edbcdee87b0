/*
 * Makes a panel flicker forever: each cycle tweens its alpha to a random target and back, waits,
 * resets it, then pauses.
 */
using UnityEngine;
using System.Collections;

public class RandomGUIOpacity : MonoBehaviour 
{
    public UIPanel panel;

    public float minOpacity = 0.9f;
    public float maxOpacity = 1f;

    public float minTime = 0.1f;
    public float maxTime = 1f;

    public float minTimeNoChange = 1f;
    public float maxTimeNoChange = 1f;
    
    void Start()
    {
        StartCoroutine(RunEffect());
    }

    IEnumerator RunEffect()
    {
        // Read once, so every cycle returns to the alpha the panel had when the effect started.
        float standardAlpha = panel.alpha;
        float alpha;

        while(true)
        {
            alpha = Random.Range(minOpacity, maxOpacity);

            // Halved because the time is spent twice, out and back; a draw of 0.6 gives two 0.3
            // tweens.
            float time = Random.Range(minTime, maxTime) * 0.5f;

            yield return StartCoroutine(pTween.To(time, (t) =>
            {
                panel.alpha = Mathf.Lerp(standardAlpha, alpha, t);
            }));

            yield return StartCoroutine(pTween.To(time, (t) =>
            {
                panel.alpha = Mathf.Lerp(alpha, standardAlpha, t);
            }));

            yield return new WaitForSeconds(Random.Range(minTime, maxTime));

            panel.alpha = standardAlpha;

            yield return new WaitForSeconds(Random.Range(minTimeNoChange, maxTimeNoChange));
        }
    }
}
