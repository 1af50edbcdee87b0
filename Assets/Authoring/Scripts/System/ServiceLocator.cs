using UnityEngine;

/// <summary>
/// Service locator.
/// This class wont be used externally 
/// But will be somewhere to house the several services that we ultimately need to easily access.
/// As the game grows it gets more difficult to access the most useful classes,
/// So the Service locator will contain all the neccesary variables to easier access these biggestclasses
/// </summary>
public class ServiceLocator : MonoBehaviour {
	
}
