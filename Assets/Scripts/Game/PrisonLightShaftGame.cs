/*
 * Lets the player aim a mirror at the mouse. While time runs and no dialogue plays, the angle from
 * the mirror to the cursor sets the mirror's Z rotation, optionally eased. Holding within
 * targetAngleThreshold of a target's angle for selectionTimeout seconds selects that target. The
 * first selection ends firstStoryToStart's current event and later ones end
 * subsequentStoryToStart's; targets without a subsequent story stop being selectable after their
 * first selection. Activated target names are saved and restored, and CanSelect is rebuilt from
 * them on load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

[System.Serializable]
public class LightShaftTargetInfo
{
	/// <summary>
	/// Degrees, counterclockwise from world +X, compared with an aim angle in [0, 360) without
	/// wrapping; for an angle of 1 and a threshold of 2.5, only aims from 0 to 3.5 match.
	/// </summary>
	public float angle;
	/// <summary>
	/// Key stored in the activated list and the save string; targets sharing a name share
	/// activation.
	/// </summary>
	public string name = string.Empty;
	public StoryEventManager firstStoryToStart;
	public StoryEventManager subsequentStoryToStart;

	/// <summary>
	/// Runtime-only state, rebuilt from the activated names in DeserialiseTokens.
	/// </summary>
	public bool CanSelect
	{
		get;
		set;
	}

	public LightShaftTargetInfo()
	{
		CanSelect = true;
	}
}

public class PrisonLightShaftGame : SerialisationBehaviour
{
	public SpriteStateHandler dirtyMirrorSprite;
	public SpriteStateHandler lightShaftSprite;
	public bool lerpToPosition;
    public LightShaftTargetInfo[] infoArray;
    public UI2DSprite uiExitButtonSprite;

    /// <summary>
    /// Added to the aim angle when rotating the mirror sprite.
    /// </summary>
    public float spriteRotationOffset = 90f;
	public float targetAngleThreshold = 2.5f;
	public float selectionTimeout = 1f;
	public float lerpToPositionSpeed = 10f;

    float selectionTimer;
    LightShaftTargetInfo targetInfo;
    List<string> targetInfoAlreadyActivatedList = new List<string>();
    float currentAngleDegrees;
    float targetAngleDegrees;

    public override bool IsSingleInstance
    {
        get { return false; }
    }

    public override void Start()
	{
        base.Start();

        // The game stays disabled until StartAiming is called.
        StopAiming();
    }

    public void StartAiming()
    {
        this.enabled = true;
        dirtyMirrorSprite.SetState(true);
        lightShaftSprite.SetState(true);
    }

    public void StopAiming()
    {
        this.enabled = false;
        dirtyMirrorSprite.SetState(false);
        lightShaftSprite.SetState(false);

        SetExitGameButtonState(false);
    }

    void Update()
    {
        // At a time scale of zero, aiming is skipped and the exit button is hidden.
        if (Time.timeScale != 0)
        {
            if (!uiExitButtonSprite.enabled)
            {
                SetExitGameButtonState(true);
            }
            
            if (!DialogueManager.instance.IsRunningDialouge)
            {
                if (!dirtyMirrorSprite.state)
                {
                    dirtyMirrorSprite.SetState(true);
                    lightShaftSprite.SetState(true);
                }
                
                Vector3 mousePosition = -Vector3.one;

                mousePosition = Input.mousePosition;

                if (mousePosition != -Vector3.one)
                {
                    Vector3 worldpos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    worldpos.z = 0;

                    Vector3 mirrorPos = dirtyMirrorSprite.transform.position;
                    mirrorPos.z = 0;

                    // Atan2 of the offset gives radians in (-π, π]; with the cursor directly above
                    // the mirror this is π/2, or 90 degrees.
                    float angleBetween2PointsInRadInter = GetAngle(mirrorPos, worldpos);

                    targetAngleDegrees = angleBetween2PointsInRadInter * Mathf.Rad2Deg;
                }

                if (lerpToPosition)
                {
                    // LerpAngle takes the shorter way round, so easing from 350 to 10 passes
                    // through 0 rather than 180.
                    currentAngleDegrees = Mathf.LerpAngle(currentAngleDegrees, targetAngleDegrees, lerpToPositionSpeed * Time.deltaTime);
                }
                else
                {
                    currentAngleDegrees = targetAngleDegrees;
                }

                dirtyMirrorSprite.transform.localRotation = Quaternion.Euler(0, 0, currentAngleDegrees + spriteRotationOffset);

                // Maps the angle into [0, 360); for example, -90 becomes 270.
                float normalisedAngle = Mathf.Repeat(currentAngleDegrees, 360);

                bool hitPoint = false;

                for (int i = 0; i < infoArray.Length; i++)
                {
                    if (infoArray[i].CanSelect && normalisedAngle > infoArray[i].angle - targetAngleThreshold && normalisedAngle < infoArray[i].angle + targetAngleThreshold)
                    {
                        // Moving onto a different target restarts the hold; staying on the same
                        // one keeps accumulating.
                        if (infoArray[i] != targetInfo)
                        {
                            selectionTimer = 0;
                            targetInfo = infoArray[i];
                        }

                        selectionTimer += Time.deltaTime;

                        hitPoint = true;

                        if (selectionTimer >= selectionTimeout)
                        {
                            SelectInfo(targetInfo);
                            // Clearing hitPoint resets the timer and target below, so a target
                            // that is still selectable needs another full hold before it fires
                            // again.
                            hitPoint = false;
                        }

                        // When windows overlap, the first match in array order wins.
                        break;
                    }
                }

                if (!hitPoint)
                {
                    selectionTimer = 0;
                    targetInfo = null;
                }
            }
            else
            {
                if (dirtyMirrorSprite.state)
                {
                    dirtyMirrorSprite.SetState(false);
                    lightShaftSprite.SetState(false);
                }
            }
        }
        else if (uiExitButtonSprite.enabled)
        {
            SetExitGameButtonState(false);
        }
    }

    void SelectInfo(LightShaftTargetInfo info)
    {
        print("selecting " + info.name);

        // A name not yet in the list counts as a first selection; any later selection ends the
        // subsequent story's event.
        if (!targetInfoAlreadyActivatedList.Contains(info.name))
        {
            targetInfoAlreadyActivatedList.Add(info.name);

            //if the info has no subsequentStoryToStart set, get rid of the point by setting its CanSelect to false
            if (info.subsequentStoryToStart == null)
            {
                info.CanSelect = false;
            }

            info.firstStoryToStart.EndCurrentEvent(info.firstStoryToStart.currentEvent);
        }
        else
        {
            info.subsequentStoryToStart.EndCurrentEvent(info.subsequentStoryToStart.currentEvent);
        }
    }

    float GetAngle(Vector2 p1, Vector2 p2)
	{
		return Mathf.Atan2(p2.y - p1.y, p2.x - p1.x);
	}

    void SetExitGameButtonState(bool enabled)
    {
        uiExitButtonSprite.enabled = enabled;
        uiExitButtonSprite.GetComponent<BoxCollider>().enabled = enabled;
    }

    /// <summary>
    /// Draws a 100-unit green line from the mirror along each target angle in the scene view.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if (infoArray != null)
        {
            Vector3 startPos = dirtyMirrorSprite.transform.position;
            startPos.z = 0;

            foreach (LightShaftTargetInfo info in infoArray)
            {
                Vector3 end = Quaternion.Euler(0, 0, info.angle) * Vector3.right;
                end.Normalize();

                Debug.DrawLine(startPos, startPos + end * 100f, Color.green);
            }
        }
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        // Layout: a count, then that many names.
        int targetInfoAlreadyActivatedListLength = SerialisationUtility.DeserialiseInt(tokens[0]);

        for (int i = 0; i < targetInfoAlreadyActivatedListLength; i++)
        {
            targetInfoAlreadyActivatedList.Add(tokens[1 + i]);
        }

        //loop through to find if there are any options left
        for (int i = 0; i < infoArray.Length; i++)
        {
            if (targetInfoAlreadyActivatedList.Contains(infoArray[i].name) && infoArray[i].subsequentStoryToStart == null)
            {
                infoArray[i].CanSelect = false;
            }
        }
    }

    public override string GetSerialisedString()
    {
        StringBuilder serialisedString = new StringBuilder();

        // Written as the count followed by the names, all separator-joined; two names A and B give
        // "2", "A", "B".
        serialisedString.Append(targetInfoAlreadyActivatedList.Count);
        serialisedString.Append(serialisationSeparator);

        for (int i = 0; i < targetInfoAlreadyActivatedList.Count; i++)
        {
            serialisedString.Append(targetInfoAlreadyActivatedList[i]);

            if (i < targetInfoAlreadyActivatedList.Count - 1)
            {
                serialisedString.Append(serialisationSeparator);
            }
        }

        return serialisedString.ToString();

    }
}
