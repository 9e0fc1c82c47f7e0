/*
 * In-game debug panel, active only in debug builds, whose UI callbacks change the GameCore found
 * in Awake. They choose the next food, freeze time, toggle a debug food-fall coroutine and the
 * debug indicator, raise height or calorie, and reload food master data. Static flags keep the
 * toggle states across panel instances, and Start copies them back into the toggles.
 * isPanelOpening stays true until one frame after Start has filled the lists, so popup callbacks
 * fired during setup are ignored. Disabling the panel always restores normal time scale.
 */
using UnityEngine;
using System.Collections;

public class GameDebugPanel : MonoBehaviour
{
    [SerializeField]
    UIPopupList foodUIPopupList; // デバッグで乗せる食材IDを選択するリスト
    [SerializeField]
    UIPopupList extraFoodMasterPathList;
    [SerializeField]
    UIToggle fallFoodsToggle;
    [SerializeField]
    UIToggle noGuiltyToggle;
    [SerializeField]
    UIToggle theWorldToggle;
    [SerializeField]
    UIToggle benchmarkToggle;

    GameCore main;
    /// <summary>
    /// Static so the chosen modes outlive this panel, which is destroyed on close; Start writes
    /// them back into the toggles.
    /// </summary>
    public static bool isFoodFallMode;
    public static bool isNoGuiltyMode;
    public static bool isTheWorld;
    public static bool isBenchmark = true;

    /// <summary>
    /// True while Start fills the lists and sets the toggles, so SelectFoodList ignores the change
    /// callbacks this setup raises.
    /// </summary>
    bool isPanelOpening = true;

    void Awake(){
        // Destroy only takes effect at the end of the frame, so main is still looked up here;
        // Start and every handler recheck the build flag.
        if(!Debug.isDebugBuild){ Destroy(gameObject); }
        main = FindObjectOfType<GameCore>();
    }

    // Use this for initialization
	IEnumerator Start ()
    {
        if (!Debug.isDebugBuild) { yield break; }

        isPanelOpening = true;

        // Reapplies a freeze chosen earlier, because OnDisable unfreezes each time the panel goes
        // away.
        if(isTheWorld){ TheWorld(true); }

        // 食材一覧を作る
        foodUIPopupList.items.Clear();
        // Entries are "id:name", which SelectFoodList splits on ':' to get the id back, e.g.
        // "12:name" gives 12.
        foreach(var id in main.AvailableFoods.Keys){
            foodUIPopupList.items.Add(
                string.Format("{0}:{1}",id,FoodDataModel.Foods[id].name)
                );
        }

        // セレクトする食材マスタ一覧を作る
        extraFoodMasterPathList.items.Clear();
        // "Built-in" makes LoadExtraFoodMaster reload the bundled data; the other entries are
        // zero-padded file names, e.g. i = 7 gives "007.json".
        extraFoodMasterPathList.items.Add("Built-in");
        for (int i = 0; i < Const.DEBUG_EXTRA_FOOD_MASTER_NUM; i++)
        {
            extraFoodMasterPathList.items.Add(i.ToString("000") + ".json");
        }

        // 落下食材などの有効化
        fallFoodsToggle.value = isFoodFallMode;
        noGuiltyToggle.value = isNoGuiltyMode;
        theWorldToggle.value = isTheWorld;
        benchmarkToggle.value = isBenchmark;

        // Waiting one frame lets change callbacks raised by the assignments above arrive while
        // isPanelOpening is still true.
        yield return null;
        isPanelOpening = false;
	
    }

    /// <summary>
    /// Runs on disable and before destroy, so closing the panel never leaves the game paused; the
    /// static flag keeps the choice for the next Start.
    /// </summary>
    void OnDisable(){
        TheWorld(false);
    }

    public void SelectFoodList(){
        if (!Debug.isDebugBuild) { return; }
        if(isPanelOpening){ return; }

        // 食材の名前からIDだけ抽出して次のIDをセットする
        string[] idAndName = UIPopupList.current.value.Split(":".ToCharArray());
        // int.Parse throws if the text before the first ':' is not a number; parsed ids missing
        // from AvailableFoods are ignored.
        int foodId = int.Parse(idAndName[0]);

        if(main.AvailableFoods.ContainsKey(foodId)){
            main.NextFoodId = foodId;
        }
    
    }
    public void ToggleNoGuilty(){
        if (!Debug.isDebugBuild) { return; }
        bool sw = UIToggle.current.value;
        isNoGuiltyMode = sw;
    }

