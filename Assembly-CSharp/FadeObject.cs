/*
 * Drives a fading, floating object from Animation clips. Update copies the public Alpha into the
 * material colour and moves the object up by yFloat/10 every frame. FadeIn and FadeOut play the
 * same "fade_in" clip forwards or backwards. StartFloat starts the "float_updown" clip at a random
 * point, and StopFloat restores the stored position.
 */
using UnityEngine;

public class FadeObject : MonoBehaviour {
	public float Alpha;
	public float yFloat;
	public float startSpeed;

	private Vector3 startPosition;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		/// Fade in and out
		Vector4 fadeTempColor = new Vector4(gameObject.GetComponent<Renderer>().material.color.r, gameObject.GetComponent<Renderer>().material.color.g, gameObject.GetComponent<Renderer>().material.color.b, Alpha);
		gameObject.GetComponent<Renderer>().material.color = fadeTempColor;

		/// floating text up&down
		Vector3 updown = new Vector3(transform.position.x, transform.position.y + yFloat/10, transform.position.z);
		
		// Speed is rescaled from startSpeed by a fresh 0.95-1.05 factor each frame, so the bob
		// rate jitters slightly; startSpeed is set by StartFloat.
		float randomnes = Random.Range(0.95f, 1.05f);
		gameObject.GetComponent<Animation>()["float_updown"].speed = randomnes * startSpeed;
		transform.position = updown;
	}
	
	public void FadeIn(float speed){
		gameObject.GetComponent<Animation>()["fade_in"].speed = speed;
		gameObject.GetComponent<Animation>().Play("fade_in");
	}
	public void FadeOut(float speed){
		// Fading out plays the fade-in clip in reverse from its last frame.
		gameObject.GetComponent<Animation>()["fade_in"].time = gameObject.GetComponent<Animation>()["fade_in"].length;
		gameObject.GetComponent<Animation>()["fade_in"].speed = -1 * speed;
		gameObject.GetComponent<Animation>().Play("fade_in");
	}

	public void StartFloat(){
		startPosition = transform.position;
		startSpeed = gameObject.GetComponent<Animation>()["float_updown"].speed;

		// A random start within the first fifth of the clip keeps several floating objects out of
		// step.
		float randomTime = Random.Range(0, (gameObject.GetComponent<Animation>()["float_updown"].length)/5);
		gameObject.GetComponent<Animation>()["float_updown"].time = randomTime;
		gameObject.GetComponent<Animation>().Blend("float_updown");

	}
	public void StopFloat(){
		gameObject.GetComponent<Animation>().Stop("float_updown");
		transform.position = startPosition;
	}


}
