/*
 * Saves and restores which Spine skeleton and skin a character uses, as two tokens joined by
 * serialisationSeparator, and builds the SkeletonAnimation from them in Start. The skeleton data
 * is looked up by name through SkeletonManager. Initialize(true) then rebuilds the animation with
 * the chosen skin.
 */
using UnityEngine;
using Spine.Unity;

public class CharacterSkeletonState : SerialisationBehaviour
{
    public string skeletonName;
    public string skinName;

    private SkeletonAnimation skelAnim;

    public override bool IsSingleInstance
    {
        get
        {
            return false;
        }
    }

    public override string GetSerialisedString()
    {
        string result = skeletonName;
        result += serialisationSeparator;
        result += skinName;
        return result;
    }

    protected override void DeserialiseTokens(string[] tokens)
    {
        // Token order matches GetSerialisedString: index 0 is the skeleton name and index 1 is the
        // skin.
        skeletonName = tokens[0];
        skinName = tokens[1];
    }

    void Awake()
    {
        skelAnim = GetComponent<SkeletonAnimation>();
        if (skelAnim == null)
            Debug.LogError("CharacterSkeletonState used on GameObject without a SkeletonAnimation component");
        else if (skelAnim.initOnAwake)
            Debug.LogError("CharacterSkeletonState used on a SkeletonRenderer that is set to init on Awake. This will result in inefficient memory usage.");
    }

    public void UpdateSkin(string skin)
    {
        skinName = skin;
        skelAnim.skeleton.SetSkin(skinName);
    }

    public override void Start()
    {
        base.Start();
        
        // With no saved name or no SkeletonManager, the component's existing skeletonDataAsset is
        // kept.
        if (!string.IsNullOrEmpty(skeletonName) && SkeletonManager.instance != null)
        {
            SkeletonDataAsset foundSkeleton = SkeletonManager.instance.GetSkeletonData(skeletonName);

            if (foundSkeleton != null)
            {
                skelAnim.skeletonDataAsset = foundSkeleton;
                skelAnim.initialSkinName = skinName;
            }
            else
            {
                Debug.LogError("Failed to load skeleton named " + skeletonName + " in CharacterSkeletonState. Default skeleton for SkeletonAnimation will be used.");
            }
        }

        // Runs on every path, so the animation is built even when the lookup failed.
        skelAnim.Initialize(true);
    }
}
