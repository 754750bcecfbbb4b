/*
 * Holds the pet's whole save state and stores it as a BinaryFormatter blob, Base64-encoded,
 * through SecurePlayerPrefs under the key "data". Coins and Malignity are kept multiplied by a
 * random factor, shuffle, which Save picks again on every call. The getters divide that factor
 * back out, and oldGold and oldMalignity keep the divided values. Save also works out age from
 * birthday. Load first writes fresh data if nothing is stored, then copies every field from the
 * deserialized object, with DataBinder allowing only this type.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[System.Serializable]
public class Data{
	/// <summary>
	/// InitData fills the timestamps and birthday from DateTime.Now.Ticks, which counts in units of
	/// 100 ns.
	/// </summary>
	public long eventTimestamp;
	public long lastLoginTimestamp;
	public long hungerTimestamp;
	public long funTimestamp;
	public long curiosityTimestamp;
	public long ratingTimestamp;
	public long birthday;
	public int age;
	public int lastEventAge;
	public int Hunger;
	public int Fun;
	public int Curiosity;
	/// <summary>
	/// This holds coins × shuffle; read it through GetCoins, not directly.
	/// </summary>
	private int Coins;
	public int Life;
	public int Mood;
	private int Malignity;
	private int oldMalignity;
	private int oldGold;
	public int[] eventOrder;
	public int currentStory;
	public int eventsTotal;
	public int[] equippedItems;
	public bool[] unlockedHat;
	public bool[] unlockedFace;
	public bool[] unlockedBody;
	public bool[] unlockedTrousers;
	/// <summary>
	/// Random.Range(1, 5000) with ints gives 1 to 4999, so the divisions by shuffle never divide by
	/// zero once InitData or Save has run.
	/// </summary>
	public int shuffle;

	public Data(){
	}

	void Update () {
	}

	public void Save(){
		
		// The thresholds are 3, 10 and 17 days in ticks; for example, a birthday 5 days ago gives
		// age 1.
		if (System.DateTime.Now.Ticks - birthday > 2592000000000) {
			if (System.DateTime.Now.Ticks - birthday > 8640000000000) {
				if (System.DateTime.Now.Ticks - birthday > 14688000000000) {
					age = 3;
				}
				else {
					age = 2;
				}
			} else {
				age = 1;
			}
		} else {
			age = 0;
		}

		// 99 overrides the age when Life has reached zero.
		if(Life <= 0)
			age = 99;

		int oldShuffle = shuffle;
		shuffle = Random.Range (1, 5000);
		// This rescales to the new factor by dividing out the old one first; with shuffle going
		// from 100 to 250, 3000 becomes 3000 / 100 × 250 = 7500, and GetCoins still returns 30.
		Coins = Coins / oldShuffle * shuffle;
		Malignity = Malignity / oldShuffle * shuffle;
		oldGold = Coins / shuffle;
		oldMalignity = Malignity / shuffle;

		BinaryFormatter bf = new BinaryFormatter();
		MemoryStream stream = new MemoryStream();
		bf.Serialize(stream, this);
		string encrypted = System.Convert.ToBase64String(stream.GetBuffer());
		SecurePlayerPrefs.SetString("data", encrypted, SystemInfo.deviceModel);
	}

	public void Load(){
		// When nothing is stored, InitData(true) ends by calling Save, so the read below gets the
		// new record.
		if(SecurePlayerPrefs.GetString ("data", SystemInfo.deviceModel) == string.Empty){
			InitData(true);
		}
		string encrypted = SecurePlayerPrefs.GetString ("data", SystemInfo.deviceModel);
		byte[] decrypted = System.Convert.FromBase64String(encrypted);
		BinaryFormatter bf = new BinaryFormatter ();
		bf.Binder = new DataBinder ();
		MemoryStream stream = new MemoryStream (decrypted);
		var data = bf.Deserialize (stream) as Data;

		// Arrays are taken by reference from the temporary deserialized object.
		this.eventTimestamp = data.eventTimestamp;
		this.Hunger = data.Hunger;
		this.lastLoginTimestamp = data.lastLoginTimestamp;
		this.hungerTimestamp = data.hungerTimestamp;
		this.funTimestamp = data.funTimestamp;
		this.curiosityTimestamp = data.curiosityTimestamp;
		this.ratingTimestamp = data.ratingTimestamp;
		this.Fun = data.Fun;
		this.Coins = data.Coins;
		this.Life = data.Life;
		this.Mood = data.Mood;
		this.Curiosity = data.Curiosity;
		this.Malignity = data.Malignity;
		this.currentStory = data.currentStory;
		this.eventOrder = data.eventOrder;
		this.equippedItems = data.equippedItems;
		this.unlockedHat = data.unlockedHat;
		this.unlockedFace = data.unlockedFace;
		this.unlockedBody = data.unlockedBody;
		this.unlockedTrousers = data.unlockedTrousers;
		this.birthday = data.birthday;
		this.age = data.age;
		this.lastEventAge = data.lastEventAge;
		this.eventsTotal = data.eventsTotal;
		this.shuffle = data.shuffle;
		this.oldGold = data.oldGold;
		this.oldMalignity = data.oldMalignity;
	}



	/// <summary>
	/// Every change is saved at once, which also picks a new shuffle.
	/// </summary>
	public void ChangeCoins(int delta){
		Coins += delta;
		Save ();
	}

	public int GetCoins (){
		return Coins / shuffle;
	}

	public void DisableOldGold (){
		// This lasts only until the next Save, which sets oldGold again from Coins.
		oldGold = int.MaxValue;
	}

	public void ChangeMalignity(int delta){
		Malignity += delta;
		Save ();
	}

	public void SetMalignity(float perc){
		// Any perc above 1 becomes 0, which wipes Malignity instead of raising it.
		if(1 < perc){
			perc = 0;
		}
		// With shuffle 200 and a stored 10000 (50 real), perc 0.3 gives 15 here and a stored 3000.
		oldMalignity = Mathf.RoundToInt(perc * Malignity / shuffle);
		Malignity = ( shuffle * Mathf.RoundToInt(perc * Malignity / shuffle) );
		Save ();
	}

	public int GetMalignity(){
		return Malignity / shuffle;
	}

	/// <summary>
	/// With allnew false, shuffle, Coins, Malignity, their old copies, eventsTotal and the unlock
	/// arrays are kept; stats, timestamps, Life, currentStory and equipment are reset.
	/// </summary>
	public void InitData(bool allnew){
		//overall
		eventTimestamp = 0;
		lastLoginTimestamp = System.DateTime.Now.Ticks;
		hungerTimestamp = System.DateTime.Now.Ticks;
		funTimestamp = System.DateTime.Now.Ticks;
		curiosityTimestamp = System.DateTime.Now.Ticks;
		birthday = System.DateTime.Now.Ticks;
		// 5 days' worth of ticks from now.
		ratingTimestamp = System.DateTime.Now.Ticks + (5 * 24 * 60 * 60 * (long)10000000);
		age = 0;
		lastEventAge = 0;

		Hunger = 30;
		Fun = 80;
		Curiosity = 90;
		Mood = 0;

		if (allnew) {
			shuffle = Random.Range (1, 5000);
		}

		if (allnew) {
			Malignity = 0 * shuffle;
		}
		if (allnew) {
			oldMalignity = Malignity / shuffle;
		}
		if (allnew) {
			Coins = 30 * shuffle;
		}
		if (allnew) {
			oldGold = Coins / shuffle;
		}
		Life = 100;

		currentStory = 0;

		equippedItems = new int[4];
		// Slots 0 and 1 start at -1 and slots 2 and 3 at item 0; body and trousers item 0 are the
		// only unlocks given below.
		equippedItems [0] = -1;
		equippedItems [1] = -1;
		equippedItems [2] = 0;
		equippedItems [3] = 0;

		if (allnew) {
			eventsTotal = 0;

			unlockedHat = new bool[20];
			unlockedFace = new bool[20];
			unlockedBody = new bool[20];
			unlockedTrousers = new bool[20];

			for(int i=0; i<20; i++){
				unlockedHat[i] = false;
				unlockedFace[i] = false;
				unlockedBody[i] = false;
				unlockedTrousers[i] = false;
			}
			unlockedBody[0] = true;
			unlockedTrousers[0] = true;
		}

		Save ();
	}
}

//only allows the save data type to be read back
class DataBinder : SerializationBinder {
	/// <summary>
	/// Any other type name throws SerializationException, which Load does not catch.
	/// </summary>
	public override System.Type BindToType(string assemblyName, string typeName){
		if(typeName == typeof(Data).FullName){
			return typeof(Data);
		}
		throw new SerializationException("Unexpected type in save data: " + typeName);
	}
}
