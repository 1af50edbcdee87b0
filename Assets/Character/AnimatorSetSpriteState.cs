using UnityEngine;

public class AnimatorSetSpriteState : MonoBehaviour{
    private string SpriteName;
    private SpriteStateHandler currentSprite;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Flips the handler's state, so two calls on the same object restore it.
    /// </summary>
    public void SwapSpriteState(string Sprite)
    {
        currentSprite = GameObject.Find(Sprite).GetComponent<SpriteStateHandler>();
        bool state = currentSprite.state;
        currentSprite.SetState(!state);
        currentSprite = null;
    }
}
