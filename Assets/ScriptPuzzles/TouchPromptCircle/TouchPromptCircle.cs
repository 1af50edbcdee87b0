/*
 * Fades and scales a child sprite as a touch prompt at a world position. ShowPrompt plays a
 * highlight animation's scale and alpha curves, and OnHoverExitPrompt eases from the sprite's
 * current look back to the base scale and full transparency. Each call stops any running coroutine
 * first, so only one animation drives the sprite at a time.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Touch prompt circle.
/// Fade this sprite
/// </summary>

public class TouchPromptCircle : MonoBehaviour
{			
	public float onHoverExitFadeTime = 0.5f;

	private Vector3 startScale;
	private SpriteRenderer spriteRenderer;

	void Awake()
	{
		spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		spriteRenderer.enabled = false;
		// The base scale is the authored scale divided by 1.5; for example, an authored 3 gives 2,
		// which the scale curve then multiplies.
		startScale = spriteRenderer.transform.localScale/1.5f;
	}

	public void ShowPrompt(Vector2 worldPos, HighlightManager.HighlightAnimation highlightAnimation)

	{
		StopAllCoroutines();
		StartCoroutine(Animate(worldPos, highlightAnimation));
	}
	
	public void OnHoverExitPrompt(Vector2 worldPos)
	{
		StopAllCoroutines();
		StartCoroutine(AnimateOnHoverExit(worldPos));
	}

	public bool RectOverlapsSpriteRenderer(Rect otherRect)
	{
		Rect rect = new Rect(spriteRenderer.bounds.min, spriteRenderer.bounds.size);

		// Does the sprite renderer's rect overlap with the one passed in
		if (otherRect.Overlaps(rect)) return true;
		
		return false;
	}

	public void ChangeSprite(Sprite sprite)
	{
		spriteRenderer.sprite = sprite;
	}

	IEnumerator Animate(Vector2 worldpos, HighlightManager.HighlightAnimation highlightAnimation)
	{
		spriteRenderer.enabled = true;
		transform.SetPosition2D(worldpos);

		float t = 0f;
		// The loop runs until the alpha curve's last key time, and the scale curve is sampled on
		// that same clock.
		while (t < highlightAnimation.alphaCurve.lastTime())
		{
			t += Time.deltaTime;
			spriteRenderer.transform.localScale = startScale * highlightAnimation.scaleCurve.Evaluate
				(t);
			spriteRenderer.color = new Color(1,1,1,highlightAnimation.alphaCurve.Evaluate
				                                 (t));
			yield return 0;
		}
		// The renderer stays on only if the alpha curve ends above zero.
		if (highlightAnimation.alphaCurve.Evaluate(highlightAnimation.alphaCurve.lastTime()
			                                           ) <= 0)
			spriteRenderer.enabled = false;
	}
	
	IEnumerator AnimateOnHoverExit(Vector2 worldpos)
	{
		spriteRenderer.enabled = true;
		transform.SetPosition2D(worldpos);

		float t = 0f;
		
		// Setup start and end alpha and scale values
		Color startColour = spriteRenderer.color;
		Vector3 startScale = spriteRenderer.transform.localScale;
		Vector3 endScale = this.startScale;
		
		// The fade lasts about one second; t can pass 1 on the last frame, which Lerp clamps.
		while (t < 1)
		{
			t += Time.deltaTime;
			spriteRenderer.transform.localScale = Vector3.Lerp(startScale,endScale,t);
			spriteRenderer.color = Color.Lerp(startColour, new Color(1,1,1,0), t);
			yield return 0;
		}
		
		spriteRenderer.enabled = false;
	}
}
