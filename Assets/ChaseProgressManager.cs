/*
 * Tracks the chase as a dodge count between zero and dodgeCountToSucceed. A countdown coroutine
 * adds a dodge each time enough time passes without a hit. Hits and solid obstacles take dodges
 * away, after which the player cannot fail again for a short while. New highs of the dodge count
 * raise the wave difficulty and the scroll speed. Reaching either bound ends the chase through the
 * success or failure events, and a failure leaves a message with the updated failure count for
 * Start to read back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChaseProgressManager : MonoBehaviour {
	const string dodgeSuccessDialogueKey = "DodgeSuccess";
	/// <summary>
	/// Evaluated at normalized progress (0 to 1) to give the seconds without a hit needed for each
	/// dodge.
	/// </summary>
	public AnimationCurve dodgeDurationThreshold;

	/// <summary>
	/// Maps the raw dodge count to the scroll speed.
	/// </summary>
	public AnimationCurve speedVersusDodgeCount;

	public int startDodgeCount = 5;
	public int dodgeCountToSucceed = 20;
	public int onSuccessDodgeChange = 3;
	public int onFailedDodgeChange = 1;

	public float maxDurationTime = 120;
	/// <summary>
	/// Evaluated at TimesFailed to scale dodge losses.
	/// </summary>
	public AnimationCurve failedAttemptsCorelation;

	public float durationBetweenPossibleFails = 3.0f;
	public ChaseObstacleCollision bertramObstacleCollision;
	/// <summary>
	/// Once true, no success or failure can change the count or raise events again.
	/// </summary>
	bool reachedConclusion = false;

	public List<int> waveDifficultyDodgeChanges = new List<int>();

	public float dodgeCount { get; private set; }

	/// <summary>
	/// Speed and difficulty change only when this is exceeded, so losing dodges never slows the
	/// chase down.
	/// </summary>
	float highestDodgeCount = 0;

	/// <summary>
	/// Cleared for durationBetweenPossibleFails seconds after each failure, which gives a period of
	/// immunity shared by both DodgeFailed overloads.
	/// </summary>
	bool canFail = true;
	public CharacterDialogueContainer bertramDialogueContainer;

	public CharacterDialogueContainer gavinDialogueContainer;

	public int TimesFailed { get; private set; }

	
	/// <summary>
	/// With 11 dodges out of 20 this gives 0.55; progress returns the same ratio publicly.
	/// </summary>
	float normalizedDodgeCount {
		get { return dodgeCount / dodgeCountToSucceed; }
	}
	public event System.Action<float> onDodgeSuccesful;
	public event System.Action<float> onDodgeFailed;
	public event System.Action onChaseSuccesful;
	public event System.Action onChaseFailed;

	public static ChaseProgressManager instance { get; private set; }


	public float progress {
		get { return dodgeCount / dodgeCountToSucceed; }
	}

	void Awake () {
	    instance = this;

		dodgeCount = startDodgeCount;
	}

	void Start(){
		bertramObstacleCollision.OnHitBadCollider += OnHit;
		// A message left behind by an earlier failure gives the failure count and is then
		// destroyed; without one, the count starts at zero.
		var message = ChaseFailureMessage.GetMessage();
		if(message != null){
			TimesFailed = message.timesFailed;
			GameObject.Destroy(message.gameObject);
			
		}else{
			TimesFailed = 0;
		}
		// Fixed for the whole run: with onFailedDodgeChange 1 and the curve giving 0.5 at two
		// failures, each hit costs half a dodge.
		adjustedDodgeFailChange = -onFailedDodgeChange * failedAttemptsCorelation.Evaluate(TimesFailed);

		// Applies the speed and difficulty for the starting count, because highestDodgeCount
		// starts at 0; a start count of 0 applies neither.
		ChangeDodgeCount(0f);

		StartCoroutine(DodgeCountdown());

		StartCoroutine(EndChaseAfterTime());
	}

	void OnHit(){
		// A hit restarts the timer, so the next dodge needs a full threshold of clean running.
		timeToDodgeSuccess = 0;
		DodgeFailed();
	}

	
	float timeToDodgeSuccess = 0.0f;

	float adjustedDodgeFailChange;
	/// <summary>
	/// Runs every frame and adds time until it passes the threshold for the current progress, then
	/// grants a dodge and starts counting again.
	/// </summary>
	IEnumerator DodgeCountdown(){
		print("triggered countdown");
		while(true){
			timeToDodgeSuccess += Time.deltaTime;

			float threshold = dodgeDurationThreshold.Evaluate(normalizedDodgeCount);

			if(timeToDodgeSuccess > threshold){
				timeToDodgeSuccess = 0;
				DodgeSuccessful();
				
				// Stops after the first dodge that comes once a conclusion has been reached.
				if(reachedConclusion) break;
				// The integer range excludes 10, so the first character speaks one time in ten.
				if(Random.Range(0,10) == 0){
					gavinDialogueContainer.RunSequentialDialogue(dodgeSuccessDialogueKey);
				}else{
					bertramDialogueContainer.RunSequentialDialogue(dodgeSuccessDialogueKey);
				}
				
			}
			yield return 0;
		}
		
	}

	  

	void DodgeSuccessful(){
		if(reachedConclusion) return;
		ChangeDodgeCount(onSuccessDodgeChange);
		
		// Clamping makes this exact equality work: starting at 5 with steps of 3 gives 8, 11, 14,
		// 17 and then 20; from 19, a step of 3 clamps to 20. With no success subscriber, a dodge
		// event is raised instead and the chase goes on.
		if(dodgeCount == dodgeCountToSucceed && onChaseSuccesful != null){
			reachedConclusion = true;
			onChaseSuccesful();
		} else {
			if(onDodgeSuccesful != null){
				onDodgeSuccesful(dodgeCount/dodgeCountToSucceed);
			}
		}
	}

	public void DodgeFailed(int amount){
		if(reachedConclusion) return;
		if(!canFail) return;

		StartCoroutine(DisableFailForSomeTime());

		// Used by solid obstacles: amount 10 with a curve value of 0.5 removes 5 dodges.
		ChangeDodgeCount(-amount * failedAttemptsCorelation.Evaluate(TimesFailed));
		// The clamp pins the count to exactly 0 here; with no failure subscriber, no message is
		// made and a dodge-failed event is raised instead.
		if(dodgeCount == 0 && onChaseFailed != null){
			reachedConclusion = true;
			
			ChaseFailureMessage.CreateMessage(TimesFailed + 1);
			
			onChaseFailed();
		}else{
			if(onDodgeFailed != null){
				onDodgeFailed(dodgeCount/dodgeCountToSucceed);
			}
		}
	}

	void DodgeFailed(){
		if(reachedConclusion) return;
		if(!canFail) return;

		StartCoroutine(DisableFailForSomeTime());

		// Uses the loss worked out in Start instead of a caller's amount.
		ChangeDodgeCount(adjustedDodgeFailChange);
		if(dodgeCount == 0 && onChaseFailed != null){
			reachedConclusion = true;
			
			ChaseFailureMessage.CreateMessage(TimesFailed + 1);
			
			onChaseFailed();
		}else{
			if(onDodgeFailed != null){
				onDodgeFailed(dodgeCount/dodgeCountToSucceed);
			}
		}
	}
	IEnumerator DisableFailForSomeTime(){
		canFail = false;
		yield return new WaitForSeconds(durationBetweenPossibleFails);
		canFail = true;
	}



	void ChangeDodgeCount(float amount){
		dodgeCount += amount;
		
		// Keeps the count within 0 to dodgeCountToSucceed, so the exact bound checks in the
		// success and failure methods can match.
		dodgeCount = Mathf.Clamp(dodgeCount,0.0f, dodgeCountToSucceed);
		if(highestDodgeCount < dodgeCount){
			// Needs the thresholds in ascending order: with [0, 8, 15] and a count of 11,
			// SetDifficulty runs for 0 and then for 1, and the loop stops at 15, which leaves the
			// highest level reached.
			for(int i = 0; i < waveDifficultyDodgeChanges.Count; i++){
				if(waveDifficultyDodgeChanges[i] <= dodgeCount){
					
					ChaseSequence.ChaseWaveSpawner.instance.SetDifficulty(i);
				}else{
					break;
				}
				
			}
			highestDodgeCount = dodgeCount;
			ChaseSpeedController.instance.speed = speedVersusDodgeCount.Evaluate(dodgeCount);
		}
	}

	/// <summary>
	/// After maxDurationTime, moves the spawner to the last difficulty level. Pinning
	/// highestDodgeCount at the maximum stops any later change to speed or difficulty; an empty
	/// list passes -1.
	/// </summary>
	IEnumerator EndChaseAfterTime(){
		yield return new WaitForSeconds(maxDurationTime);
		print("ended chase");
		highestDodgeCount = dodgeCountToSucceed;
		int difficulty = waveDifficultyDodgeChanges.Count - 1;
		
		ChaseSequence.ChaseWaveSpawner.instance.SetDifficulty(difficulty);
	}
}
