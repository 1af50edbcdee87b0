/*
 * Story event that makes a character pick up or put down an object. On entry it finds the
 * character's carry sprite and Spine animator, records the carry state on the character,
 * subscribes to Spine animation events, and starts the animation at the end of the frame. The
 * sprite, interaction, sound and animation-parameter changes run once in DoSpritesAndInteractions.
 * That happens when the animation fires a "GrabItem" event or, failing that, when AnimDuration
 * seconds have passed in OnEventUpdate. The handler is then unsubscribed and the event ends;
 * fast-forward applies the changes at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Spine;

public class SetCarryStateStoryEvent : StoryEvent
{
    /// <summary>
    /// Chooses which Interaction call is used on both interaction lists: SetClickable, SetActive or
    /// SetCarry, each followed by CheckClickable.
    /// </summary>
    public enum HowToAffectInteractions {
        Clickable,
        Activated,
        Carry
    }
    
    public Character character;
    /// <summary>
    /// Filled only when character is set, so the description keeps the last name if character is
    /// later cleared.
    /// </summary>
    private string characterName;
	
    private SpriteRenderer carrySpriteRenderer;
    private SpriteStateHandler carrySpriteStateHandler;
    public Sprite objectSprite;
    
    public string Anim;
    /// <summary>
    /// Seconds OnEventUpdate waits before ending; also the deadline for the GrabItem event to
    /// arrive.
    /// </summary>
    public float AnimDuration;
    [HideInInspector]
    public float effectTime;
    
    public SpriteStateHandler[] enableSprites;
    public SpriteStateHandler[] disableSprites;
    
    public HowToAffectInteractions howToAffectInteractions;
    public Interaction[] EnableInteractions;
    public Interaction[] DisableInteractions;
    
    public SoundSource[] Sounds;
    
    /// <summary>
    /// True to pick up, false to put down. It is copied to character.isCarrying and to the carry
    /// sprite's state handler.
    /// </summary>
    public bool carrying = true;
    /// <summary>
    /// Applied to the carry sprite as equal x and y scale with z 1, and stored on the character as
    /// carrySpriteScale.
    /// </summary>
    public float spriteScale = 1;

    public InternalAnimParam[] AnimParameters;

    private float effectCount;
    private bool beginTimer;
    public override string description {
        get {
            if(character != null){
                characterName = character.name.ToString();
            }
            return characterName + " " + (carrying ? "carry" : "place") + " "+AnimDuration+"s, Spr " + enableSprites.Length + "/" + disableSprites.Length + " , Int " + EnableInteractions.Length + "/" + DisableInteractions.Length;
        }
    }
    private float count;    
    private SpineBodyAnimator spineBodyAnim;
    private MoveStateAnimator walkStateAnim;
    private Spine.Unity.SkeletonAnimation skelAnim;
    /// <summary>
    /// Set when GrabItem has already applied the changes, so the timer path and fast-forward don't
    /// apply them a second time.
    /// </summary>
    private bool activatedBySpine;
    /// <summary>
    /// Spine event callback. Only an event named "GrabItem" applies the changes, so an animation
    /// without one relies on the timer fallback.
    /// </summary>
    public void OnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e) {
            if(e.Data.name == "GrabItem"){
                DoSpritesAndInteractions();
                Debug.Log("grabbed item");
                activatedBySpine = true;
            }
            
    }
    public override void OnEventUpdate(){
        
        // The timer runs only after OnEventEnter sets beginTimer, and it stops adding once count
        // reaches AnimDuration.
        if(beginTimer && count<AnimDuration) {
            count += Time.deltaTime;
            effectCount += Time.deltaTime;
        }
        
        // With AnimDuration 0 this ends on the first update. With 1.5 it ends on the first frame
        // where the summed delta time reaches 1.5.
        if (count >= AnimDuration ){
            count = 0;
            if(activatedBySpine == false){
                Debug.Log("no trigger in anim. Doing extra bits anyway");
                DoSpritesAndInteractions();
            }
            // Unsubscribing stops a later GrabItem on this skeleton from firing the changes after
            // the event has ended.
            skelAnim.state.Event -= OnEvent;
            manager.EndCurrentEvent(this);
        }
    }
    
    /// <summary>
    /// Applies the carry change's effects in a fixed order: carry sprite and scale, interactions to
    /// enable, interactions to disable, sprites to enable, sprites to disable, sounds, then
    /// animation parameters. Null entries are logged and skipped, so the remaining entries still
    /// apply.
    /// </summary>
    private void DoSpritesAndInteractions(){
            
            if (carrySpriteRenderer != null)
            {
                // A null objectSprite keeps the sprite already shown but still applies the scale.
                if(objectSprite != null){
                    carrySpriteRenderer.sprite = objectSprite;
                }
                carrySpriteRenderer.transform.localScale = new Vector3(spriteScale,spriteScale, 1);
                
            }
            if (carrySpriteStateHandler != null)
            {
                carrySpriteStateHandler.SetState(carrying);
            } 
            for(int i=0; i<EnableInteractions.Length; i++){
                if(EnableInteractions[i] != null){
                    // Each interaction goes through all three mode checks, but only the one
                    // matching howToAffectInteractions runs.
                    if(howToAffectInteractions == HowToAffectInteractions.Clickable){
                          EnableInteractions[i].SetClickable(true);
                          EnableInteractions[i].CheckClickable();
                    }
                    if(howToAffectInteractions == HowToAffectInteractions.Activated){
                      EnableInteractions[i].SetActive(true);
                      EnableInteractions[i].CheckClickable();
                    }
                    if(howToAffectInteractions == HowToAffectInteractions.Carry){
                      EnableInteractions[i].SetCarry(true);
                      EnableInteractions[i].CheckClickable();
                    }
                } else {
                    Debug.Log("Missing enable interaction: "+ character.name +" CarryState "+manager.name);
                }
            }
            for(int i=0; i<DisableInteractions.Length; i++){
                if(DisableInteractions[i] != null){
                    if(howToAffectInteractions == HowToAffectInteractions.Clickable){
                          DisableInteractions[i].SetClickable(false);
                          DisableInteractions[i].CheckClickable();
                    }
                    if(howToAffectInteractions == HowToAffectInteractions.Activated){
                          DisableInteractions[i].SetActive(false);
                          DisableInteractions[i].CheckClickable();
                    }
                    if(howToAffectInteractions == HowToAffectInteractions.Carry){
                          DisableInteractions[i].SetCarry(false);
                          DisableInteractions[i].CheckClickable();
                    }
                } else {
                    Debug.Log("Missing disable interaction: "+ character.name +" CarryState "+manager.name);
                }
            }
            for(int i=0; i<enableSprites.Length; i++){
                if(enableSprites[i] != null){
                    enableSprites[i].SetState(true);
                } else {
                    Debug.Log("Missing enable sprite: "+ character.name +" CarryState "+manager.name);
                }
            }
            for(int i=0; i<disableSprites.Length; i++){
                if(disableSprites[i] != null){
                    disableSprites[i].SetState(false);
                } else {
                    Debug.Log("Missing disable sprite: "+ character.name +" CarryState "+manager.name);
                }
            }
                      
                
            for(int i=0; i<Sounds.Length; i++){ 
                if(Sounds[i] != null){
                    Sounds[i].PlaySound();
                } else {
                    Debug.Log("Missing sound: "+ character.name +" CarryState "+manager.name);
                }
            }
            for(int i=0; i<AnimParameters.Length; i++){
                if(AnimParameters[i] != null){
                    AnimParameters[i].DoAnimParams();
                } else {
                    Debug.Log("Missing anim param: "+ character.name +" CarryState "+manager.name);
                }
            }
    }
    /// <summary>
    /// Resets the per-run flags and timers, then looks up the carry sprite at the fixed child path
    /// "CarryObject/CarryObjectSprite". The character needs a SpriteRenderer there and a
    /// SpineBodyAnimator in its children.
    /// </summary>
    public override void OnEventEnter () {
        activatedBySpine = false;
        count = 0;
        effectCount = 0;
        carrySpriteRenderer = character.transform.FindChild("CarryObject/CarryObjectSprite").GetComponent<SpriteRenderer>();
        carrySpriteStateHandler = carrySpriteRenderer.GetComponent<SpriteStateHandler>();
        spineBodyAnim = character.GetComponentInChildren<SpineBodyAnimator>();
        walkStateAnim = character.GetComponent<MoveStateAnimator>();
        skelAnim = spineBodyAnim.skeletonAnim;
        // Removing before adding keeps the handler registered only once, even if the event is
        // entered again before it has ended.
        skelAnim.state.Event -= OnEvent;
        skelAnim.state.Event += OnEvent;

        character.isCarrying = carrying;
        if(carrying){
	        // Only picking up records the sprite on the character, as a key from
	        // SpriteReferenceList; putting down leaves the previous key in place.
	        character.carrySpriteKey = SpriteReferenceList.GetKeyFromReferenceList(carrySpriteRenderer.gameObject, objectSprite);
        }
        character.carrySpriteScale = spriteScale;
        // Both branches start the same coroutine and differ only in their log text; an empty Anim
        // string still starts it.
        if(carrying && Anim != null){
        	// The coroutine is started on the character, so the character's MonoBehaviour runs it.
        	character.StartCoroutine(PlayAnimation());
        	Debug.Log("picking up");
        }
        if(!carrying && Anim != null){
        	character.StartCoroutine(PlayAnimation());
        	Debug.Log("putting down");
        }
        beginTimer = true;
    }
    /// <summary>
    /// Waits for the end of the frame, clears all Spine tracks, then calls animateCharacter with
    /// index 0 and Anim.
    /// </summary>
    public IEnumerator PlayAnimation(){
    	yield return new WaitForEndOfFrame(); 
    	spineBodyAnim.skeletonAnim.state.ClearTracks();
    	spineBodyAnim.animateCharacter(0, Anim, false);
    }
    /// <summary>
    /// Fast-forward skips the animation and timer: it sets the carry flag, applies the changes
    /// unless GrabItem already did, and ends. skelAnim is set only in OnEventEnter, so this relies
    /// on the event having been entered first.
    /// </summary>
    public override void OnFastForward () {
      character.isCarrying = carrying;
      if(activatedBySpine == false){
          DoSpritesAndInteractions();
      }
      skelAnim.state.Event -= OnEvent;
      manager.EndCurrentEvent(this);
    }
}