    public void ToggleBloom(){
    }
    public void ToggleTheWorld(){
        if (!Debug.isDebugBuild) { return; }
        bool sw = UIToggle.current.value;
        isTheWorld = sw;
        TheWorld(sw);
    }
    /// <summary>
    /// A timeScale of 0 stops scaled time and physics steps; 1 restores normal speed.
    /// </summary>
    void TheWorld(bool sw){
        if (!Debug.isDebugBuild) { return; }
        if(sw){
            Time.timeScale = 0;
        }else{
            Time.timeScale = 1;
        }
    }

    public void ToggleFallFoods(){
        if (!Debug.isDebugBuild) { return; }
        // 現在の状態と異なれば変更する
        bool sw = UIToggle.current.value;
        // Starts or stops only when the state really changes, so a repeated callback with the same
        // value never starts a second copy of the coroutine.
        if(sw && !isFoodFallMode){
            isFoodFallMode = sw;
            // Started on main, not on this panel, so the falling keeps running after the panel is
            // destroyed.
            main.StartCoroutine("FallFoodForDebug");
        }else if(!sw && isFoodFallMode){
            isFoodFallMode = sw;
            main.StopCoroutine("FallFoodForDebug");
        }
    }

    public void ToggleBenchmark(){
        if (!Debug.isDebugBuild) { return; }
        bool sw = UIToggle.current.value;
        isBenchmark = sw;

        // If no indicator exists, only the static flag changes.
        var console = FindObjectOfType<DnDebugIndicator>();
        if(console != null)
        {
            console.show = sw;
        }
    }

    public void DebugPanelClose(){
        Destroy(gameObject);
    }

    public void SelectJointBreakForce(){
    }

    public void SelectMass(){
    }

    IEnumerator LoadExtraFoodMaster(string path)
    {
        if (!Debug.isDebugBuild) { yield break; }
        if (path == "Built-in")
        {
            FoodDataModel.LoadData();
            // Returns here, so the built-in reload skips the main.LoadFoodsData refresh at the
            // end.
            print("Loaded FoodMaster: Built-in");
            yield break;
        }

        using (var www = new WWW("file://" + Application.persistentDataPath + "/" + Const.DEBUG_EXTRA_FOOD_MASTER_BASE_PATH + path))
        {
            // Real time, so the timeout runs while time is frozen.
            float downloadStartTime = Time.realtimeSinceStartup;
            // Polls once per frame; on timeout or a WWW error the coroutine ends early, leaving
            // the current data loaded and main not refreshed.
            while (!www.isDone)
            {
                if ((Time.realtimeSinceStartup - downloadStartTime) > 5.0f) // download timeout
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
            }
            else
            {
                // A parse failure still falls through to the refresh below.
                print("ExtraFoodMaster parse error.");
            }
        }

        // Refresh
        main.LoadFoodsData();
    }

    public void OnClickExtraFoodMasterLoadButton()
    {
        if (!Debug.isDebugBuild) { return; }

        string selectPath = extraFoodMasterPathList.value;
        // Runs on this panel, so destroying the panel during a load stops the coroutine.
        StartCoroutine(LoadExtraFoodMaster(selectPath));
    }

    public void OnClick1000cmButton()
    {
        if (!Debug.isDebugBuild) { return; }
        // Moves the food to 100 above the current ramen height; the 100cm and 10cm buttons add 10
        // and 1.
        main.SetFoodToSpecifiedHeightForDebug(main.GameData.RamenHeight + 100.0f);
    }

    public void OnClick100cmButton()
    {
        if (!Debug.isDebugBuild) { return; }
        main.SetFoodToSpecifiedHeightForDebug(main.GameData.RamenHeight + 10.0f);
    }

    public void OnClick10cmButton()
    {
        if (!Debug.isDebugBuild) { return; }
        main.SetFoodToSpecifiedHeightForDebug(main.GameData.RamenHeight + 1.0f);
    }

    public void OnClick100kcalButton() // カロリー100増やす
    {
        if (!Debug.isDebugBuild) { return; }
        main.GameData.TotalCalorie += 100;
    }

    public void OnClick1000kcalButton() // カロリー1000増やす
    {
        if (!Debug.isDebugBuild) { return; }
        main.GameData.TotalCalorie += 1000;
    }

    public void OnClick10000kcalButton() // カロリー10000増やす
    {
        if (!Debug.isDebugBuild) { return; }
        main.GameData.TotalCalorie += 10000;
    }

    public void OnClickCalorieDoubleButton() //  カロリー2倍
    {
        if (!Debug.isDebugBuild) { return; }
        // Doubling works on the current total, so a total of 0 stays 0.
        main.GameData.TotalCalorie *= 2;
    }

    public void PurgeAllFoods()
    {
        if (!Debug.isDebugBuild) { return; }
        print("Purge AllFoods!!!!!!!!!");
        main.PurgeAllFoodsForDebug();
    }
}
