using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The data of one round and its scoring. Unlike UserDataModel it lives only for the round;
/// SavePlayResults adds the round to the saved data.
/// </summary>
public class GameDataModel
{
	/// <summary>
	/// unlockType values of FoodMaster: from the start, total calories of all rounds reach
	/// unlockParam1, play count reaches unlockParam1, food unlockParam1 thrown unlockParam2 times
	/// in all rounds, and sharing a screenshot (never met here; SsButton unlocks it).
	/// </summary>
	public const int UNLOCK_TYPE_FROM_START = 0;
	public const int UNLOCK_TYPE_TOTAL_CALORIE = 1;
	public const int UNLOCK_TYPE_PLAY_COUNT = 2;
	public const int UNLOCK_TYPE_THROW_COUNT = 3;
	public const int UNLOCK_TYPE_SHARE = 4;

	/// <summary>
	/// Throws of this round per foodId.
	/// </summary>
	private Dictionary<int, int> throwCounts = new Dictionary<int, int>();

	public int TotalCalorie { get; set; }
	public int TargetCalorie { get; private set; }
	public int CustomerID { get; set; }

	/// <summary>
	/// World height of the top of the pile; times RAMEN_HEIGHT_SCALING it is shown in cm.
	/// </summary>
	public float RamenHeight { get; set; }

	/// <summary>
	/// The height in cm with one decimal, e.g. 12.34 gives "123.4". Written in the current culture,
	/// as ResultDialog reads it back with float.Parse.
	/// </summary>
	public string RamenHeightForDisplay
	{
		get { return (RamenHeight * Const.RAMEN_HEIGHT_SCALING).ToString("0.0"); }
	}

	/// <summary>
	/// Next target height in cm; each level-up raises it.
	/// </summary>
	public int NextTargetHeight { get; set; }
	public int CurrentLevel { get; set; }
	public float GuiltyPoint { get; set; }
	public float LimitGuiltyPoint { get; private set; }
	public int ThrowNum { get; set; }

	public GameDataModel() : this(Const.INIT_TOTAL_CALORIE, Const.MAX_GUILTY_POINT, Const.FIRST_GIVE_ABURA_HEIGHT, Const.FIRST_CUSTOMER_ID, GetThreshold(Const.FIRST_CUSTOMER_ID, Const.CUSTOMER_UNLOCK_RANK))
	{
	}

	public GameDataModel(int totalCalorie, float limitGuiltyPoint, int nextTargetHeight, int customerId, int targetCalorie)
	{
		TotalCalorie = totalCalorie;
		LimitGuiltyPoint = limitGuiltyPoint;
		NextTargetHeight = nextTargetHeight;
		CustomerID = customerId;
		TargetCalorie = targetCalorie;
		RamenHeight = 0f;
		CurrentLevel = 0;
		GuiltyPoint = 0f;
		ThrowNum = 0;
	}

	/// <summary>
	/// The highest rank (0..5) of the customer's result comments whose threshold TotalCalorie
	/// reaches; 0 when none does.
	/// </summary>
	public int Rank
	{
		get
		{
			int rank = 0;
			Dictionary<int, CustomerResultComment> comments;
			if (!CustomerResultCommentDataModel.CustomerData.TryGetValue(CustomerID, out comments))
				return rank;

			foreach (KeyValuePair<int, CustomerResultComment> pair in comments)
			{
				if (TotalCalorie >= pair.Value.threshold && pair.Key > rank)
					rank = pair.Key;
			}
			return rank;
		}
	}

	/// <summary>
	/// 1 + the height in metres (RamenHeight × RAMEN_HEIGHT_SCALING / 100), rounded to one decimal,
	/// e.g. 123.4 cm gives 2.2. Score = TotalCalorie × HeightBonusFactor, rounded down.
	/// </summary>
	public float HeightBonusFactor
	{
		get { return HeightBonusTenths / 10f; }
	}

