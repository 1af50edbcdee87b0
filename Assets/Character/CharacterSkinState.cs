/*
 * Saves and restores a Spine skin name for the SkeletonAnimation on the same object, storing it as
 * a single token and applying it in Start once the skeleton exists.
 */
using UnityEngine;
using Spine.Unity;

public class CharacterSkinState : SerialisationBehaviour
{
    private SkeletonAnimation skeletonAnim;

    public string currentSkin;

    private void Awake()
    {
        skeletonAnim = GetComponent<SkeletonAnimation>();
        if (skeletonAnim == null)
            Debug.LogError("CharacterSkinState used on GameObject without a SkeletonAnimation component");
    }

    public override void Start()
    {
        base.Start();

        // Skipped when the skeleton is not built yet, so a loaded currentSkin is kept but not
        // shown.
        if(skeletonAnim != null && skeletonAnim.skeleton != null)
        {
            UpdateSkin(currentSkin);
        }
    }

    public void UpdateSkin(string newSkin)
    {
        skeletonAnim.skeleton.SetSkin(newSkin);
        currentSkin = newSkin;
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        currentSkin = tokens[0];
    }

    public override string GetSerialisedString()
    {
        return currentSkin;
    }

    public override bool IsSingleInstance
    {
        get
        {
            return false;
        }
    }
}
