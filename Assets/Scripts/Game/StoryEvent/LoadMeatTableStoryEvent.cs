/*
 * Starts loading the meat table scene on entry and ends the event when the loader reports
 * completion, or right away when fast-forwarded, unhooking the handler before ending.
 */
using UnityEngine;

public class LoadMeatTableStoryEvent : StoryEvent
{
	public MeatTableSceneLoader loader;

	//-------------------------------------------------------------
	public override void OnEventEnter()
	{
		loader.onSceneLoaded += OnSceneLoaded;
		loader.LoadScene ();
	}

	public override void OnFastForward ()
	{
		EndEvent ();
	}

	void OnSceneLoaded()
	{
		EndEvent ();
	}

	void EndEvent()
	{
		loader.onSceneLoaded -= OnSceneLoaded;
		// End the event on the story manager.
		this.manager.EndCurrentEvent(this);
	}
}
