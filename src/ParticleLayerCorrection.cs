using UnityEngine;

public class ParticleLayerCorrection : MonoBehaviour {

	private ParticleSystem system;

	// Use this for initialization
	void Start () {
		// Draws the particles on the Foreground sorting layer so they show above the picture.
		GetComponent<Renderer>().sortingLayerName = "Foreground";
		system = GetComponent<ParticleSystem>();
	}

	// Update is called once per frame
	void Update () {
		// Removes the effect object once the system has finished playing.
		if(!system.isPlaying)
		{
			Destroy(gameObject);
		}
	}
}
