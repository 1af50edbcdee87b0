using UnityEngine;

/// <summary>
/// Plays the level's music; while any duck token is held (a dialogue runs) it plays at duckVolume. Music switched off
/// in the settings (PlayerPrefs "MusicEnabled") is silent.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicController : MonoBehaviour
{
	public float volume = 1f;
	public float duckVolume = 0.3f;

	TokenCounter duckTokens = new TokenCounter();

	public static MusicController playingInstance { get; private set; }

	public static bool musicEnabled { get; set; }

	void Awake()
	{
		// The last MusicController to wake becomes playingInstance.
		playingInstance = this;
		// A missing key counts as 1, so music is on by default.
		musicEnabled = PlayerPrefs.GetInt(SettingsMenuController.musicEnabledKey, 1) == 1;
	}

	void Start()
	{
		AudioSource source = GetComponent<AudioSource>();
		source.loop = true;
		source.Play();
	}

	void Update()
	{
		// Applied every frame, so toggles take effect while playing. Off gives 0. No duck tokens
		// gives volume. Otherwise duckVolume, for example 1 dropping to 0.3 during a dialogue.
		GetComponent<AudioSource>().volume = !musicEnabled ? 0f : duckTokens.Empty ? volume : duckVolume;
	}

	/// <summary>
	/// Stops the music at once (a cutscene brings its own sound).
	/// </summary>
	public void TurnOffFast()
	{
		GetComponent<AudioSource>().Stop();
	}

	public TokenCounter.Token AddDuckToken()
	{
		return duckTokens.AddToken();
	}

	public void RemoveDuckToken(TokenCounter.Token token)
	{
		duckTokens.RemoveToken(token);
	}
}
