/*
 * Keeps a button image in step with the audio mute state, loading the on or off sprite from
 * Resources. Update reads the state from gameController every frame, so the flag and sprite that
 * Toggle sets last only until the next frame overrides them.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {
    public bool isMuted = false;
    public GameController gameController;

	// Update is called once per frame
	void Update () {
        isMuted = gameController.audioController.isMuted;
        if (isMuted)
        {
            Sprite s = Resources.Load<Sprite>("Buttons/cyravia-sound-off-520x520");
            this.gameObject.GetComponent<Image>().sprite = s;
        }
        else
        {
            Sprite s = Resources.Load<Sprite>("Buttons/cyravia-sound-on-520x520");
            this.gameObject.GetComponent<Image>().sprite = s;
        }

    }

    public void Toggle()
    {
        if (!isMuted)
        {
            Sprite s = Resources.Load<Sprite>("Buttons/cyravia-sound-off-520x520");
            this.gameObject.GetComponent<Image>().sprite = s;
        }
        else
        {
            Sprite s = Resources.Load<Sprite>("Buttons/cyravia-sound-on-520x520");
            this.gameObject.GetComponent<Image>().sprite = s;
        }
        isMuted = !isMuted;
    }
}
