/*
 * Shows the cursor and loads the configured level when the chase manager reports success.
 */
using UnityEngine;
using ChaseSequence;

public class ChaseGotoNextSceneOnSuccess : MonoBehaviour {

	public string levelToLoad;

	void Start(){
		ChaseProgressManager.instance.onChaseSuccesful += LoadLevel;
	}
	
	void LoadLevel(){
		Cursor.visible = true;
		LevelLoadManager.LoadLevel(levelToLoad,false);
	
	}
}
