/*
 * Tints the sprite once at load with a random gradient colour.
 */
using UnityEngine;

public class SpriteColorRandomizer : MonoBehaviour 
{
    public Gradient gradient;

    void Awake()
    {
        GetComponent<SpriteRenderer>().color = gradient.Evaluate(Random.Range(0f, 1f));
    }
}
