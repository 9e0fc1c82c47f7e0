/*
 * Debug-only scene that edits saved user data: unlocking foods, choosing or resetting the current
 * customer, deleting all data, scaling calorie, play count and per-food throw counts, and
 * reloading food master data. Start fills four popup lists, and handlers split the "id:name"
 * entries on ':' to get the id back. The debug indicator is hidden while the scene is enabled, and
 * the back button restores its earlier visibility before returning to the title scene. Each action
 * logs a time-stamped line at the top of the status label through this class's own print method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MashiMashiDebug : MonoBehaviour
{
#pragma warning disable 0649
    public UIPopupList extraFoodMasterPathList;
    public UIPopupList unlockFoodList;
    public UIPopupList customerList;
    public UIPopupList throwNumCheatFoodList;

    public UILabel statusMessageLabel;
    public UILabel dataPathLabel;
#pragma warning restore 0649
    /// <summary>
    /// Indicator visibility saved in OnEnable and restored in OnClickBackButton.
    /// </summary>
    private bool isDebugIndicatorShow = true;

    /// <summary>
    /// Paired by position with the keys of CustomerCutInCommentDataModel.Comment in Start: the
    /// first key gets the first name, and so on, so there must be at least as many names as keys.
    /// </summary>
    private string[] customerNames = new string[]{
        "シロー",
        "ツバサ",
        "ユリカ",
        "アキラ",
        "ミキ",
        "ウルフ",
        "タマ",
        "ホシイ"
    };
    void Awake()
    {
        if (!Debug.isDebugBuild)
        {
            // Non-debug builds are sent to the title scene; each handler below also checks the
            // build flag.
            Application.LoadLevel("title");
        }

    }

	void OnEnable()
	{
		var console = FindObjectOfType<DnDebugIndicator>();
		if(console != null)
		{
			isDebugIndicatorShow = console.show;
			console.show = false;
		}
	}

	void Start()
	{
		if (!Debug.isDebugBuild) { return; }
        // create unlock food list.
        unlockFoodList.items.Clear();
        foreach(var id in FoodDataModel.Foods.Keys)
        {
            unlockFoodList.items.Add(
                string.Format("{0}:{1}", id, FoodDataModel.Foods[id].name)
            );
        }
        // Preselects the first entry; items[0] requires at least one food.
        unlockFoodList.value = unlockFoodList.items[0];

        // create throw cheat food list
        throwNumCheatFoodList.items.Clear();
        foreach (var id in FoodDataModel.Foods.Keys)
        {
            throwNumCheatFoodList.items.Add(
                string.Format("{0}:{1}", id, FoodDataModel.Foods[id].name)
            );
        }
        throwNumCheatFoodList.value = throwNumCheatFoodList.items[0];

        // create select customer list.
        customerList.items.Clear();
        int nameIndex = 0;
        // The ids come from the comment data and the names only from array order; nameIndex
        // advances once per key.
        foreach (var id in CustomerCutInCommentDataModel.Comment.Keys)
        {
            customerList.items.Add(
                string.Format("{0}:{1}", id, customerNames[nameIndex++])
            );
        }
        customerList.value = customerList.items[0];

        // create extra FoodMaster path list.
        extraFoodMasterPathList.items.Clear();
        extraFoodMasterPathList.items.Add("Built-in");
        for (int i = 0; i < Const.DEBUG_EXTRA_FOOD_MASTER_NUM; i++)
        {
            extraFoodMasterPathList.items.Add(i.ToString("000") + ".json");
        }
        extraFoodMasterPathList.value = extraFoodMasterPathList.items[0];

        // set data path.
        dataPathLabel.text = "DataPath: " + Application.persistentDataPath;
    }

	public void UnlockSelectedFood()
	{
		if (!Debug.isDebugBuild) { return; }
        // Splits "id:name" and parses the id; int.Parse throws on a non-numeric id.
        string[] idAndName = unlockFoodList.value.Split(":".ToCharArray());
        int foodId = int.Parse(idAndName[0]);
        if (FoodDataModel.Foods.ContainsKey(foodId))
        {
            UserDataModel.UnlockFood(foodId);
            print("unlockfood: " + foodId);
        }
        else
        {
            print("Invalid foodId");
        }
    }

    public void UnlockAllFood()
    {
        if (!Debug.isDebugBuild) { return; }
        string message = "unlockfood: ";
        foreach (var id in FoodDataModel.Foods.Keys)
        {
            UserDataModel.UnlockFood(id);
            // Builds a log like "unlockfood: 1, 2, " for ids 1 and 2, trailing separator included.
            message += id + ", ";
        }
        print(message);
    }

    public void SelectCustomer()
    {
        if (!Debug.isDebugBuild) { return; }
        string[] idAndName = customerList.value.Split(":".ToCharArray());
        int customerId = int.Parse(idAndName[0]);
        UserDataModel.CurrentCustomer = customerId;
        UserDataModel.SaveCurrentCustomerData();
        print("Current customer set to " + customerList.value);
    }

    public void UnlockAllCustomer()
    {
        if (!Debug.isDebugBuild) { return; }
        // Saves customer 0 the same way SelectCustomer saves a chosen id; this handler uses that
        // value for unlocking all customers.
        UserDataModel.CurrentCustomer = 0;
        UserDataModel.SaveCurrentCustomerData();
        print("Unlock all customer!");
    }

    public void ResetUserData()
    {
        if (!Debug.isDebugBuild) { return; }
        string message = "Delete user data";

        UserDataModel.DeleteAllData();

        print(message);
    }

    public void OnClickExtraFoodMasterLoadButton()
    {
        if (!Debug.isDebugBuild) { return; }
		string selectPath = extraFoodMasterPathList.value;
        StartCoroutine(LoadExtraFoodMaster(selectPath));
    }

    public void OnClickBackButton()
    {
		if (!Debug.isDebugBuild) { return; }
		var console = FindObjectOfType<DnDebugIndicator>();
		if(console != null)
		{
			console.show = isDebugIndicatorShow;
		}
        Application.LoadLevel("title");
    }

    public void OnClickMobageLogoutButton()
    {
		if (!Debug.isDebugBuild) { return; }
        MobageSDKFacade.ShowLogoutDialog();
    }

    IEnumerator LoadExtraFoodMaster(string path)
    {
        if (!Debug.isDebugBuild) { yield break; }
        if (path == "Built-in")
        {
            FoodDataModel.LoadData();
            print("Loaded FoodMaster: Built-in");
            yield break;
        }

        using (var www = new WWW("file://" + Application.persistentDataPath + "/" + Const.DEBUG_EXTRA_FOOD_MASTER_BASE_PATH + path))
        {
            // Time.time is scaled time, so the 5 second timeout only advances while the game clock
            // runs.
            float downloadStartTime = Time.time;
            while (!www.isDone)
            {
                if ((Time.time - downloadStartTime) > 5.0f) // download timeout
                {
                    print("download timeout");
                    yield break;
                }
                yield return null; // wait for download.
            }
            // error check
            if (!string.IsNullOrEmpty(www.error))
            {
                print("LoadExtraFoodMaster failed:" + www.error);
                yield break;
            }
            // parse food master data
            if (FoodDataModel.LoadData(www.text))
            {
                print("Loaded FoodMaster:" + path);
            }else{
                print("ExtraFoodMaster parse error.");
            }
        }
    }

    public void OnClickCheatTotalCalorieButton()
    {
        if (!Debug.isDebugBuild) { return; }
        // The operation is read from the button's object name after ':', e.g. a name ending in
        // ":x2" doubles; a name without ':' makes valueParams[1] throw, and any other suffix
        // changes nothing but is still logged.
        string[] valueParams = UIButton.current.name.Split(":".ToCharArray());
        string value = valueParams[1];
        // Calorie is handled as long while the play and throw counts below are int.
        long before = UserDataModel.TotalCalorie;
        if (value == "+1")
        {
            UserDataModel.TotalCalorie += 1;
        }
        else if (value == "x2")
        {
            UserDataModel.TotalCalorie *= 2;
        }
        else if (value == "x10")
        {
            UserDataModel.TotalCalorie *= 10;
        }
        print("TotalCalorie Update: " + before + " => " + UserDataModel.TotalCalorie);
    }

    public void OnClickCheatRamenNumButton()
    {
		if (!Debug.isDebugBuild) { return; }
        string[] valueParams = UIButton.current.name.Split(":".ToCharArray());
        string value = valueParams[1];
        int before = UserDataModel.PlayCount;
        if (value == "+1")
        {
            UserDataModel.PlayCount += 1;
        }
        else if (value == "x2")
        {
            UserDataModel.PlayCount *= 2;
        }
        else if (value == "x10")
        {
            UserDataModel.PlayCount *= 10;
        }
        print("TotalRamenNum Update: " + before + " => " + UserDataModel.PlayCount);
    }

    public void OnClickCheatFoodThrowedNumButton()
    {
		if (!Debug.isDebugBuild) { return; }
        string[] valueParams = UIButton.current.name.Split(":".ToCharArray());
        // The food comes from the throw-cheat list, while the operation comes from the clicked
        // button's name.
        string foodIdParam = throwNumCheatFoodList.value.Split(":".ToCharArray())[0];
        string value = valueParams[1];
        int foodId = int.Parse(foodIdParam);
        // Unknown food ids start at 0, so "+1" gives 1 while "x2" and "x10" leave 0.
        if (!UserDataModel.ThrowCounts.ContainsKey(foodId))
        {
            UserDataModel.ThrowCounts.Add(foodId, 0);
        }
        int before = UserDataModel.ThrowCounts[foodId];
        if (value == "+1")
        {
            UserDataModel.ThrowCounts[foodId] += 1;
        }
        else if (value == "x2")
        {
            UserDataModel.ThrowCounts[foodId] *= 2;
        }
        else if (value == "x10")
        {
            UserDataModel.ThrowCounts[foodId] *= 10;
        }
        print(FoodDataModel.Foods[foodId].name + "ThrowedNum Update: " + before + " => " + UserDataModel.ThrowCounts[foodId]);
    }

    // Utilities
    public void print(string message)
    {
        // Prepends "[HH:mm:ss] message" and a newline, so the newest line is on top and the label
        // text keeps growing.
        statusMessageLabel.text = "[" + DateTime.Now.ToString("HH:mm:ss") + "] " + message + "\n" + statusMessageLabel.text;
    }
}
