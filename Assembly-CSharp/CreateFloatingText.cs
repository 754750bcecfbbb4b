/*
 * Builds a word out of one UI Text object per character and then moves, fades or animates them as
 * a group. CreateText makes two copies of the prefab for each character under the given canvas: a
 * letter in front and a black copy one unit lower-left, which reads as an outline. It lays both
 * rows out centred and colours them. Each later method loops over both arrays and passes the same
 * call to each copy's FloatingLetter component or RectTransform. CreateText must run before any
 * other method, because they all read the arrays it fills.
 */
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

public class CreateFloatingText {
	private GameObject[] letters;			//displays the color texts, receives the floating effect
	private GameObject[] outlines;			//displays the text again in black, so it looks like an outline effect
	private Text[] texts;

	public CreateFloatingText(){
	}

	public void CreateText(String myText, float textSize, GameObject letterPrefab, Canvas where){
		// The arrays are sized from myText, so an empty string creates no objects and every later
		// loop does nothing.
		letters = new GameObject[myText.Length];
		outlines = new GameObject[myText.Length];
		texts = new Text[myText.Length*2];

		for(int i=0; i<myText.Length; i++){
			//outline
			outlines[i] = UnityEngine.Object.Instantiate(letterPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			outlines[i].transform.SetParent(where.transform);

			//letters
			letters[i] = UnityEngine.Object.Instantiate(letterPrefab, new Vector3(0,0,0), Quaternion.identity) as GameObject;
			letters[i].transform.SetParent(where.transform);

			//letters
			texts [i] = letters [i].GetComponent<Text>();
			texts [i].text = myText[i].ToString();
			// Characters sit 60 × textSize apart, centred on x = 0: for "abc" at textSize 1 the
			// centring offset is 60 × 2 / 2 = 60, so x is -60, 0 and 60; y is fixed at -200.
			texts [i].GetComponent<RectTransform>().anchoredPosition = new Vector3 (((i*60 *textSize) - (60*textSize*(myText.Length-1)/2)), -200, 0);		//shift into the middle
			texts [i].transform.localScale = new Vector3 (textSize, textSize, 0);

			//outlines
			texts[i*2] = outlines[i].GetComponent<Text>();
			texts[i*2].text = myText[i].ToString();
			// This uses the same slot as the letter, moved one unit left and one unit down.
			texts [i*2].GetComponent<RectTransform>().anchoredPosition = new Vector3 (((i*60*textSize) - (60*textSize *(myText.Length-1)/2)) - 1, -201, 0);		//shift into the middle
			texts [i*2].transform.localScale = new Vector3 (textSize, textSize, 0);
		}

		// Letters become white and outlines black through FloatingLetter, so the colours depend on
		// that component being on the prefab.
		ChangeColor();
	}

	public void ShowText(){
		// Every method from here on reads letters and outlines at the same index, relying on
		// CreateText having filled both arrays to the same length.
		for(int i=0; i<letters.Length; i++){
			letters[i].gameObject.SetActive(true);
			outlines[i].gameObject.SetActive(true);
		}
	}

	public void HideText(){
		for(int i=0; i<letters.Length; i++){
			letters[i].gameObject.SetActive(false);
			outlines[i].gameObject.SetActive(false);
		}
	}

	public void FadeIn(float seconds){
		FloatingLetter letter;
		for(int i=0; i<letters.Length; i++){
			letter = letters[i].GetComponent<FloatingLetter>();
			letter.FadeIn(seconds);

			letter = outlines[i].GetComponent<FloatingLetter>();
			letter.FadeIn(seconds);
		}
	}

	public void FadeOut(float seconds){
		FloatingLetter letter;
		for(int i=0; i<letters.Length; i++){
			letter = letters[i].GetComponent<FloatingLetter>();
			letter.FadeOut(seconds);

			letter = outlines[i].GetComponent<FloatingLetter>();
			letter.FadeOut(seconds);
		}
	}

	public void StartFloating(float speed){
		FloatingLetter letter;
		for(int i=0; i<letters.Length; i++){
			letter = letters[i].GetComponent<FloatingLetter>();
			letter.StartFloat();

			letter = outlines[i].GetComponent<FloatingLetter>();
			letter.StartFloat();
		}
	}

	public void StopFloating(){
		FloatingLetter letter;
		for(int i=0; i<letters.Length; i++){
			letter = letters[i].GetComponent<FloatingLetter>();
			letter.StopFloat();

			letter = outlines[i].GetComponent<FloatingLetter>();
			letter.StopFloat();
		}
	}
	
	public void Move(float x, float y){
		Vector3 position;
		for(int i=0; i<letters.Length; i++){
			// The offset is added to the current anchored position, so repeated calls add up; the
			// z of 0 is dropped when the Vector3 becomes the 2D anchoredPosition.
			position = new Vector3 (letters[i].GetComponent<RectTransform>().anchoredPosition.x + x, letters[i].GetComponent<RectTransform>().anchoredPosition.y + y, 0);
			letters[i].GetComponent<RectTransform>().anchoredPosition = position;
			position = new Vector3 (outlines[i].GetComponent<RectTransform>().anchoredPosition.x + x, outlines[i].GetComponent<RectTransform>().anchoredPosition.y + y, 0);
			outlines[i].GetComponent<RectTransform>().anchoredPosition = position;
		}
	}

	public void SetAlpha(float alpha){
		FloatingLetter letter;
		for(int i=0; i<letters.Length; i++){
			letter = letters[i].GetComponent<FloatingLetter>();
			letter.Alpha = alpha;

			letter = outlines[i].GetComponent<FloatingLetter>();
			letter.Alpha = alpha;
		}
	}

	public void DestroyText(){
		for(int i=0; i<letters.Length; i++){
			GameObject.Destroy(letters[i]);
			GameObject.Destroy(outlines[i]);
		}
	}

	public void FloatOut(){
		FloatingLetter letter;
		for(int i=0; i<letters.Length; i++){
			letter = letters[i].GetComponent<FloatingLetter>();
			letter.FloatOut();

			letter = outlines[i].GetComponent<FloatingLetter>();
			letter.FloatOut();
		}
	}

	/// <summary>
	/// It is public, so the fixed white/black scheme can be applied again after CreateText.
	/// </summary>
	public void ChangeColor(){
		FloatingLetter letter;
		for(int i=0; i<letters.Length; i++){
			letter = letters[i].GetComponent<FloatingLetter>();
			letter.ChangeColor(Color.white);

			letter = outlines[i].GetComponent<FloatingLetter>();
			letter.ChangeColor(Color.black);
		}
	}
}
