/*
 * A swipe-to-throw mini-game. A touch swipe pushes the ball's rigidbody, and hitting the object
 * named Cthulhu pays coins and extends a hit streak. About two seconds after each throw the ball
 * is reset; a throw that misses ends the streak, reports it and costs 20 Fun. When Fun reaches 0
 * the character submerges and play stops. A first-run tutorial replaces the first miss with a
 * chain of Invoke steps ending in a tap prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlingBall : MonoBehaviour {
	private Vector3 startPos;
	private Vector3 endPos;
	private Vector3 flingVec;
	/// <summary>
	/// DateTime ticks of the last throw; Update measures the reset delay from it.
	/// </summary>
	private long timeStamp;
	private bool startCounting;
	/// <summary>
	/// Whether a throw is currently accepted.
	/// </summary>
	private bool enabl;
	private int hitCount;
	
	/// <summary>
	/// Set by the first Cthulhu contact of a throw, so each throw pays once and the reset knows the
	/// streak continues.
	/// </summary>
	private bool wasHit;
	private DataManager dm;
	private Data Cthulhu;
	
	
	private Vector3 savedPosition;
	/// <summary>
	/// While set, LateUpdate pins x and z to savedPosition and keeps only the animated y.
	/// </summary>
	private bool overWriteAni;
	
	private bool waitForTab;
	private CreateFloatingText waitTxt;

	private bool tutorial;

	public TextMesh hitCounter;
	public GameObject CthulhuObj;

	public GameObject letterPrefab;
	public GameObject letterPrefabDown;
	public GameObject fountain;
	public Image pling;
	public Canvas canvas;
	public Button backButton;
	public GameObject Help;

	public GameObject[] tutorialFill;
	public GameObject tutorialBubble;
	public GameObject tutorialHitText;
	public GameObject tutorialPanel;

	// Use this for initialization
	void Start () {
		Cthulhu = new Data();
		RegisterEvents();
		waitTxt = new CreateFloatingText();

		// Tutorial runs hide the back button and arm the tutorial path for the first miss.
		if(PlayerPrefs.GetInt("tutorial") == 1){
			backButton.gameObject.SetActive(false);
			tutorial = true;
			
		}
	}
	
	void Loaded(){
		GameObject c = GameObject.Find("Cthulhu");
		dm = c.GetComponent<DataManager>();
		Cthulhu = dm.Cthulhu;
		
		CthulhuObj.GetComponent<Animation>()["player_leftright"].speed = 0.3f;
		
		// A zero "fun" pref shows help first, and throwing waits for CloseHelp's event; otherwise
		// throwing is enabled after 1 s.
		if(PlayerPrefs.GetInt("fun") == 0){
			Help.SetActive(true);
		}else{
			Invoke("EnableGame", 1f);
		}
	}
	
	void  HidePling (){
		pling.gameObject.SetActive(false);
	}

	void LateUpdate(){
		if (overWriteAni) {
			// LateUpdate runs after animations are applied, so the submerge clip keeps control of
			// height while the horizontal position stays fixed.
			savedPosition.y = CthulhuObj.transform.position.y;
			
			CthulhuObj.transform.position = savedPosition; 
		} 
	}
	// Update is called once per frame
	void Update () {
		hitCounter.text = "Hits: "  + hitCount;
		
		long diff = System.DateTime.Now.Ticks - timeStamp;
		// Ticks are 100 ns, so dividing by 10^7 gives whole seconds. Because diff is an integer,
		// diff > 1.5 holds only from 2 s; e.g. 1.9 s gives 1 and no reset yet.
		diff = diff / 1000 / 10000;
		
		if(startCounting && diff > 1.5f){
			transform.position = new Vector3(-0.190f, 2.240f, -3.150f);
			
			startCounting = false;
			GetComponent<Rigidbody>().velocity = Vector3.zero;
			GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			
			enabl = true;
			// No contact during this throw, so the streak ends.
			if(!wasHit){
				Social.ReportScore(hitCount, "YOUR_FISHING_LEADERBOARD_ID", (bool success) => {
					
				});
				hitCount = 0;
				backButton.interactable = true;
				
				if(tutorial){
					gameObject.GetComponent<Renderer>().enabled = false;
					CthulhuObj.GetComponent<Animation>()["player_leftright"].speed = 0f;
					tutorialHitText.SetActive(false);
					backButton.interactable = false;
					Invoke("MoveBubble", 1f);
					
					tutorial = false;
					enabl = false;
					startCounting = false;
				}
				else{
					// Each missed throw costs 20 Fun, floored at 0, and slows the character back
					// to its base speed.
					Cthulhu.Fun = Cthulhu.Fun - 20;
					if(Cthulhu.Fun < 0){
						Cthulhu.Fun = 0;
					}
					pling.gameObject.SetActive(true);
					pling.CrossFadeAlpha(0f, 0.5f, true);
					Invoke("HidePling", 0.5f);
					
					Cthulhu.Save();
					
					CthulhuObj.GetComponent<Animation>()["player_leftright"].speed = 0.3f;
				}
				// Out of Fun: the horizontal position is frozen for the submerge clip, blinking
				// stops, throwing is disabled and the back button is shown.
				if(Cthulhu.Fun == 0){
					Animation ani = CthulhuObj.GetComponent<Animation>();
					savedPosition = CthulhuObj.transform.position;
					ani.Stop("player_leftright");
					overWriteAni = true;
					ani.Play("submerge");
					
					CthulhuObj.GetComponentInChildren<blinking>().StopBlinking();
					
					CreateFloatingText fTxt = new CreateFloatingText();
					fTxt.CreateText("Cthulhu is tired!", 0.7f, letterPrefab, canvas);
					fTxt.FadeIn(0.5f);
					fTxt.StartFloating(1f);
					backButton.gameObject.SetActive(true);
					backButton.GetComponent<Animation>().Play();
					enabl = false;
					
				}
			}
			
		}
		foreach (Touch touch in UnityEngine.Input.touches) {
			
			if (!waitForTab && touch.phase == TouchPhase.Began) {
				
				// Positions are normalised by screen size and scaled to 0-700, so swipe strength
				// does not depend on resolution.
				Vector3 p = new Vector3(touch.position.x/Screen.width,touch.position.y/Screen.height,0);
				startPos = 700.0f * p;
				
				
			}
			else if (!waitForTab && touch.phase == TouchPhase.Ended) {
				Vector3 p = new Vector3(touch.position.x/Screen.width,touch.position.y/Screen.height,0);
				endPos = 700.0f * p;
				
				flingVec = endPos - startPos;
				// Only upward swipes longer than 25 units, about 3.6% of the screen height, throw.
				// The vertical swipe length becomes forward force, and the upward force is fixed
				// at 100.
				if(enabl && flingVec.y > 25){
				flingVec.z = flingVec.y;
				flingVec.y = 100;
				GetComponent<Rigidbody>().AddForce(flingVec);
				backButton.interactable = false;
				startCounting = true;
				wasHit = false;
				enabl = false;
				timeStamp = System.DateTime.Now.Ticks;
					if(GameObject.Find("Swipe") != null){
						GameObject.Find("Swipe").SetActive(false);
					}
				}
			}
			// During the tap prompt, swipes are ignored and any finished touch resumes play.
			if(waitForTab && touch.phase == TouchPhase.Ended){
				ResetTutorial();	
			}
		}
	}
	
	/// <summary>
	/// Tutorial chain after the first miss: MoveBubble, then FillBubble 1.5 s later, ShowPanel 2 s
	/// after that, and WaitForTab 1 s after that. In the editor, ResetTutorial also fires 3 s after
	/// ShowPanel.
	/// </summary>
	void MoveBubble(){
		tutorialBubble.GetComponent<Animation>().Play();
		
		Invoke("FillBubble", 1.5f);
	}
	
	void FillBubble(){
		tutorialFill[0].SetActive(true);
		tutorialFill[1].SetActive(false);
		
		Invoke("ShowPanel", 2f);
	}

	void ShowPanel(){
		tutorialFill[0].GetComponent<Image>().color = new Color(0.21f, 1f, 0.21f, 0.8f);
		tutorialPanel.SetActive(true);
		
		Invoke("WaitForTab",1f);
		if(Application.isEditor){
			Invoke("ResetTutorial", 3);
		}
	}
	void ResetTutorial(){
		waitTxt.DestroyText();
		tutorialHitText.SetActive(true);
		CthulhuObj.GetComponent<Animation>()["player_leftright"].speed = 0.3f;
		tutorialFill[0].SetActive(false);
		tutorialFill[1].SetActive(true);
		tutorialPanel.SetActive(false);
		// Rewinds the bubble clip to its start and holds it there with speed 0.
		tutorialBubble.GetComponent<Animation>()["bubble_move"].time = 0;
		tutorialBubble.GetComponent<Animation>().Play();
		tutorialBubble.GetComponent<Animation>()["bubble_move"].speed = 0;
		gameObject.GetComponent<Renderer>().enabled = true;
		
		// The tutorial miss is charged here, 20 Fun floored at 0, as a normal miss would be.
		Cthulhu.Fun = Cthulhu.Fun - 20;
		if(Cthulhu.Fun < 0){
			Cthulhu.Fun = 0;
		}
		Cthulhu.Save();
		waitForTab = false;
		
		enabl = true;
		
	}
	
	void WaitForTab(){
		waitTxt.CreateText("-Tap to continue-", 0.65f, letterPrefabDown, canvas);
		waitTxt.FadeIn(0.8f);
		waitTxt.Move(0, 400);
		waitTxt.StartFloating(1f);
		waitForTab = true;
		
	}

	/// <summary>
	/// Throwing is only enabled with Fun left, so closing help at 0 Fun keeps the game off.
	/// </summary>
	void  EnableGame (){
		if(dm.Cthulhu.Fun > 0){
			enabl = true;
		}
	}
	
	void DisableGame (){
		enabl = false;
	}
	void OnTriggerEnter (Collider other){
		if(other.gameObject.name == "Cthulhu" && wasHit == false){
			// Pays 3 plus 2 per earlier hit, with the earlier hits capped at 8: first hit 3, fifth
			// hit 11, ninth onward 19.
			int coinsToAdd = 3 + (2*Mathf.Min(hitCount, 8));
			Cthulhu.ChangeCoins(coinsToAdd * Cthulhu.shuffle);
			
			Vector3 fountainPos = gameObject.transform.position;
			fountain.transform.position = fountainPos;
			ParticleSystem part = fountain.GetComponent<ParticleSystem>();
			part.Emit(coinsToAdd);
			hitCount++;
			// Each hit speeds the character's side-to-side motion by 0.2 while it is below 2.5.
			if(CthulhuObj.GetComponent<Animation>()["player_leftright"].speed < 2.5f){
			CthulhuObj.GetComponent<Animation>()["player_leftright"].speed = CthulhuObj.GetComponent<Animation>()["player_leftright"].speed + 0.2f;
			}
			
			wasHit = true;
			SoundPlayer sound = (SoundPlayer)ScriptableObject.CreateInstance("SoundPlayer");
			sound.Init("ball", true);
			
			SoundPlayer coinSound = (SoundPlayer)ScriptableObject.CreateInstance("SoundPlayer");
			coinSound.Init("coins", true);
		}
		if(other.gameObject.name == "WaterProDaytime"){
			SoundPlayer sound = (SoundPlayer)ScriptableObject.CreateInstance("SoundPlayer");
			sound.Init("splash", true);
		}
	}
	
	/// <summary>
	/// In the editor, a click throws with a fixed forward force of 400 instead of a swipe.
	/// </summary>
	void OnMouseDown () {
		if(Application.isEditor && enabl){
			GetComponent<Rigidbody>().AddForce(0f, 0f, 400f);
			
			timeStamp = System.DateTime.Now.Ticks;
			startCounting = true;
			wasHit = false;
			if(GameObject.Find("Swipe") != null){
				GameObject.Find("Swipe").SetActive(false);
			}
		}
	}
	/// <summary>
	/// Handlers on static events must be removed in OnDestroy, or a destroyed instance would still
	/// be called.
	/// </summary>
	private void RegisterEvents(){
		DataManager.Loaded += new DataManager.LoadAction(Loaded);
		
		CloseHelp.Closed += new CloseHelp.HelpAction(EnableGame);
		ShowHelp.Opened += new ShowHelp.HelpAction(DisableGame);
		
	}
	
	void OnDestroy() {
		DataManager.Loaded -= Loaded;
		CloseHelp.Closed -= EnableGame;
		ShowHelp.Opened -= DisableGame;
	}
}
