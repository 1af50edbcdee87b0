/*
 * Computes a 2D placement and a scale for one of several animation setups. The placement starts at
 * positionTransform plus positionOffset, plus the chosen entry's offset, and a CharacterScaleZone
 * can optionally scale both offsets.
 */
using System;
using UnityEngine;

[Serializable]
public class InteractionAnimationPositioning
{
    public Vector2 offset;
    public float angle;
}

public class InteractionAnimationSetupAssistant : MonoBehaviour
{
    public InteractionAnimationPositioning[] positioningArray;
    public Transform positionTransform;
    public Vector2 positionOffset;
    public CharacterScaleZone scaleZone;
    public bool useScaleZone;

    public Vector2 GetPosition(int index)
    {
        Vector2 result = positionTransform.GetPosition2D() + positionOffset + positioningArray[index].offset;
        if (!useScaleZone || scaleZone == null)
        {
            return result;
        }
        // Scaled path: both offsets are multiplied by the zone's scale at the base point's y. With
        // a scale of 0.5, an entry offset of (10,0) contributes (5,0).
        float scale = GetScale();
        return positionTransform.GetPosition2D() + positionOffset * scale + positioningArray[index].offset * scale;
    }

    public float GetScale()
    {
        Vector2 position = positionTransform.GetPosition2D() + positionOffset;
        return scaleZone.GetScale(position.y);
    }

}
