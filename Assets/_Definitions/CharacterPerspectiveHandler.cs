using UnityEngine;

/// <summary>
/// Marks a character whose size follows the perspective of the scene.
/// </summary>
public class CharacterPerspectiveHandler : MonoBehaviour
{
}
