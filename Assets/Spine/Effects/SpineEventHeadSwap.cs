/*
 * Listens to the child Spine skeleton's events and toggles between the head drawn by the skeleton
 * and a separate head object. A SpineHead event calls showSpineHead and clears usingUnityHead. A
 * UnityHead event calls hideSpineHead and sets usingUnityHead.
 */
using UnityEngine;

public class SpineEventHeadSwap : MonoBehaviour
{
	private Spine.Unity.SkeletonAnimation skelAnim;

	[HideInInspector]
	public FrontBackHead frontBackHead;

	string SwapHead = "swaphead";
	public bool usingUnityHead = true;

	string UnityHead = "UnityHead";
	string SpineHead = "SpineHead";

    void Start()
    {
        // A FrontBackHead must be among the children, because OnEvent calls it without a check.
        frontBackHead = GetComponentInChildren<FrontBackHead>();

        skelAnim = GetComponentInChildren<Spine.Unity.SkeletonAnimation>();
        skelAnim.OnAnimationRebuild += OnSkelRebuild;

        if (skelAnim.state != null)
        {
            skelAnim.state.Event += OnEvent;
        }
    }

	public void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{

		if(e.Data.name == SpineHead)
		{
			// The argument is a text label made of the animation state's ToString and this
			// object's name.
			frontBackHead.showSpineHead(state.ToString() + " " + transform.name);
			usingUnityHead = false;
		}

		if (e.Data.name == UnityHead)
		{
			frontBackHead.hideSpineHead(state.ToString() + " " + transform.name);
			usingUnityHead = true;
		}
	}

    void OnSkelRebuild(Spine.Unity.SkeletonRenderer skeletonRenderer)
    {
        // Reattaches OnEvent to the state available after a rebuild, as Start does.
        skelAnim.state.Event += OnEvent;
    }
}
