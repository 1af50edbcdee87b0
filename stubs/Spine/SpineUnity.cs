// Stand-in for the Spine runtime for Unity (spine-unity, namespace Spine.Unity): a skeleton component made from
// its data asset, and the animated one whose AnimationState advances every frame while it is enabled.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public SkeletonData skeletonData;
        public SkeletonData GetSkeletonData(bool quiet) { return skeletonData; }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class SkeletonRenderer : MonoBehaviour
    {
        public delegate void SkeletonRendererDelegate(SkeletonRenderer skeletonRenderer);

        public SkeletonDataAsset skeletonDataAsset;
        public string initialSkinName;
        public bool initOnAwake = true;
        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public bool valid;

        public virtual void Awake()
        {
            if (initOnAwake) Initialize(false);
        }

        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            valid = false;
            if (skeletonDataAsset == null) return;
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            if (!string.IsNullOrEmpty(initialSkinName) && initialSkinName != "default") skeleton.SetSkin(initialSkinName);
            valid = true;
        }
    }

    public static class SkeletonExtensions
    {
        public static void SetColor(this Slot slot, Color color)
        {
            slot.r = color.r;
            slot.g = color.g;
            slot.b = color.b;
            slot.a = color.a;
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        [NonSerialized] public Spine.AnimationState state;

        /// <summary>Raised when Initialize makes a new state: subscribers hook its events again.</summary>
        public event SkeletonRendererDelegate OnAnimationRebuild;

        public override void Initialize(bool overwrite)
        {
            if (valid && !overwrite) return;
            base.Initialize(overwrite);
            if (!valid) return;
            state = new Spine.AnimationState(skeleton.data);
            if (OnAnimationRebuild != null) OnAnimationRebuild(this);
        }

        void Update()
        {
            // This only advances the state. Nothing is applied to the skeleton or drawn, unlike
            // spine-unity, which also applies the state to the skeleton every frame.
            if (state != null) state.Update(Time.deltaTime);
        }
    }
}
