/*
 * Story event that finds the scene object named "Sky" and, when AffectColour is set, passes
 * newColour to its SkySettings.ChangeSky. It ends at once whether or not the sky is found.
 */
using UnityEngine;

public class SetSkyPropertiesStoryEvent : StoryEvent
{
	[HideInInspector]
	public SkySettings SkySettings;
	[Header("Clouds")]
	public bool AffectClouds;
	[Header("Colour")]
 	public bool AffectColour = true;
    public Color newColour = new Color(1f, 1f, 1f, 1f);
	
	public override string description
	{
        get
        {
			var colour = (AffectColour) ? "Colour " : string.Empty;
			var clouds = (AffectClouds) ? ",Clouds " : string.Empty;
            // With both flags off the description reads "Change " with nothing after it.
            return "Change "+colour + clouds;
        }
    }
	
	public override void OnEventEnter()
	{
		GameObject sky = GameObject.Find("Sky");
		// The settings are looked up again on each entry instead of being kept between runs.
		this.SkySettings = (sky != null) ? sky.GetComponent<SkySettings>() : null;
		
		if (this.SkySettings != null)
		{
			if (AffectColour) this.SkySettings.ChangeSky(this.newColour);
		}
		
		manager.EndCurrentEvent(this);
	}
	
	public override void OnFastForward () {
		OnEventEnter();
	}
}
