/*
 * Loads another scene when the interaction completes. Before loading, it creates a message holding
 * the current character's name, the door choice and this object's name. A repeat tap on this
 * object within the double-tap window checks the conditions before the base handling runs. The
 * base OnTouchEnd also skips generic item use for this exact type. In the editor, red gizmos mark
 * the walk in this scene and green ones mark the arrival start point and walk target, all offset
 * from this transform.
 */
using UnityEngine;

public class EnterOtherSceneInteraction : Interaction
{
    /// <summary>
    /// Seconds between two taps on this object for the second to count as a repeat tap; the value
    /// matches the base class's private constant.
    /// </summary>
    const float doubleTapThreshold = 0.4f;
	public string otherSceneName;
	public bool useSpecificDoor = false;
	public string otherSceneDoor;
    public Vector2 OnEnterSceneWalkToOffset;
    public Vector2 OnEnterSceneGavinStartPoint;
    public Vector2 OnEnterSceneGavinWalkToOffset;
    
    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, so new instances
    /// default to walking before interacting.
    /// </summary>
    public void Reset()
    {
        walkToBeforeInteracting = true;
    }

	public override void OnTouchEnd(OnTapData data)
	{
        // Example: taps at 10.0 and 10.3 give 0.3 < 0.4, a repeat tap, so failing conditions
        // return before the base handler runs.
        if (TouchManager.instance.lastPickedObject == transform && Time.time - lastTimePicked < doubleTapThreshold)
        {
            foreach (InteractionCondition condition in conditions)
                if (!condition.OnCheckInteraction())
                    return;

            base.OnTouchEnd(data);
        }
        else
        {
            lastTimePicked = Time.time;
            base.OnTouchEnd(data);
        }
	}

	override protected void DoInteraction()
	{
        HighlightManager.instance.DisableAllHighlights();
		CameFromSceneMessage.CreateMessage (CharacterManager.instance.interactiveCharacterName, useSpecificDoor, otherSceneDoor, name);
        // The object's screen position is passed to LoadLevel, with depth dropped when it becomes
        // a Vector2.
        var screenPos = Camera.main.WorldToScreenPoint (transform.position);
        LevelLoadManager.LoadLevel(otherSceneName, new Vector2(screenPos.x, screenPos.y), false);
	}

    protected override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();

        // Red shows this scene: a sphere of radius walkToThresholdRadius (0.1) at
        // OnEnterSceneWalkToOffset and a 0.2 cube at the base walk-to point, joined by a line.
        Vector3 indicatorCubeSize = new Vector3(0.2f, 0.2f, 0.2f);
        Gizmos.color = Color.red;

        Vector2 startSceneDestinationPos = OnEnterSceneWalkToOffset + transform.GetPosition2D();
        Vector2 startScenePointToWalkToPos = pointToWalkToOffset + transform.GetPosition2D();

        Gizmos.DrawWireSphere(startSceneDestinationPos, walkToThresholdRadius);
        Gizmos.DrawWireCube(startScenePointToWalkToPos, indicatorCubeSize);
        Gizmos.DrawLine(startSceneDestinationPos, startScenePointToWalkToPos);

        // Green shows arrival: a cube at the start point and a sphere at the walk-towards point,
        // joined by a line.
        Gizmos.color = Color.green;

        Vector2 endSceneStartPos = OnEnterSceneGavinStartPoint + transform.GetPosition2D();
        Vector2 endSceneWalkTowardsPos = OnEnterSceneGavinWalkToOffset + transform.GetPosition2D();
        Gizmos.DrawWireCube(endSceneStartPos, indicatorCubeSize);
        Gizmos.DrawWireSphere(endSceneWalkTowardsPos, walkToThresholdRadius);
        Gizmos.DrawLine(endSceneStartPos, endSceneWalkTowardsPos);        
    }

    protected override string gizmoIconName
    {
        get
        {
            return "Icons/EnterOtherSceneInteractionIcon.png";
        }
    }
}
