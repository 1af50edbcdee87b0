using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class MeatTableSceneLoader : MonoBehaviour
{
	public System.Action onSceneLoaded;

	public void LoadScene()
	{
		// hack since we only load the scene once (better than referencing object which is yucky since it could be destroyed when within a diff "level")
		if (meatTableScene == null)
		{
			StartCoroutine(LoadSceneCoroutine());
		}
		else
		{
			OnSceneLoaded();
		}
	}
	
	private void OnSceneLoaded()
	{
		if (onSceneLoaded != null)
		{
			onSceneLoaded();
		}
	}

	private IEnumerator LoadSceneCoroutine()
	{
		AsyncOperation asyncOp = SceneManager.LoadSceneAsync("MeatTableScene", LoadSceneMode.Additive);
		yield return asyncOp;

		// get newly loaded scene object
		meatTableScene = FindObjectOfType <MeatTableScene>();
		// Called here so the scene is set up before subscribers run; Init's guard makes the later
		// Awake call harmless.
		meatTableScene.Init();

		OnSceneLoaded();
	}

	private MeatTableScene meatTableScene;
}
