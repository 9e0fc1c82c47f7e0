/*
 * Keeps the player's persistent state in static fields backed by ES2 keys and one PlayerPrefs
 * entry. This covers sound toggles, unlocked foods, current customer, top scores, totals, throw
 * counts and the review-popup choice. Every public property first calls Initialize, which loads
 * all values once and fills defaults for missing keys. Setters write their value back immediately,
 * and the BGM and SE setters then raise their events. RankingData stores each score entry as
 * colon-separated text, and collections returned by properties are the live instances.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One high-score entry; UserDataModel stores a list of these as strings produced by
/// GetSerializedData.
/// </summary>
public class RankingData
{
	public int score;
	public int calorie;
	public float height;
	
	public RankingData(int score, int calorie, float height)
	{
		this.score = score;
		this.calorie = calorie;
		this.height = height;
	}
	
	public RankingData(string data)
	{
		Deserialize(data);
	}
	
	public string GetSerializedData()
	{
		// For example, score 1200, calorie 350 and height 12.5 produce "1200:350:12.5".
		return score + ":" + calorie + ":" + height;
	}
	
	public void Deserialize(string serializedData)
	{
		// Missing trailing parts keep their defaults: "1200" gives score 1200, calorie 0 and
		// height 0. An empty or non-numeric part makes Parse throw, and nothing here catches it.
		string[] strs = serializedData.Split(':');
		if (strs.Length > 0)
		{
			score = int.Parse(strs[0]);
		}
		if (strs.Length > 1)
		{
			calorie = int.Parse(strs[1]);
		}
		if (strs.Length > 2)
		{
			height = float.Parse(strs[2]);
		}
	}
}

/// データ管理クラス
public class UserDataModel : DnSingletonDnMonoBehaviour<UserDataModel>
{
    #region デリゲート
    #endregion

    #region イベント

    /// <summary>
    /// BgmEnabled and SeEnabled raise these events after saving, with the new value.
    /// </summary>
    public delegate void OnBgmEnabled(bool value);
    public static event OnBgmEnabled bgmEnabledHandle;

    public delegate void OnSeEnabled(bool value);
    public static event OnSeEnabled seEnabledHandle;

    #endregion

    #region データフィールド

    private static bool bgmEnabled;
    private static bool seEnabled;

	/// <summary>
	/// MakeKey adds this flag and the password to every ES2 key built in this class.
	/// </summary>
	private const bool ENCRYPT = true;
	private const string ENCRYPT_PASS = "YOUR_ENCRYPT_PASSWORD";

    private static bool needToUploadFacebookHighScore;
    private static List<int> unlockedFood;

	private static int currentCustomer;

	/// <summary>
	/// Kept sorted by score, highest first, by AddNewScore; HighScore relies on that order.
	/// </summary>
	private static List<RankingData> highScores;
	
	private static int playCount;

	private static long totalScore;
	private static long totalCalorie;
	
	/// <summary>
	/// This is the live dictionary; changes made through ThrowCounts persist only when
	/// SaveThrowCountsData or SaveAllData runs.
	/// </summary>
	private static Dictionary<int, int> throwCounts;

	private static bool showReviewPopup;
    
    #endregion

    #region プロパティ

    /// <summary>
    /// The first access through any property loads every saved value, not just this one.
    /// </summary>
    public static bool BgmEnabled
    {
        get
		{
			Initialize();
            return bgmEnabled;
        }
        set
		{
			Initialize();
            bgmEnabled = value;
            SaveBgmData();
            if(bgmEnabledHandle != null)
            {
               bgmEnabledHandle(bgmEnabled);
            }
        }
    }

    public static bool SeEnabled
    {
        get
		{
			Initialize();
            return seEnabled;
        }
        set
		{
			Initialize();
            seEnabled = value;
            // The SE toggle also sets NGUI's global sound volume to full or silent.
            NGUITools.soundVolume = (seEnabled ? 1.0f : .0f);
            SaveSeData();
            if(seEnabledHandle != null)
            {
                seEnabledHandle(seEnabled);
            }
        }
    }
    
    #region 各性
    /// <summary> Facebookにスコアを登録が必要かどうか</summary>
    public static bool NeedToUploadFacebookHighScore
    {
        get {
			Initialize();
			return needToUploadFacebookHighScore;
		}
        set {
			Initialize();
			needToUploadFacebookHighScore = value;
			SaveNeedToUploadFacebookHighScoreData();
		}
    }

	/// <summary>
	/// This returns the live list. UnlockFood saves after adding, but adding to the list directly
	/// doesn't.
	/// </summary>
	public static List<int> UnlockedFood
	{
        get {
			Initialize();
			return unlockedFood;
		}
    }

	public static int CurrentCustomer
	{
        get {
			Initialize();
			return currentCustomer;
		}
        set {
			Initialize();
			currentCustomer = value;
			SaveCurrentCustomerData();
		}
    }


	public static List<RankingData> HighScores
	{
		get {
			Initialize();
			return highScores;
		}
	}

	public static int HighScore
	{
		get {
			Initialize();
			// Returns 0 when no score is stored; otherwise the first entry, which the descending
			// sort makes the best.
			return highScores.Count > 0 ? highScores[0].score : 0;
		}
	}

	public static int PlayCount
	{
		get {
			Initialize();
			return playCount;
		}
		set {
			Initialize();
			playCount = value;
			SavePlayCountData();
		}
	}

	public static long TotalScore
	{
		get {
			Initialize();
			return totalScore;
		}
		set {
			Initialize();
			totalScore = value;
			SaveTotalScoreData();
		}
	}

	public static long TotalCalorie
	{
		get {
			Initialize();
			return totalCalorie;
		}
		set {
			Initialize();
			totalCalorie = value;
			SaveTotalCalorieData();
		}
	}

	public static Dictionary<int, int> ThrowCounts
	{
        get {
			Initialize();
			return throwCounts;
		}
    }

	public static bool ShowReviewPopup
	{
		get {
			Initialize();
			return showReviewPopup;
		}
		set {
			Initialize();
			showReviewPopup = value;
			SaveShowReviewPopup();
		}
	}
	#endregion


    #endregion
	
	#region private フィールド
	
	private static bool isInitialized = false;

	#endregion

    #region 公開メソッド
    #region static

	/// <summary>
	/// The flag is set at the end of LoadData, not here. The load methods use the fields, not the
	/// properties, so Initialize isn't re-entered while the flag is still false.
	/// </summary>
	public static void Initialize()
	{
		if (isInitialized == true)
		{
			return ;
		}

		LoadData();
	}

    /// <summary>
    /// A food id already in the list is ignored. A new one is logged to analytics once, added and
    /// saved.
    /// </summary>
    public static void UnlockFood(int foodId)
    {
		if (UnlockedFood.Contains(foodId))
		{
			return;
		}
		
		GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("UnlockFood", "UnlockFood", "" + foodId, foodId);
		UnlockedFood.Add(foodId);
		SaveUnlockedFoodData();
	}
	
	/// <summary>
	/// Customer ids come from the result-comment data, sorted ascending, and the next id is the one
	/// after the current. With ids 101 to 108, current 103 becomes 104 and current 108 becomes 0. A
	/// current id not in that data also gives 0. The analytics event records the customer being
	/// left, before the change.
	/// </summary>
	public static void UnlockNextCustomer()
	{
		int[] customerIds = new int[CustomerResultCommentDataModel.CustomerData.Keys.Count];
		CustomerResultCommentDataModel.CustomerData.Keys.CopyTo(customerIds, 0);
		System.Array.Sort<int>(customerIds);
		
		int nextCustomer = 0;
		
		for (int i = 0; i < customerIds.Length; i++)
		{
			if (currentCustomer == customerIds[i])
			{
				nextCustomer = i == customerIds.Length - 1 ? 0 : customerIds[i + 1]; 
			}
		}
		
		GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("UnlockCustomer", "UnlockCustomer", "" + currentCustomer, currentCustomer);
		currentCustomer = nextCustomer;
		SaveCurrentCustomerData();
	}

	/// <summary>
	/// Works on the highScores field directly, so data must be loaded before the call. The score is
	/// logged to analytics in every case. Returns true only when the entry is stored.
	/// </summary>
	public static bool AddNewScore(int score, int calorie, float height)
	{
		LogScorePost(score);

		if (highScores.Count >= Const.STORED_TOP_SCORE_NUM)
		{
			// A full list accepts only a score strictly above the lowest. With [900, 800, 700,
			// 600, 500], a 550 replaces 500 and is sorted to the end; a 500 is rejected.
			if (highScores[highScores.Count - 1].score < score)
			{
				highScores.RemoveAt(highScores.Count - 1);
				highScores.Add(new RankingData(score, calorie, height));
				highScores.Sort((RankingData a, RankingData b) => b.score - a.score);
				SaveHighScoresData();
				return true;
			}
		}
		else
		{
			highScores.Add(new RankingData(score, calorie, height));
			highScores.Sort((RankingData a, RankingData b) => b.score - a.score);
			SaveHighScoresData();
			return true;
		}
		return false;
	}

	private static void LogScorePost(int score)
	{
		// Integer division rounds the score up to the next thousand band: 2345 gives 3000, 2000
		// also gives 3000, and 999 gives 1000.
		int borderValue = (score / 1000 + 1) * 1000;
		GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("Score", "Score", "" + borderValue, borderValue);
	}

	/// <summary>
	/// Order matters on a first run, because LoadUnlockedFoodData reads FoodDataModel.Foods to
	/// build its defaults.
	/// </summary>
	public static void LoadData()
	{
		LoadSeData();
		LoadBgmData();
		LoadUnlockedFoodData();
		LoadCurrentCustomerData();
		LoadHighScoresData();
		LoadNeedToUploadFacebookHighScoreData();
		LoadTotalScoreData();
		LoadTotalCalorieData();
		LoadThrowCountsData();
		LoadPlayCountData();
		LoadShowReviewPopup();

		isInitialized = true;
	}

	public static void SaveAllData()
	{
		// The upload flag is read back from storage here, and the other values are then written.
		LoadNeedToUploadFacebookHighScoreData();

		SaveBgmData();
		SaveSeData();
		SaveUnlockedFoodData();
		SaveCurrentCustomerData();
		SaveHighScoresData();
		SaveThrowCountsData();
		SaveTotalCalorieData();
		SaveTotalScoreData();
		SavePlayCountData();
		SaveShowReviewPopup();
	}

	/// <summary>
	/// Removes every save file and all PlayerPrefs entries, which includes the review-popup key. It
	/// then clears the flag so Initialize reloads, and every value falls back to its default.
	/// </summary>
	public static void DeleteAllData()
	{
		ES2.Delete(Const.SAVE_DATA_NEED_TO_UPLOAD_FACEBOOK_HIGH_SCORE_FILE);
		ES2.Delete(Const.SAVE_DATA_BGM_FILE);
		ES2.Delete(Const.SAVE_DATA_SE_FILE);
		ES2.Delete(Const.SAVE_DATA_UNLOCKED_FOODS_FILE);
		ES2.Delete(Const.SAVE_DATA_CURRENT_CUSTOMER_FILE);
		ES2.Delete(Const.SAVE_DATA_HIGH_SCORES_FILE);
		ES2.Delete(Const.SAVE_DATA_PLAY_COUNT_FILE);
		ES2.Delete(Const.SAVE_DATA_TOTAL_CALORIE_FILE);
		ES2.Delete(Const.SAVE_DATA_TOTAL_SCORE_FILE);
		ES2.Delete(Const.SAVE_DATA_THROW_COUNTS_FILE);
		ES2.Delete(Const.SAVE_DATA_SHOW_REVIEW_POPUP_FILE);

		PlayerPrefs.DeleteAll();
		isInitialized = false;
		Initialize();
	}

    #region セーブデータ操作

	public static void SaveNeedToUploadFacebookHighScoreData()
    {
		string key = MakeKey(Const.SAVE_DATA_NEED_TO_UPLOAD_FACEBOOK_HIGH_SCORE_FILE, Const.SAVE_DATA_NEED_TO_UPLOAD_FACEBOOK_HIGH_SCORE_TAG, ENCRYPT, ENCRYPT_PASS);
		ES2.Save(needToUploadFacebookHighScore, key);
	}

	public static void LoadNeedToUploadFacebookHighScoreData()
    {
		string key = MakeKey(Const.SAVE_DATA_NEED_TO_UPLOAD_FACEBOOK_HIGH_SCORE_FILE, Const.SAVE_DATA_NEED_TO_UPLOAD_FACEBOOK_HIGH_SCORE_TAG, ENCRYPT, ENCRYPT_PASS);
		if (ES2.Exists(key))
		{
			needToUploadFacebookHighScore = ES2.Load<bool>(key);
		}
		else
		{
            needToUploadFacebookHighScore = false;
        }
    }

	public static void SaveBgmData()
    {
		string key = MakeKey(Const.SAVE_DATA_BGM_FILE, Const.SAVE_DATA_BGM_TAG, ENCRYPT, ENCRYPT_PASS);
		ES2.Save(bgmEnabled, key);
    }

	public static void LoadBgmData()
    {
		string key = MakeKey(Const.SAVE_DATA_BGM_FILE, Const.SAVE_DATA_BGM_TAG, ENCRYPT, ENCRYPT_PASS);
		if (ES2.Exists(key))
		{
			bgmEnabled = ES2.Load<bool>(key);
		}
		else
		{
            bgmEnabled = true;
        }
    }

	public static void SaveSeData()
    {
		string key = MakeKey(Const.SAVE_DATA_SE_FILE, Const.SAVE_DATA_SE_TAG, ENCRYPT, ENCRYPT_PASS);
		ES2.Save(seEnabled, key);
    }

	public static void LoadSeData()
    {
		string key = MakeKey(Const.SAVE_DATA_SE_FILE, Const.SAVE_DATA_SE_TAG, ENCRYPT, ENCRYPT_PASS);
        if (ES2.Exists(key))
        {
			seEnabled = ES2.Load<bool>(key);
        }
        else
        {
            seEnabled = true;
        }
    }

	public static void SaveUnlockedFoodData()
	{
		string key = MakeKey(Const.SAVE_DATA_UNLOCKED_FOODS_FILE, Const.SAVE_DATA_UNLOCKED_FOODS_TAG, ENCRYPT, ENCRYPT_PASS);
		ES2.Save(unlockedFood, key);
	}

	public static void LoadUnlockedFoodData()
	{
		string key = MakeKey(Const.SAVE_DATA_UNLOCKED_FOODS_FILE, Const.SAVE_DATA_UNLOCKED_FOODS_TAG, ENCRYPT, ENCRYPT_PASS);
		if (ES2.Exists(key))
		{
			unlockedFood = ES2.LoadList<int>(key);
		}
		else
		{
			// With no save, every food whose unlockType is 0 starts unlocked.
			unlockedFood = new List<int>();
			
			foreach (KeyValuePair<int, FoodData> kvp in FoodDataModel.Foods)
			{
				FoodData data = kvp.Value;
				if (data.unlockType == 0)
				{
					unlockedFood.Add(data.foodId);
				}
			}
		}
	}

	public static void SaveCurrentCustomerData()
	{
		string key = MakeKey(Const.SAVE_DATA_CURRENT_CUSTOMER_FILE, Const.SAVE_DATA_CURRENT_CUSTOMER_TAG, ENCRYPT, ENCRYPT_PASS);
		ES2.Save(currentCustomer, key);
	}

	public static void LoadCurrentCustomerData()
	{
		string key = MakeKey(Const.SAVE_DATA_CURRENT_CUSTOMER_FILE, Const.SAVE_DATA_CURRENT_CUSTOMER_TAG, ENCRYPT, ENCRYPT_PASS);
		if (ES2.Exists(key))
		{
			currentCustomer = ES2.Load<int>(key);
		}
		else
		{
			// With no save, the first customer is FIRST_CUSTOMER_ID.
			currentCustomer = Const.FIRST_CUSTOMER_ID;
		}
	}

	public static void SaveHighScoresData()
	{
		string key = MakeKey(Const.SAVE_DATA_HIGH_SCORES_FILE, Const.SAVE_DATA_HIGH_SCORES_TAG, ENCRYPT, ENCRYPT_PASS);
		// Each entry is stored as its colon-separated string, so the list saves as plain strings.
		List<string> serializedData = new List<string>();
		foreach (RankingData data in highScores)
		{
			serializedData.Add(data.GetSerializedData());
		}
		ES2.Save(serializedData, key);
	}

	public static void LoadHighScoresData()
	{
		string key = MakeKey(Const.SAVE_DATA_HIGH_SCORES_FILE, Const.SAVE_DATA_HIGH_SCORES_TAG, ENCRYPT, ENCRYPT_PASS);
		if (ES2.Exists(key))
		{
			List<string> serializedData = ES2.LoadList<string>(key);
			highScores = new List<RankingData>();
			foreach (string data in serializedData)
			{
				highScores.Add(new RankingData(data));
			}
		}
		else
		{
			highScores = new List<RankingData>();
		}
	}

	public static void SavePlayCountData()
	{
		string key = MakeKey(Const.SAVE_DATA_PLAY_COUNT_FILE, Const.SAVE_DATA_PLAY_COUNT_TAG, ENCRYPT, ENCRYPT_PASS);
		ES2.Save(playCount, key);
	}

	public static void LoadPlayCountData()
	{
		string key = MakeKey(Const.SAVE_DATA_PLAY_COUNT_FILE, Const.SAVE_DATA_PLAY_COUNT_TAG, ENCRYPT, ENCRYPT_PASS);
		if (ES2.Exists(key))
		{
			playCount = ES2.Load<int>(key);
		}
		else
		{
			playCount = 0;
		}
	}

	public static void SaveTotalCalorieData()
	{
		string key = MakeKey(Const.SAVE_DATA_TOTAL_CALORIE_FILE, Const.SAVE_DATA_TOTAL_CALORIE_TAG, ENCRYPT, ENCRYPT_PASS);
		ES2.Save(totalCalorie, key);
	}

	public static void LoadTotalCalorieData()
	{
		string key = MakeKey(Const.SAVE_DATA_TOTAL_CALORIE_FILE, Const.SAVE_DATA_TOTAL_CALORIE_TAG, ENCRYPT, ENCRYPT_PASS);
		if (ES2.Exists(key))
		{
			totalCalorie = ES2.Load<long>(key);
		}
		else
		{
			totalCalorie = 0L;
		}
	}

	public static void SaveTotalScoreData()
	{
		string key = MakeKey(Const.SAVE_DATA_TOTAL_SCORE_FILE, Const.SAVE_DATA_TOTAL_SCORE_TAG, ENCRYPT, ENCRYPT_PASS);
		ES2.Save(totalScore, key);
	}

	public static void LoadTotalScoreData()
	{
		string key = MakeKey(Const.SAVE_DATA_TOTAL_SCORE_FILE, Const.SAVE_DATA_TOTAL_SCORE_TAG, ENCRYPT, ENCRYPT_PASS);
		if (ES2.Exists(key))
		{
			totalScore = ES2.Load<long>(key);
		}
		else
		{
			totalScore = 0L;
		}
	}

	public static void SaveThrowCountsData()
	{
		string key = MakeKey(Const.SAVE_DATA_THROW_COUNTS_FILE, Const.SAVE_DATA_THROW_COUNTS_TAG, ENCRYPT, ENCRYPT_PASS);
		ES2.Save(throwCounts, key);
	}

	public static void LoadThrowCountsData()
	{
		string key = MakeKey(Const.SAVE_DATA_THROW_COUNTS_FILE, Const.SAVE_DATA_THROW_COUNTS_TAG, ENCRYPT, ENCRYPT_PASS);
		if (ES2.Exists(key))
		{
			throwCounts = ES2.LoadDictionary<int, int>(key);
		}
		else
		{
			throwCounts = new Dictionary<int, int>();
		}
	}

	public static void SaveShowReviewPopup()
	{
		// The stored key means the opposite of the field: 0 means show and 1 means never show. A
		// missing key defaults to showing.
		PlayerPrefs.SetInt("NeverShowReviewPopup", showReviewPopup ? 0 : 1);
		PlayerPrefs.Save();
	}

	public static void LoadShowReviewPopup()
	{
		string key = "NeverShowReviewPopup";
		if (PlayerPrefs.HasKey(key))
		{
			showReviewPopup = PlayerPrefs.GetInt(key) == 0;
		}
		else
		{
			showReviewPopup = true;
		}
	}

	/// <summary>
	/// Builds the key string passed to ES2: the file name, then query-style parameters. File "c"
	/// with tag "b" and encryption gives "c?tag=b&amp;encrypt=true&amp;password=" followed by the
	/// password. An empty tag with encryption gives "c?encrypt=true&amp;password=…", and an empty
	/// tag without encryption gives just "c".
	/// </summary>
	public static string MakeKey(string file, string tag, bool encrypt = true, string pass = ENCRYPT_PASS)
	{
		string key = file;
		if (tag.Length > 0 || encrypt)
		{
			key += "?";
			if (tag.Length > 0)
			{
				key = key + "tag=" + tag;
				if (encrypt)
				{
					key += "&";
				}
			}
			if (encrypt)
			{
				key = key + "encrypt=" + (encrypt ? "true" : "false") + "&password=" + pass;
			}
		}
		return key;
	}


    #endregion
    #endregion
	#endregion

    #region デバッグ

	

    #endregion
}
