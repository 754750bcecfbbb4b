/*
 * Shows one stat, chosen by the whichAttr string, as a bar inside a bubble. Every frame it slides
 * the bar down by 1.6 units per point and colours it with getScale. It reads a placeholder Data
 * until DataManager raises Loaded, then reads the shared data object.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class FillSingleBubble : MonoBehaviour {
	public Image bubbleBar;
	public Image bubbleFrame;
	public String whichAttr;
	private Data Cthulhu;

	private DataManager dm;
	// Use this for initialization
	void Start () {
		Cthulhu = new Data();
		RegisterEvents();
	}
	
	void Loaded(){
		GameObject c = GameObject.Find("Cthulhu");
		dm = c.GetComponent<DataManager>();
		Cthulhu = dm.Cthulhu;
	}
	// Update is called once per frame
	void Update () {
		switch(whichAttr){
		case "fun":
			// A value of 0 leaves the bar at 0 and 100 moves it to -160; at exactly 100 the frame
			// turns red.
			Vector3 v = new Vector3(0,-Cthulhu.Fun*1.6f,0);
			bubbleBar.transform.localPosition = v;
			bubbleBar.color = getScale(Cthulhu.Fun);
			if(Cthulhu.Fun == 100){
				bubbleFrame.color = Color.red;
			}else{
				bubbleFrame.color = Color.white;
			}
			break;
		case "curiosity":
			v = new Vector3(0,-Cthulhu.Curiosity*1.6f,0);
			bubbleBar.transform.localPosition = v;
			bubbleBar.color = getScale(Cthulhu.Curiosity);
			if(Cthulhu.Curiosity == 100){
				bubbleFrame.color = Color.red;
			}else{
				bubbleFrame.color = Color.white;
			}
			break;
		case "hunger":
			v = new Vector3(0,-Cthulhu.Hunger*1.6f,0);
			bubbleBar.transform.localPosition = v;
			bubbleBar.color = getScale(Cthulhu.Hunger);
			if(Cthulhu.Hunger == 100){
				bubbleFrame.color = Color.red;
			}else{
				bubbleFrame.color = Color.white;
			}
			break;
		case "life":
			// Life runs the other way: 100 sits at 0 and 0 at -160. The colour uses 100-Life, so
			// full life reads as 0.
			v = new Vector3(0,(Cthulhu.Life)*1.6f -160f,0);
			bubbleBar.transform.localPosition = v;
			bubbleBar.color = getScale(100-Cthulhu.Life);
			break;
		}
	}
	
	/// <summary>
	/// Bands: 80 and up red, 61-79 orange, 40-60 yellow, below 40 green, exactly 0 blue, all at 0.8
	/// alpha; e.g. 65 gives orange and 60 gives yellow. The checks run in order, so later, narrower
	/// ones overwrite earlier ones.
	/// </summary>
	Color getScale(int number){
		Color returnColor = new Color(0, 0, 0);
		
		
		if(number >= 80){
			returnColor = new Color(1f, 0.22f, 0.21f);
		}
		if(number < 80){
			returnColor = new Color(1f, 0.64f, 0.21f);
		}
		if(number < 61){
			returnColor = new Color(1f, 0.93f, 0.21f);
		}
		if(number < 40){
			returnColor = new Color(0.21f, 1f, 0.21f);
		}
		if(number == 0){
			returnColor = new Color(0.21f, 0.35f, 1f);
		}
		returnColor.a = 0.8f;
		
		return returnColor;
	}
	
	private void RegisterEvents(){
		DataManager.Loaded += new DataManager.LoadAction(Loaded);
	}
	
	void OnDestroy() {
		DataManager.Loaded -= Loaded;
	}
}
