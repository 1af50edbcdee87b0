/*
 * Scrolls the credits upward, then loads the main menu, and a click ends it early. If a newspaper
 * message object exists at load, the game counts as finished and save objects are removed first.
 */
using UnityEngine;
using System.Collections;

public class CreditsGUI : MonoBehaviour
{
	bool reachedEndOfGame;
	public string newspaperBoyCharacterName;
	public Dialogue newspaperBoyDialogue;
    float duration;

    public Transform creditsRoll;

    public float rumpusLogoStayDuration = 1.5f;

    public float scrollSpeed = 30f;
    public float creditLength = 1500f;

	void Awake()
	{
		ShowNewspaperMessage message = FindObjectOfType<ShowNewspaperMessage>();
		if (message != null)
		{
            reachedEndOfGame = true;
			Destroy(message.gameObject);
		}
		StartCoroutine(ShowCredits());
	}

	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			EndOfCredits();
		}
	}

	IEnumerator ShowCredits()
	{
		float progress = 0f;
		// Progress sums the distance moved, so at 30 per second a length of 1500 takes about 50
		// seconds.
		while (progress <= creditLength)
		{
			float distance = scrollSpeed * Time.deltaTime;
			progress += distance;
			creditsRoll.localPosition += Vector3.up * distance;
			yield return 0;
		}

		yield return new WaitForSeconds(rumpusLogoStayDuration);
		EndOfCredits();
	}

	void EndOfCredits()
	{
		if (reachedEndOfGame)
		{
            ResetSaveGameMessage.CreateMessage();
			Destroy(SerialisationManager.instance.gameObject);
			if (SaveGameInfoHandler.instance != null)
			{
				Destroy(SaveGameInfoHandler.instance.gameObject);
			}
		}
        LevelLoadManager.LoadLevel("MainMenu");
	}
}
