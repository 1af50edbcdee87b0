/*
 * Serializable definition of one item, identified by its localisation key, with its sprite, add
 * sound, use type and default use dialogues.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using JalviVo;

[Serializable]
public class InventoryItem {
	public enum TypeOfUse {Once, Multiple}

	public string nameLocalisationKey;
	public Sprite sprite;
    public AudioClip addClip;
    public float addClipVolume = 1;
	/// <summary>
	/// InventoryManager removes Once items after use or combining; Multiple items stay in the
	/// inventory.
	/// </summary>
	public TypeOfUse typeOfUse;
	public string inspectLocalisationKey;

	public Vector2 iOSNguiScalingNonsenseFactor = Vector2.one;

    public List<Dialogue> defaultUseDialogue = new List<Dialogue>();
    public List<Dialogue> defaultGavinUseDialogue = new List<Dialogue>();
}
