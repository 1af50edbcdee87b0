/*
 * Plays a dust particle system whenever the Spine animation found from the parent fires an event
 * named "footstep".
 */
using UnityEngine;
using Spine;
using Spine.Unity;



public class FootDust : MonoBehaviour
{
    public enum FloorTexture
        {
        Default,
        Stone,
        Wood,
        Carpet,
        Mud
        };

        public FloorTexture floorTexture;
    private SkeletonAnimation skelAnim;
    private ParticleSystem footParticles;
    // Use this for initialization
    void Start()
    {
        footParticles = transform.GetComponentInChildren<ParticleSystem>();
        // Searching from the parent means the SkeletonAnimation may be on a sibling object rather
        // than below this one.
        skelAnim = transform.parent.GetComponentInChildren<SkeletonAnimation>();
        skelAnim.state.Event += OnEvent;        
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.name == "footstep")
        {
            doFootParticles();
        }
    }

    public void doFootParticles()
    {
        Debug.Log("pre foot splat");
        footParticles.Play();
        Debug.Log("foot splat");
    }
    
}
