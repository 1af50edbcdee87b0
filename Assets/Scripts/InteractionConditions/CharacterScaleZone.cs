using UnityEngine;

/// <summary>
/// The scene's perspective: characters are bottomScale at bottomY and topScale at topY, in between in proportion.
/// </summary>
public class CharacterScaleZone : MonoBehaviour
{
    public float bottomY = -5f;
    public float topY = 5f;
    public float bottomScale = 1f;
    public float topScale = 0.5f;

    public float GetScale(float worldY)
    {
        // InverseLerp clamps, so outside bottomY to topY the scale stays at the end value. With
        // the defaults, y 0 gives 0.75.
        return Mathf.Lerp(bottomScale, topScale, Mathf.InverseLerp(bottomY, topY, worldY));
    }
}
