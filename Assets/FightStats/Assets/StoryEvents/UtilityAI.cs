using UnityEngine;

/// <summary>
/// A character's decision-making, switched off by the story (DeactivateAIEvent).
/// </summary>
public class UtilityAI : MonoBehaviour
{
}
