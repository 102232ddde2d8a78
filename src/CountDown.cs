/*
 * Runs a per-question countdown, shown as text and as an animation, and displays a score change
 * worth 1000 per second left. StartTimer resets the countdown and starts Tick. StopTimer freezes
 * the animation, stops the ticking and returns the seconds remaining, and ShowDiff reads the same
 * remainder.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CountDown : MonoBehaviour {

	public Animator countdownAnim;
	public Text time;
	public Text ScoreModifier;

	public int duration;
	private AudioSource tickSound;
	private int currentDuration;

	public GameController gameController;

	// Use this for initialization
	void Start () {
		tickSound = GetComponent<AudioSource>();
	}

	IEnumerator Tick()
	{
		yield return new WaitForSeconds(3f);
		tickSound.Play();
		yield return new WaitForSeconds(1);
		// After a four-second lead-in, the loop counts up once per second. When mod reaches 0 it
		// plays the fail sound and ends the quiz as lost, and the loop then exits. E.g. with
		// duration 10, the third tick shows 7 and 7,000.
		while(currentDuration < duration)
		{
			currentDuration++;
			int mod = duration - currentDuration;
			time.text = mod + string.Empty;
			ScoreModifier.text = "<color=green>+</color>/<color=red>-</color> " + ((mod * 1000).ToString("##,#"));
			if(mod == 0)
			{
				tickSound.Stop();
				gameController.audioController.Fail();
				StartCoroutine(gameController.EndQuiz(false, 1.5f));
				
			}
			yield return new WaitForSeconds(1);
		}
	}

	public void StartTimer()
	{
		currentDuration = 0;
		time.text = duration + string.Empty;
		countdownAnim.speed = 1;
		countdownAnim.Rebind();
		countdownAnim.Play("CountdownImage");
		this.StartCoroutine(Tick());
	}

	public int StopTimer()
	{
		countdownAnim.speed = 0;
		this.StopAllCoroutines();
		tickSound.Stop();

		return duration - currentDuration;
	}

	public void ShowDiff(bool wasAdded)
	{
		int mod = duration - currentDuration;
		if (wasAdded) {
			ScoreModifier.text = "<color=green>+ " + ((mod * 1000).ToString("##,#")) + "</color>";
		} else {
			ScoreModifier.text = "<color=red>- " + ((mod * 1000).ToString("##,#")) + "</color>";
		}
	}

	public void Reset()
	{
		int minScore = 10000;
		ScoreModifier.text = "<color=green>+</color>/<color=red>-</color>" + minScore.ToString("##,#");
	}
}
