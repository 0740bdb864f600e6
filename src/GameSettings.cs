/*
 * Keeps the game's persistent state. On Awake it fixes the frame rate at 30, keeps the screen
 * awake and turns off the Unity logger, so the Debug.Log calls below print nothing. Start loads
 * the save, and pause or quit writes it back. Every key and value goes through AESKrypto.Encrypt
 * before it is stored in PlayerPrefs as a string, and through Decrypt when read. The whole save is
 * one SaveData object serialized under "savedata": SaveAll fills it from the Stats, GameController
 * and AchievementsManager singletons, and LoadAll pushes it back into them.
 */
using UnityEngine;

public class GameSettings : Singleton<GameSettings>
{

	public SaveData data;


	// Use this for initialization
	void Awake()
	{

		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Debug.logger.logEnabled = false;
	}
	void Start()
	{
		LoadAll();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		// Saves only once data.firstStart is false; LoadAll clears it on a first start before its
		// own save.
		if(!data.firstStart) SaveAll ();
	}

	void OnApplicationQuit()
	{
		// In the editor, quitting saves twice: once through the pause handler when firstStart is
		// false, and once unconditionally.
		OnApplicationPause(true);
		if (Application.isEditor) SaveAll ();
	}


	/// <summary>
	/// The key is encrypted too, so a read finds its entry only if Encrypt turns the same key into
	/// the same text every time. With hasDefaultValue, PlayerPrefs returns defaultValue itself for
	/// a missing key, and that raw string is parsed without decrypting. Example: no entry with
	/// defaultValue "5" gives 5. A failed parse leaves val at 0.
	/// </summary>
	public int GetIntValue(string stringKey, bool hasDefaultValue = false, string defaultValue = "0")
	{
		int val = 0;

		if (hasDefaultValue)
		{
			string value = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
			if (value.Equals(defaultValue))
			{
				int.TryParse(defaultValue, out val);
			}
			else
			{
				int.TryParse(new AESKrypto().Decrypt(value), out val);
			}
		}
		else
		{
			int.TryParse(new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey))), out val);
		}


		return val;
	}
	
	/// <summary>
	/// Same lookup as GetIntValue. The default "0" does not parse as a bool, so it reads as false.
	/// </summary>
	public bool GetBoolValue(string stringKey, bool hasDefaultValue = false, string defaultValue = "0")
	{
		bool val = false;
		
		if (hasDefaultValue)
		{
			string value = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
			
			if (value.Equals(defaultValue))
			{
				bool.TryParse(defaultValue, out val);
			}
			else
			{
				bool.TryParse(new AESKrypto().Decrypt(value), out val);
			}
		}
		else
		{
			bool.TryParse(new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey))), out val);
		}
		
		
		
		return val;
	}

	public float GetFloatValue(string stringKey, bool hasDefaultValue = false, string defaultValue = "0")
	{
		float val = 0f;

		if (hasDefaultValue)
		{
			string value = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);
			
			if (value.Equals(defaultValue))
			{
				float.TryParse(defaultValue, out val);
			}
			else
			{
				float.TryParse(new AESKrypto().Decrypt(value), out val);
			}
		}
		else
		{
			float.TryParse(new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey))), out val);
		}
		
		
		
		return val;
	}

	/// <summary>
	/// A read equal to defaultValue is returned as is, which lets LoadAll treat "-1" as "nothing
	/// saved".
	/// </summary>
	public string GetStringValue(string stringKey, bool hasDefaultValue = false, string defaultValue = "-1")
	{

		if (hasDefaultValue)
		{
			string value = PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey), defaultValue);

			if (value.Equals(defaultValue))
			{
				return defaultValue;
			}
			else
			{
				return new AESKrypto().Decrypt(value);
			}
		}
		else
		{
			return new AESKrypto().Decrypt(PlayerPrefs.GetString(new AESKrypto().Encrypt(stringKey)));
		}
	}
	
	/// <summary>
	/// Each setter stores the value's ToString text, encrypted, under the encrypted key. The data
	/// reaches disk when SaveAll calls PlayerPrefs.Save.
	/// </summary>
	public void SetIntValue(string stringKey, int value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value.ToString()));
	}
	
	public void SetBoolValue(string stringKey, bool value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value.ToString()));
	}

	public void SetFloatValue(string stringKey, float value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value.ToString()));
	}

	public void SetStringValue(string stringKey, string value)
	{
		PlayerPrefs.SetString(new AESKrypto().Encrypt(stringKey), new AESKrypto().Encrypt(value));
	}


	public void SaveAll()
	{
		Debug.Log("Save All");
		// The running score is folded into the best score first, so saving mid-game keeps a new
		// record.
		if (Singleton<GameController>.Instance.CurrentScore > Singleton<Stats>.Instance.bestScore)
			Singleton<Stats>.Instance.bestScore = Singleton<GameController>.Instance.CurrentScore;

		data.bestScore = Singleton<Stats>.Instance.bestScore;
		data.throwsTotal = Singleton<Stats>.Instance.throwsTotal;
		data.caughtTotal = Singleton<Stats>.Instance.caughtTotal;
		data.caughtRate = Singleton<Stats>.Instance.caughtRate;
		data.caughtNice = Singleton<Stats>.Instance.caughtNice;
		data.caughtGreat = Singleton<Stats>.Instance.caughtGreat;
		data.caughtExcellent = Singleton<Stats>.Instance.caughtExcellent;
		data.totalPercent = Singleton<Stats>.Instance.totalPercent;
		data.totalPoints = Singleton<Stats>.Instance.totalPoints;

		// The loop uses the manager's count as an index into data.achievements, so that array must
		// be at least as long; LoadAll sizes or resizes it to match.
		for (int i = 0; i < Singleton<AchievementsManager>.Instance.achievements.Count; i++)
		{
			data.achievements[i].value = Singleton<AchievementsManager>.Instance.achievements[i].GetProgress();
			data.achievements[i].completed = Singleton<AchievementsManager>.Instance.achievements[i].CheckCompleted();
		}

		// The whole state goes into one encrypted entry, and PlayerPrefs.Save writes it to disk at
		// once.
		SetStringValue("savedata", Serializer.SerializeObject(data));

		PlayerPrefs.Save();
	}
	
	public void LoadAll()
	{
		string saveData = GetStringValue("savedata", true, "-1");
		
		if (saveData.Equals ("-1")) 
		{ //first start
			Debug.Log("Load All First start");
			// A first start builds an empty save sized to the current achievement list, starts
			// menu music and saves at once, so the next launch takes the load branch.
			data = new SaveData();
			data.achievements = new SL_Achievement[Singleton<AchievementsManager>.Instance.achievements.Count];
			data.firstStart = false;
			Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu);
			SaveAll();
		}
		else
		{

			Debug.Log("Load All");
			data = Serializer.DeserializeObject<SaveData>(saveData);

			// Grows a save that was written when there were fewer achievements. Example: 5 saved
			// and 7 in the manager give len 2 and a new length of 7, with two default entries.
			if(data.achievements.Length < Singleton<AchievementsManager>.Instance.achievements.Count)
			{
				int len = Singleton<AchievementsManager>.Instance.achievements.Count - data.achievements.Length;
				System.Array.Resize(ref data.achievements, data.achievements.Length+len);
			}
			
			// The loop stops at the shorter of the saved length and the manager's count, so entries
			// of removed achievements are skipped.
			for (int i = 0; i < data.achievements.Length && i < Singleton<AchievementsManager>.Instance.achievements.Count; i++) 
			{
				Singleton<AchievementsManager>.Instance.achievements[i].SetProgress(data.achievements[i].value);
				if(data.achievements[i].completed) Singleton<AchievementsManager>.Instance.achievements[i].SetCompleted();
			}

			Singleton<Stats>.Instance.bestScore = data.bestScore;
			Singleton<Stats>.Instance.throwsTotal = data.throwsTotal;
			Singleton<Stats>.Instance.caughtTotal = data.caughtTotal;
			Singleton<Stats>.Instance.caughtRate = data.caughtRate;
			Singleton<Stats>.Instance.caughtNice = data.caughtNice;
			Singleton<Stats>.Instance.caughtGreat = data.caughtGreat;
			Singleton<Stats>.Instance.caughtExcellent = data.caughtExcellent;
			Singleton<Stats>.Instance.totalPercent = data.totalPercent;
			Singleton<Stats>.Instance.totalPoints = data.totalPoints;

			if(data.options.music)
			{
				Singleton<SoundManager>.Instance.PlaySource(SoundManager.Sources.menu);
			}
			else
			{
				// With music off, the sound manager is disabled and GameController.SetMusicButton
				// is called with true.
				Singleton<SoundManager>.Instance.Disable();
				Singleton<GameController>.Instance.SetMusicButton(true);
			}
		}
	}
}
