/*
 * Runs the story events. When the save data loads, it parses the CSV story table for the current
 * age and keeps a saved, shuffled order of story indices. StartEvent takes the next story from
 * that order and fills the story, choice and cost texts. ChoiceMade charges the cost, and
 * ProcessChoice rolls for success and applies the matching outcome rows to the saved stats. Loaded
 * must have run before StartEvent or ChoiceMade, since both read resultStr and the order it
 * builds. whichStory carries the shown story from StartEvent to the choice handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventManager : MonoBehaviour {

	/// <summary>
	/// Raised once a choice has been applied; the argument is the last positive malignity gain as
	/// text.
	/// </summary>
	public delegate void EMAction(string malignStr);
	public static event EMAction EventOver;
	/// <summary>
	/// Parsed CSV grid indexed [column, row]. Each story is a block of 18 rows: story text at
	/// column 1 of the first row, then rows for choice labels, costs and success chances in columns
	/// 0-3, then seven success-outcome rows and seven failure-outcome rows.
	/// </summary>
	private string[,] resultStr;
	public Text MainstoryObj;
	public Text ResultObj;
	public Text Choice1;
	public Text Choice2;
	public Text Choice3;
	public Text Choice4;
	public Text Cost1;
	public Text Cost2;
	public Text Cost3;
	public Text Cost4;
	/// <summary>
	/// Filled in order by ProcessChoice, one slot per changed stat, so up to six slots can be used.
	/// </summary>
	public Image[] resultIcons;
	private int whichStory;
	
	private DataManager dm;

	private int currentResultIcon;
	/// <summary>
	/// Only assigned when malignity rises, so otherwise it keeps the value from an earlier event,
	/// or null.
	/// </summary>
	private string malignChange;
	
	// Use this for initialization
	void Start() {
		RegisterEvents();
		GameObject c = GameObject.Find("Cthulhu");
		dm = c.GetComponent<DataManager>();


	}
	
	// Update is called once per frame
	void Update () {

	
	}

	public void Loaded(){
		// Only ages 0-2 have story tables; at later ages nothing is parsed.
		if(dm.Cthulhu.age < 3){
			CSVReader csv = new CSVReader();
			
			TextAsset txtStory = stories[dm.Cthulhu.age];
			resultStr = csv.SplitCsvGrid(txtStory.text);
			
			// A missing order is created unshuffled, so on a first load stories play in table
			// order unless the age check below also fires.
			if(dm.Cthulhu.eventOrder == null){
				FirstStoryOrder();
			}
			
			
			// Entering a new age restarts the sequence and draws a fresh shuffled order for the
			// new table.
			if(dm.Cthulhu.lastEventAge != dm.Cthulhu.age){
				dm.Cthulhu.currentStory = 0;
				dm.Cthulhu.lastEventAge = dm.Cthulhu.age;
				dm.Cthulhu.Save();
				InitStoryOrder();
			}
		}
	}

	public void InitStoryOrder(){

		// Story count is rows/18 with integer division; e.g. 40 rows give 2 stories and the
		// leftover rows are ignored.
		dm.Cthulhu.eventOrder = new int[resultStr.GetLength(1)/18];
		for(int x = 0; x <= resultStr.GetLength(1)/18-1 ; x++){
			dm.Cthulhu.eventOrder[x] = x;
		}
		reshuffle(dm.Cthulhu.eventOrder);
		dm.Cthulhu.Save();
	}
	/// <summary>
	/// Same identity order as InitStoryOrder, but without shuffling.
	/// </summary>
	public void FirstStoryOrder(){
		
		dm.Cthulhu.eventOrder = new int[resultStr.GetLength(1)/18];
		for(int x = 0; x <= resultStr.GetLength(1)/18-1 ; x++){
			dm.Cthulhu.eventOrder[x] = x;
		}
		dm.Cthulhu.Save();
	}

	public void StartEvent(){
		// The story is picked before the index advances. When the index reaches the end, a new
		// shuffle is drawn and it wraps to 0, so each story is shown once per round; e.g. with 3
		// stories, currentStory 2 shows eventOrder[2] and then resets to 0.
		whichStory = dm.Cthulhu.eventOrder[dm.Cthulhu.currentStory];
		dm.Cthulhu.currentStory++;
		if(dm.Cthulhu.currentStory >= dm.Cthulhu.eventOrder.GetLength(0)){
			InitStoryOrder();
			dm.Cthulhu.currentStory = 0;
		}
		dm.Cthulhu.Save();
		
		// Row offsets inside the 18-row block: +0 story text, +1 choice labels, +2 costs; e.g.
		// whichStory 2 reads rows 36, 37 and 38.
		string mstory = resultStr[1, whichStory*18];
		string[] choices = new string[4];
		string[] costs = new string[4];
		
		choices[0] = resultStr[0, whichStory*18+1];
		choices[1] = resultStr[1, whichStory*18+1];
		choices[2] = resultStr[2, whichStory*18+1];
		choices[3] = resultStr[3, whichStory*18+1];
		
		costs[0] = resultStr[0, whichStory*18+2];
		costs[1] = resultStr[1, whichStory*18+2];
		costs[2] = resultStr[2, whichStory*18+2];
		costs[3] = resultStr[3, whichStory*18+2];
		
		MainstoryObj.text = mstory;
		
		Choice1.text = choices[0];
		Choice2.text = choices[1];
		Choice3.text = choices[2];
		Choice4.text = choices[3];
		
		Cost1.text = string.Empty;
		Cost2.text = string.Empty;
		Cost3.text = string.Empty;
		Cost4.text = string.Empty;
		// A cost cell of exactly "0" leaves the label empty, so free choices show no price.
		if(costs[0] != "0"){
			Cost1.text = costs[0];
		}
		if(costs[1] != "0"){
			Cost2.text = costs[1];
		}
		if(costs[2] != "0"){
			Cost3.text = costs[2];
		}
		if(costs[3] != "0"){
			Cost4.text = costs[3];
		}
	}
	
	public void ChoiceMade(int whichChoice){
		
		// Negative choice indices are ignored.
		if(whichChoice >= 0){
			int costs;
			// An empty or unparsable cost reads as 0, which makes the choice free.
			int.TryParse(resultStr[whichChoice, whichStory*18+2], out costs);
			if(dm.Cthulhu.GetCoins() >= costs){
				// The deducted amount is the cost times shuffle, like every coin change in this
				// class.
				dm.Cthulhu.ChangeCoins(-costs * dm.Cthulhu.shuffle);
				ProcessChoice(whichChoice);
			}
			else{
				// Not enough coins: the payment screen is opened through the coin icon and the
				// choice is not applied.
				GameObject.Find("CoinIcon").GetComponent<OpenPayment>().OnMouseDown();
			}
		}
	}

	public void ProcessChoice(int whichChoice){
		currentResultIcon = 0;
		for(int x = 0; x < 3; x++){
			resultIcons[x].enabled = false;
		}
		int risk;
		int resultNum = 0;
		
		// decide if the action is succesful or not
		int.TryParse(resultStr[whichChoice, whichStory*18+3], out risk);
		// Risk is the success chance in percent; 100 or more always succeeds, and a roll of risk
		// or above picks the failure block.
		if(risk < 100){
			// Range(0, 100) returns 0-99, so risk 70 succeeds on rolls 0-69, i.e. 70%. An empty
			// risk cell reads as 0 and always fails.
			int rand = UnityEngine.Random.Range(0, 100);
			if(rand >= risk){
				resultNum = 1;
			}
		}
		
		/// Set result text
		string txtStr = resultStr[whichChoice, whichStory*18+4+(resultNum*7)];
		ResultObj.text = txtStr;
		
		/// ADD Malignity for result
		int attrAdd;
		
		int.TryParse(resultStr[whichChoice, whichStory*18+5+(resultNum*7)], out attrAdd);
		
		int malignityPoint = 100;

		///Mood
		dm.Cthulhu.Mood = 100;
		// With Mood fixed at 100 the mood factor is 1.5. So attrAdd 8 gives 100*1.5*(8/14+3/7) =
		// 150, attrAdd 0 gives 64 and attrAdd -6 gives 0; the change is applied even when attrAdd
		// is 0.
		malignityPoint =  Mathf.RoundToInt(malignityPoint * ((dm.Cthulhu.Mood + 50f)/100f)  * (attrAdd/14f + 3/7f));
		dm.Cthulhu.ChangeMalignity(malignityPoint*dm.Cthulhu.shuffle);
		
		// Only a positive attrAdd records the text and shows an icon.
		if(attrAdd > 0){
			malignChange = malignityPoint.ToString();
			resultIcons[currentResultIcon].enabled = true;
			resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/malignity_plus", typeof(Sprite));
			currentResultIcon++;
		}

		// The callback ignores whether the report succeeded.
		Social.ReportScore(dm.Cthulhu.GetMalignity(), "YOUR_MALIGNITY_LEADERBOARD_ID", (bool success) => {
		});

		/// ADD Life for result
		int.TryParse(resultStr[whichChoice, whichStory*18+6+(resultNum*7)], out attrAdd);
		// Life is capped at 100 after the change but not floored. A value of 0 or below loads the
		// death scene, and the remaining steps of this method still run.
		dm.Cthulhu.Life = dm.Cthulhu.Life + attrAdd;
		if(attrAdd != 0){
			resultIcons[currentResultIcon].enabled = true;
			if(attrAdd > 0){
				resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/life_plus", typeof(Sprite));
			}
			if(attrAdd < 0){
				resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/life_minus", typeof(Sprite));
			}
			currentResultIcon++;
		}
		if(dm.Cthulhu.Life > 100){
			dm.Cthulhu.Life = 100;
		}
		if(dm.Cthulhu.Life <= 0){
			Application.LoadLevel("death");
		}
		/// ADD Hunger for result
		int.TryParse(resultStr[whichChoice, whichStory*18+7+(resultNum*7)], out attrAdd);
		// Hunger, Fun and Curiosity are clamped to 0-100; a rise shows the *_minus sprite and a
		// fall the *_plus one.
		dm.Cthulhu.Hunger = dm.Cthulhu.Hunger + attrAdd;
		if(dm.Cthulhu.Hunger > 100){
			dm.Cthulhu.Hunger = 100;
		}
		if(dm.Cthulhu.Hunger < 0){
			dm.Cthulhu.Hunger = 0;
		}
		if(attrAdd != 0){
			resultIcons[currentResultIcon].enabled = true;
			if(attrAdd > 0){
				resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/hunger_minus", typeof(Sprite));
			}
			if(attrAdd < 0){
				resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/hunger_plus", typeof(Sprite));
			}
			currentResultIcon++;
		}
		
		/// ADD Fun for result
		int.TryParse(resultStr[whichChoice, whichStory*18+8+(resultNum*7)], out attrAdd);
		dm.Cthulhu.Fun = dm.Cthulhu.Fun + attrAdd;
		if(dm.Cthulhu.Fun > 100){
			dm.Cthulhu.Fun = 100;
		}
		if(dm.Cthulhu.Fun < 0){
			dm.Cthulhu.Fun = 0;
		}
		if(attrAdd != 0){
			resultIcons[currentResultIcon].enabled = true;
			if(attrAdd > 0){
				resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/fun_minus", typeof(Sprite));
			}
			if(attrAdd < 0){
				resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/fun_plus", typeof(Sprite));
			}
			currentResultIcon++;
		}

		/// ADD Curiosity for result
		int.TryParse(resultStr[whichChoice, whichStory*18+9+(resultNum*7)], out attrAdd);
		dm.Cthulhu.Curiosity = dm.Cthulhu.Curiosity + attrAdd;
		if(dm.Cthulhu.Curiosity > 100){
			dm.Cthulhu.Curiosity = 100;
		}
		if(dm.Cthulhu.Curiosity < 0){
			dm.Cthulhu.Curiosity = 0;
		}
		if(attrAdd != 0){
			resultIcons[currentResultIcon].enabled = true;
			if(attrAdd > 0){
				resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/curiosity_minus", typeof(Sprite));
			}
			if(attrAdd < 0){
				resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/curiosity_plus", typeof(Sprite));
			}
			currentResultIcon++;
		}
		
		/// ADD Gold for result
		int.TryParse(resultStr[whichChoice, whichStory * 18 + 10 + (resultNum * 7)], out attrAdd);
		dm.Cthulhu.DisableOldGold();
		dm.Cthulhu.ChangeCoins(attrAdd * dm.Cthulhu.shuffle);
		// Offsets a negative balance after the gold change; the amount is scaled by shuffle like
		// the other coin changes.
		if(dm.Cthulhu.GetCoins() < 0){
			dm.Cthulhu.ChangeCoins(-dm.Cthulhu.GetCoins() * dm.Cthulhu.shuffle);
		}
		// The gold icon does not advance currentResultIcon, since it is the last slot used.
		if(attrAdd != 0){
			resultIcons[currentResultIcon].enabled = true;
			if(attrAdd > 0){
				resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/gold_plus", typeof(Sprite));
			}
			if(attrAdd < 0){
				resultIcons[currentResultIcon].sprite = (Sprite)Resources.Load("Textures/gold_minus", typeof(Sprite));
			}
		}
		
		// Save runs before the achievement checks. Each achievement is checked against an exact
		// count, so it is reported once, as eventsTotal reaches 1, 3, 10 and 30.
		dm.Cthulhu.eventsTotal++;
		dm.Cthulhu.Save();
		if(dm.Cthulhu.eventsTotal == 1){
			Social.ReportProgress("YOUR_FIRST_EVENT_ACHIEVEMENT_ID", 100.0f, (bool success) => {
	        });
		}
		if(dm.Cthulhu.eventsTotal == 3){
			Social.ReportProgress("YOUR_THIRD_EVENT_ACHIEVEMENT_ID", 100.0f, (bool success) => {
	        });
		}
		if(dm.Cthulhu.eventsTotal == 10){
			Social.ReportProgress("YOUR_TENTH_EVENT_ACHIEVEMENT_ID", 100.0f, (bool success) => {
	        });
		}
		if(dm.Cthulhu.eventsTotal == 30){
			Social.ReportProgress("YOUR_THIRTIETH_EVENT_ACHIEVEMENT_ID", 100.0f, (bool success) => {
	        });
		}
		// EventOver needs at least one subscriber here; with none, the invocation throws
		// NullReferenceException.
		EventOver(malignChange);
	}

	/// <summary>
	/// Fisher-Yates in place: Range(int, int) excludes the upper bound, so r runs t..Length-1 and
	/// each ordering is equally likely.
	/// </summary>
	void  reshuffle(int[] texts)
	{
		// Knuth shuffle algorithm :: courtesy of Wikipedia :)
		for (int t = 0; t < texts.Length; t++ )
		{
			int tmp = texts[t];
			int r = UnityEngine.Random.Range(t, texts.Length);
			texts[t] = texts[r];
			texts[r] = tmp;
		}
	}

	/// <summary>
	/// These events are static, so the handlers stay attached until OnDestroy removes them; without
	/// that, a destroyed manager would still be called.
	/// </summary>
	private void RegisterEvents(){
		Scheduler.EventStarts += new Scheduler.EventAction2(StartEvent);
		EventChoice.ChoiceMade += new EventChoice.ChoiceAction(ChoiceMade);
		DataManager.Loaded += new DataManager.LoadAction(Loaded);
		
	}
	
	void OnDestroy() {
		Scheduler.EventStarts -= StartEvent;
		EventChoice.ChoiceMade -= ChoiceMade;
		DataManager.Loaded -= Loaded;
	}

	/// <summary>
	/// Story tables indexed by age; Loaded reads entries 0-2.
	/// </summary>
	public TextAsset[] stories;
}
