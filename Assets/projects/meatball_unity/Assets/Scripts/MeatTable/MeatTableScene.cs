/*
 * Sets up the meat table scene either as its own game or as a scene loaded on top of another. Init
 * runs once, from Awake or from the loader; when other scenes are loaded it disables this
 * component and removes its own camera. In standalone mode it starts music, lowers music volume
 * while the game is disabled, and keys Z and X take pictures.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

using psai.net;

public class MeatTableScene : MonoBehaviour
{
	public void Init()
	{
		if (!init)
		{
			// edge case for manually loading game and enabling via inspector
			if (SceneManager.sceneCount == 1)
			{
				inStandaloneMode = true;
			}
			else
			{
				inStandaloneMode = false;
				this.enabled = false;
				Camera camera = GetComponentInChildren <Camera>();
				Destroy(camera.gameObject);
			}

			pictureCreator.onPictureTaken += OnPictureTaken;

			init = true;
		}
	}

	private void Awake()
	{
		Init();
	}

	private void Start()
	{
		if (inStandaloneMode)
		{
			PsaiCore.Instance.TriggerMusicTheme(1, 0.5f);

			game.onEnableChanged += OnGameEnableChanged;
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Z))
		{
			pictureCreator.TakePicture();
		}
		else if (Input.GetKeyDown(KeyCode.X))
		{
			game.Disable();

			pictureCreator.TakePicture();

			pictureUI.Flash();
		}
		else if (Input.GetKeyDown(KeyCode.C))
		{
		}
	}

	private void OnPictureTaken()
	{
		// When embedded, hides the pause menu's puzzle exit button while the picture UI is open;
		// standalone shows the picture directly.
		if (!this.enabled)
		{
			StartCoroutine(UpdatePauseButtonCoroutine());
		}
		else
		{
			pictureUI.ShowPicture();
		}
	}

	private IEnumerator UpdatePauseButtonCoroutine()
	{
		PauseMenuController controller = FindObjectOfType<PauseMenuController>();
		if (controller != null)
		{
			GameObject puzzleExitButtonGO = controller.transform.Find("PuzzleExitButton").gameObject;
			NGUITools.SetActive(puzzleExitButtonGO, false);

			// Polls every 0.25 seconds until the picture UI object is deactivated.
			while (pictureUI.gameObject.activeSelf)
			{
				yield return new WaitForSeconds(0.25f);
			}

			NGUITools.SetActive(puzzleExitButtonGO, true);
		}
	}

	private void OnGameEnableChanged(bool enabled)
	{
		float targetVol = enabled ? 1f : 0.5f;
		PsaiCore.Instance.SetVolume(targetVol);
	}

	public MeatTablePictureCreator pictureCreator;
	public MeatTableGame game;
	public MeatTablePictureUI pictureUI;
	public MeatTableInstructionsUI instructionsUI;

	private bool init;
	private bool inStandaloneMode;
}
