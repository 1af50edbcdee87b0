/*
 * Writes a log line whenever the child Spine skeleton fires the event named in eventname.
 */
using UnityEngine;

public class SpineEventListener : MonoBehaviour 
{
	private Spine.Unity.SkeletonAnimation skelAnim;
	public string eventname;

	void Start () 
	{
		skelAnim = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
		// This needs the skeleton's state to exist at Start, and it does not subscribe again after
		// a rebuild.
		skelAnim.state.Event += OnEvent;
	}
	
	void Update () 
	{
		
	}
	
	public void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if(e.Data.name == eventname)
		{
			Debug.Log("Do EVENT");
		}
	}
}
