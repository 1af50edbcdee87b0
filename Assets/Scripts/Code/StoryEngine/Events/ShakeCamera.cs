/*
 * Story event that starts a camera shake driven by shakeCurve. It ends on its first update when
 * endImmediadly is set, otherwise once elapsed time passes shakeCurve.lastTime(). Fast-forward
 * starts the shake and ends at once.
 */
using UnityEngine;

public class ShakeCameraStoryEvent : StoryEvent
{
    public AnimationCurve shakeCurve;
    private float timeLeft;
    public bool endImmediadly = true;

	public override string description
	{
        get
        {
            return shakeCurve.lastTime() + " seconds";
        }
    }

	public override void OnEventEnter()
	{
		timeLeft = 0;
		CameraShake.Shake(shakeCurve);
	}

	public override void OnEventUpdate(){
        if(endImmediadly){
            manager.EndCurrentEvent(this);
        }
        timeLeft+=Time.deltaTime;
        // If lastTime() returns 0.5, the event ends on the first frame where the summed delta time
        // exceeds 0.5 seconds.
        if(timeLeft > shakeCurve.lastTime()) {
            manager.EndCurrentEvent(this);
        }
	}
	
	public override void OnFastForward () {
        CameraShake.Shake(shakeCurve);
		manager.EndCurrentEvent(this);
	}
}
