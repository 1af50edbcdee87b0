using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

[System.Serializable]
/// <summary>
/// Info about the map keys and dialogue which should play for what map key.
/// </summary>
public class KeyDialogueMapping
{
    public string key;
    public Dialogue dialogue;
    public bool triggersStoryChain;
}
/// <summary>
/// Manages the dialogue system. Run only one dialogue at a time.
/// </summary>
public class DialogueManager : MonoBehaviour 
{
    public event System.Action onRunDialogueStarted;
    /// <summary>
    /// Also raised when ShowDialogue replaces a running dialogue, before the new dialogue raises
    /// onRunDialogueStarted.
    /// </summary>
    public event System.Action onRunDialogueEnded;

    /// <summary>
    /// The UI label object which is displayed during dialogue.
    /// </summary>
    private UILabel label;
    /// <summary>
    /// The localise component which localises the system before displaying a dialogue sentence.
    /// </summary>
    private UILocalize localise;
    /// <summary>
    /// A list of mappings for audio according to a sentences key.
    /// </summary>
    public List<DialogueAudioMappingContainer> audioContainers;
    public List<Tortatro.LipsyncSequenceDatabase> lipsyncDatabases;
    private AudioPlayer audioPlayer;

    /// <summary>
    /// Callbacks of every ShowDialogue call not yet run. A replaced dialogue's callback stays here
    /// and runs when the replacing dialogue ends.
    /// </summary>
    private List<System.Action> callbackList = new List<System.Action>();
    private List<System.Action> endOfDialogueCallbackList = new List<System.Action>();
    /// <summary>
    /// Marks that the system is currently running a dialogue.
    /// </summary>
    public bool IsRunningDialouge { get; private set; }
    /// <summary>
    /// Read by ShowDialogue and by listeners of onRunDialogueStarted, and reset to false when a
    /// dialogue ends, so set it before each ShowDialogue call.
    /// </summary>
    public bool DialogueNotPausingGame { get; set; }
    public static DialogueManager instance { get; private set; }
    public bool SubtitlesEnabled { get; set; }

    /// <summary>
    /// Marks that the current dialogue piece should be overriden by the following piece.
    /// </summary>
    private bool skipCurrentDialoguePiece = false;

    private Dialogue runningDialogue;
    private Dialogue.Sentence runningSentence;

    private TokenCounter.Token disableHighlightsToken;
    private TokenCounter.Token musicDuckToken;
    private Character lastCharacter;
    private DialogueMood lastMood;

    void Awake()
    {
        instance = this;

        // Needs one object tagged "Dialogue" carrying both a UILabel and a UILocalize.
        label = GameObject.FindGameObjectWithTag("Dialogue").GetComponent<UILabel>();
        localise = GameObject.FindGameObjectWithTag("Dialogue").GetComponent<UILocalize>();

        IsRunningDialouge = false;
    }

    void Update()
    {
        // Read every frame. The default of 1 turns subtitles on when the setting was never saved.
        SubtitlesEnabled = PlayerPrefs.GetInt("SubtitlesEnabled", 1) == 1? true : false;
        label.enabled = SubtitlesEnabled;
    }

	// Use this for initialization
	void Start ()
	{
	    label.text = string.Empty;

        AudioPool.GetAudioPlayer(out audioPlayer, "Default");
	}

    /// <summary>
    /// Skips the current dialogue piece.
    /// </summary>
    public void Interrupt()
    {
        skipCurrentDialoguePiece = true;
    }

    public bool OnLastSentence()
    {
        // False between dialogues, because the coroutine clears runningDialogue at its end.
        if(runningDialogue == null)
        {
            return false;
        }

        // Compares references with the dialogue's last sentence.
        if(runningSentence == runningDialogue.sentences.GetLast())
        {
            return true;
        }

        else
        {
            return false;
        }
    }

    /// <summary>
    /// Start running a dialogue.
    /// </summary>
    /// <param name="dialogue">The dialogue to run.</param>
    public void ShowDialogue(Dialogue dialogue, Character character, System.Action callback = null)
    {
        // This is made with one reason in mind: If a new dialogue is shown while the last is not over (not allowed at the moment)
        // the current dialogue must be interrupted and the new dialogue has to be run entirely.

        if(IsRunningDialouge)
        {
            // The replaced coroutine never reaches its own cleanup, so its tokens are released and
            // the character's mood restored here, before the new dialogue takes new ones.
            if(disableHighlightsToken != null) { HighlightManager.instance.RemoveDisableToken(disableHighlightsToken); }
            if(musicDuckToken != null) { MusicController.playingInstance.RemoveDuckToken(musicDuckToken); }

            if(lastCharacter != null)
            {
                lastCharacter.talkStateAnimator.SetMood(lastMood);
            }

            // Stops every coroutine on this behaviour, which here means the running
            // ShowDialogueCoroutine.
            StopAllCoroutines();
            audioPlayer.Stop();

            if(onRunDialogueEnded != null)
            { 
                onRunDialogueEnded();
            }
        }

        // Highlights are disabled only for dialogues that pause the game, but music is ducked for
        // every dialogue.
        if(!DialogueNotPausingGame)
        {
            disableHighlightsToken = HighlightManager.instance.AddDisableToken();
        }
        musicDuckToken = MusicController.playingInstance.AddDuckToken();

        if(callback != null)
        {
            callbackList.Add(callback);
        }
        StartCoroutine(ShowDialogueCoroutine(dialogue, character));
    }

