/*
 * Story event that switches listed particle system handlers on and off and ends immediately.
 * Fast-forward repeats it.
 */
using UnityEngine;

public class SetParticleStateStoryEvent : StoryEvent
{
	public ParticleStateHandler[] EnableParticleSystems;
    public ParticleStateHandler[] DisableParticleSystems;

	public override string description
	{
        get
        {
            return "enable " + EnableParticleSystems.Length + " & disable " + DisableParticleSystems.Length + " particles";
        }
    }

	public override void OnEventEnter()
	{
        // The length checks only skip empty lists; entries are not null-checked. Enabling runs
        // first, so a system in both lists finishes disabled.
        if(EnableParticleSystems.Length > 0){
            
            foreach (ParticleStateHandler system in EnableParticleSystems) {
                system.SetState(true);
            }
        }
        if(DisableParticleSystems.Length > 0){
            foreach (ParticleStateHandler system in DisableParticleSystems) {
                system.SetState(false);
            }
        }
        manager.EndCurrentEvent(this);
    }

    public override void OnFastForward () {
        OnEventEnter();
    }
}
