using UnityEngine;

public class CharacterManager : MonoBehaviour {

	public int characterId;
	public GameController gameController;

	private Vector3 clickPos;
	private Transform camPos;
	/// <summary>
	/// maxDelta is not read here; camMagTresh decides drags.
	/// </summary>
	private float maxDelta = 30;
	//if the camera moves more than this, it will count as drag and the sprite will not recognize the click
	private float camMagTresh = 1;

	// Use this for initialization
	void Start () {
		camPos = Camera.main.transform;
	}

	/// <summary>
	/// Counts as a click only if the camera moved less than camMagTresh since MouseDown.
	/// </summary>
	public void MouseClick()
	{
		 float mag = (clickPos - camPos.position).magnitude;

		if(mag < camMagTresh)
		{
			
			gameController.CharacterSpriteClicked(characterId, gameObject);
		}
	}

	public void MouseDown()
	{
		clickPos = camPos.position;
	}
}
