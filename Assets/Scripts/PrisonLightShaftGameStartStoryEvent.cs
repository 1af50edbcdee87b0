/*
 * Turns on aiming in the light shaft game on entry and ends once the game component is disabled,
 * for example by StopAiming. Fast-forwarding stops aiming and ends the event at once.
 */
using UnityEngine;

public class PrisonLightShaftGameStartStoryEvent : StoryEvent
{
    public PrisonLightShaftGame game;

    public override string description
    {
        get
        {
            return "start game";
        }
    }

    public override void OnEventEnter()
    {
        //turn on game interactivity

        game.StartAiming();
    }

    public override void OnFastForward()
    {
        game.StopAiming();

        this.manager.EndCurrentEvent(this);
    }

    public override void OnEventUpdate()
    {
        if (!game.enabled)
        {
            manager.EndCurrentEvent(this);
        }
    }

}
