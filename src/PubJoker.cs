/*
 * Animates a percentage bar. StartAnimation resets the bar to opaque and empty, then a coroutine
 * widens the bar's right anchor by one percent every 0.02 s until the target, updating a padded
 * label. Each percent adds 0.0092 to anchorMax.x, starting from 0.08, so 100% reaches exactly 1.0.
 * Reset stops the coroutine, shrinks the bar, sets its alpha and clears the label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PubJoker : MonoBehaviour {

	public Text progressText;
	private bool isAnimated;
	private int progress;
	private int progressMax;
	private Transform transformSave;

	private float step = 0.0092f;

	IEnumerator AnimateBars()
	{
		while(progress < progressMax)
		{
			progress++;
			gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.08f + (step * progress), 1);
			string pString = progress + "%";
			pString.PadLeft(3, ' ');
			progressText.text = pString.PadLeft(3);
			yield return new WaitForSeconds(0.02f);
		}
	}

	public void StartAnimation(int percentage)
	{
		Reset(1);
		isAnimated = true;
		progressMax = percentage;
		progress = 0;
		progressText.text = " 0%";
		StartCoroutine(AnimateBars());
	}

	public void Reset(int alpha)
	{
		StopAllCoroutines();
		gameObject.GetComponent<RectTransform>().anchorMax = new Vector2(0.08f, 1);
		Color color = gameObject.GetComponent<Image>().color;
		color.a = alpha;
		gameObject.GetComponent<Image>().color = color ;
		progressText.text = string.Empty;
	}
}
