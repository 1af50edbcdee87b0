using UnityEngine;

public class AnimTriggerSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// soundSource must name an active scene object that carries a SoundSource.
    /// </summary>
    public void triggerSound(string soundSource)
    {
        SoundSource ss = GameObject.Find(soundSource).GetComponent<SoundSource>();
        ss.PlaySound();
    }
}