	public int Score
	{
		get { return (int)((long)TotalCalorie * HeightBonusTenths / 10); }
	}

	/// <summary>
	/// HeightBonusFactor × 10 as a whole number, so the score needs no float rounding.
	/// </summary>
	private int HeightBonusTenths
	{
		get { return 10 + Mathf.RoundToInt(Mathf.Max(0f, RamenHeight) * Const.RAMEN_HEIGHT_SCALING / 10f); }
	}

	public void AddThrowCount(int foodId, int num)
	{
		int count;
		throwCounts.TryGetValue(foodId, out count);
		throwCounts[foodId] = count + num;
	}

	/// <summary>
	/// Adds this round to UserDataModel (play count, totals, throw counts, high scores), then
	/// unlocks the foods whose conditions the new totals meet and, at rank CUSTOMER_UNLOCK_RANK or
	/// more with the current customer, the next customer. Call once per round.
	/// </summary>
	public PlayResults SavePlayResults()
	{
		PlayResults results = new PlayResults();
		// AddNewScore reads the saved lists directly, so they are loaded first.
		UserDataModel.Initialize();

		int score = Score;
		int previousHighScore = UserDataModel.HighScore;

		UserDataModel.PlayCount += 1;
		UserDataModel.TotalCalorie += TotalCalorie;
		UserDataModel.TotalScore += score;

		Dictionary<int, int> savedThrowCounts = UserDataModel.ThrowCounts;
		foreach (KeyValuePair<int, int> pair in throwCounts)
		{
			int count;
			savedThrowCounts.TryGetValue(pair.Key, out count);
			savedThrowCounts[pair.Key] = count + pair.Value;
		}
		UserDataModel.SaveThrowCountsData();

		results.isHighScore = score > previousHighScore;
		results.isInHighScores = UserDataModel.AddNewScore(score, TotalCalorie, float.Parse(RamenHeightForDisplay));
		if (results.isHighScore)
			UserDataModel.NeedToUploadFacebookHighScore = true;

		List<int> foodIds = new List<int>(FoodDataModel.Foods.Keys);
		foodIds.Sort();
		foreach (int foodId in foodIds)
		{
			if (UserDataModel.UnlockedFood.Contains(foodId) || !IsUnlockConditionMet(FoodDataModel.Foods[foodId]))
				continue;

			UserDataModel.UnlockFood(foodId);
			results.unlockedFoods.Add(foodId);
		}

		if (Rank >= Const.CUSTOMER_UNLOCK_RANK && UserDataModel.CurrentCustomer == CustomerID)
		{
			int clearedCustomer = UserDataModel.CurrentCustomer;
			UserDataModel.UnlockNextCustomer();
			results.isAllClear = clearedCustomer == Const.LAST_CUSTOMER_ID && UserDataModel.CurrentCustomer == 0;
		}

		return results;
	}

	private static bool IsUnlockConditionMet(FoodData food)
	{
		switch (food.unlockType)
		{
		case UNLOCK_TYPE_FROM_START:
			return true;
		case UNLOCK_TYPE_TOTAL_CALORIE:
			return UserDataModel.TotalCalorie >= food.unlockParam1;
		case UNLOCK_TYPE_PLAY_COUNT:
			return UserDataModel.PlayCount >= food.unlockParam1;
		case UNLOCK_TYPE_THROW_COUNT:
			int count;
			UserDataModel.ThrowCounts.TryGetValue(food.unlockParam1, out count);
			return count >= food.unlockParam2;
		default:
			return false;
		}
	}

	/// <summary>
	/// The customer's threshold for the rank, or 0 when the data has none.
	/// </summary>
	private static int GetThreshold(int customerId, int rank)
	{
		Dictionary<int, CustomerResultComment> comments;
		CustomerResultComment comment;
		if (CustomerResultCommentDataModel.CustomerData.TryGetValue(customerId, out comments) && comments.TryGetValue(rank, out comment))
			return comment.threshold;
		return 0;
	}
}
