/*
 * Loads the scene named mainScene, replacing the current scene.
 */
using UnityEngine;

public class LoadMainScene : MonoBehaviour {

	public void Load()
	{
		Application.LoadLevel ("mainScene");
	}
}
