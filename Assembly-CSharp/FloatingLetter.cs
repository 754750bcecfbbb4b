/*
 * Drives a UI Text letter. Each frame it applies the chosen color with Alpha as opacity, raises
 * the anchored position by yFloat times 5, and resets the "float_updown" clip speed to a random
 * multiple of startSpeed. FadeOut plays the "fade_in" clip in reverse.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatingLetter : MonoBehaviour {

	public float Alpha;
	public float yFloat;
	public float startSpeed;

	private Vector3 startPosition;
	private Text thisText;
	private Color textColor = Color.white;
	
	private void Start () 
	{
		thisText = GetComponent<Text>();
	}
	
	private void Update () 
	{
		Vector4 col = new Vector4(textColor.r, textColor.g, textColor.b, Alpha);
		thisText.color = col;

		// The offset adds onto the current position every frame, so a nonzero yFloat keeps moving
		// the letter upward.
		Vector3 newPos = new Vector3( GetComponent<RectTransform>().anchoredPosition.x, GetComponent<RectTransform>().anchoredPosition.y + (yFloat*5f), 0f);
			
		float newSpeed = Random.Range(0.8f, 1.2f);
		// Speed is startSpeed times 1.2 to 1.8; for example, startSpeed 1 gives 1.2 to 1.8.
		GetComponent<Animation>()["float_updown"].speed = newSpeed*startSpeed*1.5f;

		GetComponent<RectTransform>().anchoredPosition = newPos;
	}
	
	public void FadeIn(float speed)
	{
		GetComponent<Animation>()["fade_in"].speed = speed;
		GetComponent<Animation>().Play("fade_in");
	}
	
	public void FadeOut(float speed)
	{
		// Reverse playback needs the time set to the clip's end, or it would start at zero and end
		// at once.
		GetComponent<Animation>()["fade_in"].time = GetComponent<Animation>()["fade_in"].length;
		GetComponent<Animation>()["fade_in"].speed = -1.0f*speed;
		GetComponent<Animation>().Play("fade_in");
	}
	
	public void StartFloat()
	{
		startPosition = transform.position;
		startSpeed = GetComponent<Animation>()["float_updown"].speed;
		
		// Starts the clip at a random phase within its first fifth.
		float startTime = Random.Range(0f,GetComponent<Animation>()["float_updown"].length/5f);
		GetComponent<Animation>()["float_updown"].time = startTime;
		GetComponent<Animation>().Blend("float_updown");
	}
	
	public void StopFloat()
	{
		GetComponent<Animation>().Stop("float_updown");
		// Restores the position that StartFloat recorded.
		transform.position = startPosition;
	}
	
	public void FloatOut()
	{
		GetComponent<Animation>().Blend("float_out");
	}
	
	public void ChangeColor(Color newCol)
	{
		textColor = newCol;
	}
}
