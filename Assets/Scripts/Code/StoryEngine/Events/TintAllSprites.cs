/*
 * Story event that tints every SpriteRenderer in the scene along a gradient over duration seconds,
 * then sets the gradient's end colour and ends. The renderer list is gathered on entry and
 * replaces the inspector array. Sprites under the Highlights or UI Root roots, on the
 * InspectedObjects sorting layer, or on the cannotTintAll layer are left alone.
 */
using UnityEngine;

public class TintAllSpritesStoryEvent : StoryEvent
{
    public SpriteRenderer[] spriteRenderers;
    public Gradient gradient;
    public float duration;
    private float progress;
    public override string description
    {
        get
        {
            return "duration " + duration.ToString() + " sec";
        }
    }

    public override void OnEventEnter()
    {
        // Renderers created after entry are not tinted, because the list is built only here.
        spriteRenderers = (SpriteRenderer[])GameObject.FindObjectsOfType(typeof(SpriteRenderer));
        progress = 0;
        
    }

    public override void OnEventUpdate()
    {
        progress += Time.deltaTime;
        if (progress > duration)
        {
            SetSpritesEndColorAndExit();
            return;
        }
        // progress / duration maps elapsed time onto the gradient: with duration 2, a frame at 0.5
        // seconds takes the colour at 0.25.
        SetColors(gradient.Evaluate(progress / duration));
    }
    
    public override void OnFastForward()
    {
        SetSpritesEndColorAndExit();
    }

    private void SetSpritesEndColorAndExit()
    {
        SetColors(gradient.Evaluate(1));
        manager.EndCurrentEvent(this);
        
        
    }

    private void SetColors(Color color) {
        foreach (SpriteRenderer sprite in spriteRenderers)
        {
            Transform root = sprite.transform.root;
            var layerName = sprite.GetComponent<Renderer>().sortingLayerName;
            Transform t = sprite.transform;
            if (root != null && (root.name == "Highlights" || root.name == "UI Root" || layerName == "InspectedObjects" || t.gameObject.layer == LayerMask.NameToLayer("cannotTintAll")))
            {
                continue;
            }
            sprite.color = color;
        }
    }
}
