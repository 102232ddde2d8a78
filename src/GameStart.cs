using UnityEngine;

public class GameStart : MonoBehaviour {

	public GameObject startMenu;

	// Use this for initialization
	void Start () {
		// Starts the start menu fully transparent.
		startMenu.GetComponent<CanvasGroup>().alpha = 0;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