    /// <summary>
    /// Loads and sets all needed information from a dialogue to run.
    /// </summary>
    /// <param name="dialogue">The dialogue to run</param>
    /// <returns>IEnumerator</returns>
    private IEnumerator ShowDialogueCoroutine(Dialogue dialogue, Character character)
    {
        // Recorded so an interrupting ShowDialogue can restore this character's mood.
        lastCharacter = character;
        IsRunningDialouge = true;

        if(onRunDialogueStarted != null)
        {
            onRunDialogueStarted();
        }

        runningDialogue = dialogue;

        character.animationController.ChangeState(CharacterAnimationState.Talking);

        label.color = character.dialogueColor;
        float volume = character.dialogueVolume;
        // Cleared so that an Interrupt called while no dialogue ran does not skip this dialogue's
        // first sentence.
        skipCurrentDialoguePiece = false;

        foreach(Dialogue.Sentence sentence in dialogue.sentences)
        {
            audioPlayer.Stop();
            runningSentence = sentence;

            IsRunningDialouge = true;

            //Check for entry in map data.
            if(!string.IsNullOrEmpty(sentence.localisationKey))
            {
                TalkStateAnimator talkStateAnimator = character.talkStateAnimator;
                talkStateAnimator.SetMood(sentence.mood);
                lastMood = sentence.mood;

                localise.key = sentence.localisationKey;
                localise.Localize();

                float duration = sentence.duration;

                //Find the sound for the according map key
                foreach(DialogueAudioMappingContainer audioContainer in audioContainers)
                {
                    if(audioContainer.HasLocalisationKey(sentence.localisationKey))
                    {
                        AudioClip clip = audioContainer.GetClip(sentence.localisationKey);
                        audioPlayer.PlayWithoutRelease(clip, volume, 1f);
                    }
                }

                // Body sentences get no lip-sync.
                if(sentence.mood != DialogueMood.Body)
                {
                    foreach(Tortatro.LipsyncSequenceDatabase database in lipsyncDatabases)
                    {
                        Tortatro.LipsyncSequence sequence = database.GetSequence(sentence.localisationKey);
                        if(sequence != null)
                        {
                            // The lip-sync is stretched over the sentence's duration, not the
                            // clip's length.
                            talkStateAnimator.PlayLipsyncSequence(sequence, duration);
                        }
                    }
                }

                float timer = 0.0f;
                // Counts frame time. A duration of 0 or less shows the sentence for no frames,
                // while 2 seconds at 60 fps is about 120 frames.
                while(timer < duration)
                {
                    timer += Time.deltaTime;
                    yield return 0;

                    // Checked after the yield, so an Interrupt ends the sentence on the next
                    // frame.
                    if(skipCurrentDialoguePiece)
                    {
                        talkStateAnimator.SetMood(sentence.mood);
                        audioPlayer.Stop();
                        break;
                    }
                }
                // Cleared so that one Interrupt skips only one sentence.
                skipCurrentDialoguePiece = false;
                
                talkStateAnimator.SetMood(sentence.mood);
            }
        }

        IsRunningDialouge = false;

        label.text = string.Empty;
        localise.key = string.Empty;

        if(onRunDialogueEnded != null)
        {
            onRunDialogueEnded();
        }
        // Copied to a second list first. A callback that calls ShowDialogue adds its own callback
        // to callbackList, where it waits for that dialogue's end instead of running in this loop.
        endOfDialogueCallbackList.AddRange(callbackList);
        callbackList.Clear();

        for(int i = 0; i < endOfDialogueCallbackList.Count; i++)
        {
            if(endOfDialogueCallbackList[i] != null)
                endOfDialogueCallbackList[i]();
        }

        endOfDialogueCallbackList.Clear();

        if(disableHighlightsToken != null) { HighlightManager.instance.RemoveDisableToken(disableHighlightsToken); }
        // musicDuckToken is always set by ShowDialogue, the only caller of this coroutine.
        MusicController.playingInstance.RemoveDuckToken(musicDuckToken);
        
        runningDialogue = null;
        runningSentence = null;

        //Auto-skip has to be set to false when sentences are over.
        DialogueNotPausingGame = false;
        
        yield break;
    }
}
