/*
 * Keeps the player profile and option flags, fills in first-run defaults, and stores each as JSON
 * in PlayerPrefs under its own key. The profile can also be handed over as a JSON string for cloud
 * storage. A cloud string is written into the profile key first and then parsed like a local load.
 */
using System.Collections.Generic;
using UnityEngine;
using GameDataEditor;

[System.Serializable]
public class UserData
{
	public string NickName;
	
	public int bestScore;
	public int bestKill;
	public int lastScore;
	public int lastKill;
	
	public int coin;
	
	public List<string> skinList = new List<string>();
	public string equipSkin;

	public bool isGameCenterLogin;
	
	public bool isAds;

	// rate us
	public bool isRate;
	public int ratePlayCount;
	public bool isRateClick;

}

[System.Serializable]
public class OptionData
{
	public bool isStart;
	public bool isBGM;
	public bool isSFX;
}

[System.Serializable]
public class SkinData
{
	public List<string> list = new List<string>();
}

public class GameData
{
	public const string KEY_USER   = "key_user";
	public const string KEY_OPTION = "key_option";

	public UserData userData = new UserData();
	public OptionData optionData = new OptionData();

	#region Initialization
	/// <summary>
	/// Returns true when any default had to be filled in. isStart marks that the sound and ads
	/// defaults were applied once, so they are not forced on again later.
	/// </summary>
	public bool Initialization()
	{
		bool changed = false;
		
		if (string.IsNullOrEmpty(userData.NickName))
		{
			userData.NickName = "TRON";
			changed = true;
		}
		
		if (Util.IsNullOrEmpty(userData.skinList))
		{
			userData.skinList.Add("skin1");
			changed = true;
		}

		if (string.IsNullOrEmpty(userData.equipSkin))
		{
			// The equipped skin holds the sprite name read from the skin1 entry, not the key
			// itself.
			GDESkinData skin = new GDESkinData("skin1");
			userData.equipSkin = skin.spriteName;
			changed = true;
		}
		
		if (optionData.isStart == false)
		{
			optionData.isStart = true;
			optionData.isSFX   = true;
			optionData.isBGM   = true;
			userData.isAds = true;
			changed = true;
		}

		return changed;
	}
	#endregion Initialization

	#region Save and Load Data
	public void SaveData()
	{
		Save(KEY_USER, userData);
		Save(KEY_OPTION, optionData);
	}

	public void LoadData()
	{
		// Load leaves an object unchanged when its key is missing or empty, so the in-memory
		// defaults survive a first run.
		Load<UserData>(KEY_USER, ref userData);
		Load<OptionData>(KEY_OPTION, ref optionData);
	}
	
	private void Save(string key, object obj)
	{
		string jsonText = JsonUtility.ToJson(obj);
		
		if (string.IsNullOrEmpty(jsonText))
		{
			Debug.Log("Not Serialize // " + key);
			return;
		}
		
		PlayerPrefs.SetString(key, jsonText);
	}

	private bool Load<T>(string key, ref T t)
	{
		string jsonText = PlayerPrefs.GetString(key);
		
		if (string.IsNullOrEmpty(jsonText))
		{
			return false;
		}
		
		t = JsonUtility.FromJson<T>(jsonText);
		
		return true;
	}

	public void LoadFromCloud(string context)
	{
		// An empty context replaces the stored profile with an empty string but leaves userData in
		// memory as it was.
		PlayerPrefs.SetString(KEY_USER, context);
		Load<UserData>(KEY_USER, ref userData);
	}
	
	public string SaveToCloudJson()
	{
		string jsonText = JsonUtility.ToJson(userData);
		
		if (string.IsNullOrEmpty(jsonText))
		{
			Debug.Log("Not Serialize // ");
			return string.Empty;
		}

		return jsonText;
	}
	#endregion Save and Load
}
