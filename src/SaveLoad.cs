using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;

/**
 * All data will save into user data file. Access save and load services in static class SaveLoad.
 */
public static class SaveLoad {
	/// <summary>
	/// Joined to persistentDataPath, so it must keep its leading slash.
	/// </summary>
	private static string fileName = "/ud.bin";

	/// <summary>
	/// Deserialization only allows the UserData type; any other type name in the stream throws
	/// instead of being created.
	/// </summary>
	private sealed class UserDataBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName) {
			if (typeName == typeof(UserData).FullName) {
				return typeof(UserData);
			}
			throw new SerializationException("Unexpected type in save data: " + typeName);
		}
	}

	public static void Save() {
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create overwrites any existing save file. A failure in Serialize leaves the file
		// partly written, and the stream is closed all the same.
		FileStream file = File.Create(Application.persistentDataPath + fileName);
		try {
			UserData data = User.Instance.SaveData();
			bf.Serialize(file, data);
		} finally {
			file.Close();
		}
	}

	public static UserData Load() {
		UserData data = null;
		Debug.Log("LoadPath:" + Application.persistentDataPath + fileName);

		if (File.Exists(Application.persistentDataPath + fileName)) {
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new UserDataBinder();
			FileStream file = File.Open(Application.persistentDataPath + fileName, FileMode.Open);

			// A corrupt file or an unexpected type throws here; the exception is not caught in
			// this method, and the stream is closed all the same.
			try {
				data = (UserData)bf.Deserialize(file);
			} finally {
				file.Close();
			}
		} else {
			// first login
			data = CreateDefaultUserData();
			// Install tracking fires only when no save file exists, which also happens after
			// DeleteLocalDataFile.
			Tracker.Instance.TrackInstall();
		}
		
		return data;
	}

	/**
	 * delete local data file
	 */
	public static bool DeleteLocalDataFile() {
		string dataPath = Application.persistentDataPath + fileName;
		if (File.Exists(dataPath)) {
			Debug.Log("DeleteLocalDataFile:" + dataPath);
			File.Delete(dataPath);
			return true;
		}
		return false;
	}

	private static UserData CreateDefaultUserData() {
		GlobalConfig glConfig = Config.Get<GlobalConfig>();
		
		UserData data = new UserData();
		data.coins = (ulong)glConfig.coins;
		data.diamonds = glConfig.diamonds;
		data.lives = glConfig.lives;
		data.weaponPieces = (ulong)glConfig.weaponPieces;
		
		data.gameLevel = 1;
		data.gameStage = 1;
		data.heroLevel = 1;
		data.fairyLevel = 1;
        data.towerLevel = 1;

		data.sfx = true;
		data.bgm = true;
		data.lastLifeUpdatedTime = Helper.GetUTCTimestamp();
		data.lastFreeCoinsTime = 0;
		data.lastLoginTime = Helper.GetUTCTimestamp();
		data.lastLogoutTime = 0;
		data.todayOnlineTime = 0;
		data.lastDailyDiamondAwardTime = 0;

		// Null dictionary strings deserialize to empty dictionaries, meaning no weapons, skills or
		// level records yet.
		data.currentWeapon = -1;
		data.weaponLevels = null;
		data.skillLevels = null;
		data.levelPassRecords = null;

		return data;
	}

	/**
	 * Serialize Dictionary
	 * @param dict 
	 * @return serialized string
	 */
	public static string SerializeIntDictionary<T>(Dictionary<T, int> dict) {
		string source = string.Empty;
		foreach (var item in dict) {
			if (source.Length > 0) {
				source += ",";
			}
			source += (int)(System.Object)item.Key + "," + item.Value;
		}
		return source;
	}

	/**
	 * DeserializeIntDictionary by source
	 * @param source 
	 * @return deserialized dict
	 */
	public static Dictionary<T, int> DeserializeIntDictionary<T>(string source) {
		Dictionary<T, int> dict = new Dictionary<T, int>();
		if (source == null || source.Length == 0) {
			return dict;
		}
		char[] delimiterChars = {','};
		string[] words = source.Split(delimiterChars);
		for (int i = 0; i < words.Length; i += 2) {
			int key = int.Parse(words[i]);
			int val = int.Parse(words[i+1]);
			dict.Add((T)(System.Object)key, val);
		}
		return dict;
	}
}

/// <summary>
/// Saved with BinaryFormatter by field, so renaming or retyping fields breaks loading of existing
/// save files.
/// </summary>
[Serializable]
public class UserData {
	public ulong coins;
	public int diamonds;
	public ulong weaponPieces;
	public int lives;
	

	public int gameLevel;
	public int gameStage;
	public int heroLevel;
	public int fairyLevel;
    public int towerLevel;
	
	public bool sfx;
	public bool bgm;
	public double lastLifeUpdatedTime;
	public double lastLoginTime;
	public double lastLogoutTime;
	public double todayOnlineTime;
	public double lastFreeCoinsTime;
	public double lastDailyDiamondAwardTime;

	public int currentWeapon = -1;
	public string weaponLevels;
	public string skillLevels;
	public string levelPassRecords;
	// Relic keys joined by ','; save files written before it load with none.
	[OptionalField]
	public string relicsKeys;
	
	public bool isOpenGotDailyDiamondAward;
}
