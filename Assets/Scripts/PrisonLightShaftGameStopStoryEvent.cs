/*
 * Stops aiming in the light shaft game and ends the event immediately, whether entered normally or
 * fast-forwarded.
 */
using UnityEngine;

public class PrisonLightShaftGameStopStoryEvent : StoryEvent
{
	public PrisonLightShaftGame game;

	public override string description
	{
		get
		{
			return "stop game";
		}
	}

	public override void OnEventEnter()
	{
		OnFastForward();
	}

	public override void OnFastForward()
	{
		game.StopAiming();

		this.manager.EndCurrentEvent(this);
	}
}
