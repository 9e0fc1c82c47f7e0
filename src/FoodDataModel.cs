/*
 * Loads the food master table from JSON into a static dictionary keyed by foodId; Foods triggers
 * the load on first access. LoadData can also be called again with caller-supplied JSON to replace
 * the table.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class FoodData
{
	public int foodId;

	public string name;

	public int calorie;

	public int guiltyPoint;

	public int recoverPoint;

	public int rarity;

	/// <summary>
	/// The bundled JSON fills each field by name, so field names must match its keys.
	/// </summary>
	public int appearRate;

	public float mass;

	public float jointBreakForce;

	public float jointBreakTorque;

	public float angularDrag;

	public string description;
	
	public string unlockDescription;

	public int unlockType;
	
	public int unlockParam1;

	public int unlockParam2;
}

public class FoodDataModel : DnSingletonDnMonoBehaviour<FoodDataModel>
{
    #region データフィールド

    private static Dictionary<int, FoodData> foods;

    #endregion

    #region プロパティ

    public static Dictionary<int, FoodData> Foods
    {
        get
		{
			Initialize();
            return foods;
        }
    }

    #endregion
	
	#region private フィールド
	
	private static bool isInitialized = false;

	#endregion

    #region 公開メソッド
    #region static


    /// <summary>初期化</summary>
	public static void Initialize()
	{
		if (isInitialized == true)
			return ;

		foods = new Dictionary<int, FoodData>();
		
		LoadData();

		// The flag is set even when LoadData fails, so a failed load is not retried through Foods.
		isInitialized = true;
	}

    /// <summary>
    /// If jsonText is given it is parsed instead of the bundled resource. foods must already exist,
    /// so Initialize has to run first. Clear runs only after parsing succeeds, so a parse error
    /// keeps the old entries. A duplicate foodId throws partway through the loop, keeping only the
    /// entries added before it, and the method returns false.
    /// </summary>
    public static bool LoadData(string jsonText = null)
    {

		// FoodMaster.jsonを取得する
		try
		{
			if (jsonText == null)
			{
				TextAsset jsonDataFile = Resources.Load(Const.FOOD_MASTER_PATH) as TextAsset;
				jsonText = jsonDataFile.text;
			}

			FoodData[] loadedFoods = JsonMapper.ToObject<FoodData[]>(jsonText);
			foods.Clear();

			foreach (FoodData data in loadedFoods)
			{
				foods.Add(data.foodId, data);
			}
		}
		catch (System.Exception e)
		{
			Debug.LogWarning("FoodMaster.json Parse Error: " + e.Message);
            return false;
		}
        return true;

    }

    #endregion
    #endregion
}
