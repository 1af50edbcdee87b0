/*
 * Scrolls the obstacle left at a fixed speed every frame, halts it once hit, and resumes it
 * whenever it is re-enabled.
 */
using UnityEngine;

public class ChaseMovingObstacle : MonoBehaviour {

	public float speed = 5.0f;
	bool active = true;

    void Update () {
		if(active)
		transform.Translate(Vector3.left * speed * Time.deltaTime);
    }

	/// <summary>
	/// Reached by the OnCollided message that ChaseObstacleCollision sends to a bad collider.
	/// </summary>
	void OnCollided(ChaseCharacterCollision characterCollision){
		active = false;
	}

	void OnEnable(){
		active = true;
	}
}
