/*
 * Moves this object's local Y through a small state machine driven by clicks and Update. A first
 * click starts a partial flush toward partialFlushPosY. A second click during the partial move or
 * hold escalates to a full flush toward fullFlushPosY. Each flush eases to its target, holds for
 * half a second, then eases back to the Y recorded in Awake. Clicks act only while the parent
 * MeatTableScene's game is enabled, and each one calls into that game and plays the flush sound.
 */
using UnityEngine;

public class MeatTableFlush : MonoBehaviour 
{
	public float partialFlushPosY;
	public float fullFlushPosY;
	public AudioClip flushSFX;

	public enum FlushState
	{
		None,
		Partial,
		PartialHold,
		Full,
		FullHold,
		Returning,
	}
	float startingPosY;
	FlushState flushState;
	float targetPosY;
	float holdTimer;

	//---------------------------------------------------------------------------

	void Awake()
	{
		startingPosY = transform.localPosition.y;
	}

	//---------------------------------------------------------------------------

	void Update () 
	{
		if(flushState == FlushState.Partial || flushState == FlushState.Full)
		{
			// Lerping from the current Y by 10*deltaTime gives an eased approach that slows near
			// the target; at 60 fps the factor is about 0.17, so each frame closes roughly a sixth
			// of the remaining gap.
			float yPos = Mathf.Lerp(transform.localPosition.y,targetPosY,10*Time.deltaTime);

			transform.localPosition = new Vector3(transform.localPosition.x,yPos,transform.localPosition.z);

			if(UMathf.Approx(yPos,targetPosY))
			{
				if(flushState == FlushState.Partial)
					flushState = FlushState.PartialHold;
				else
					flushState = FlushState.FullHold;
				
				// The hold starts from zero on arrival, so the 0.5 second hold below is counted
				// from the moment the target is reached.
				holdTimer = 0;
			}
		}
		else if(flushState == FlushState.Returning)
		{
			// The return uses twice the outward rate, so the object comes back faster than it went
			// out.
			float yPos = Mathf.Lerp(transform.localPosition.y,targetPosY,20*Time.deltaTime);
			
			transform.localPosition = new Vector3(transform.localPosition.x,yPos,transform.localPosition.z);
			
			if(UMathf.Approx(yPos,targetPosY))
				flushState = FlushState.None;
		}
		else if(flushState == FlushState.PartialHold || flushState == FlushState.FullHold)
		{
			holdTimer += Time.deltaTime;

			if(holdTimer >= 0.5f)
			{
				targetPosY = startingPosY;
				flushState = FlushState.Returning;
			}
		}
	}

	//---------------------------------------------------------------------------

	void OnMouseDown()
	{
		MeatTableScene meatTableScene = GetComponentInParent<MeatTableScene>();

		if(meatTableScene.game.enabled)
		{
			if(flushState == FlushState.None)
			{
				flushState = FlushState.Partial;
				targetPosY = partialFlushPosY;

				meatTableScene.game.NewTable(true);

				NGUITools.PlaySound(flushSFX);
			}
			else if(flushState == FlushState.Partial || flushState == FlushState.PartialHold)
			{
				flushState = FlushState.Full;
				targetPosY = fullFlushPosY;
				meatTableScene.game.ClearTableAfterTrough();

				NGUITools.PlaySound(flushSFX,1,1.15f);
			}
		}
	}
}
