/*
 * Holds the game's shared tuning values and lookup strings. These cover timing and distance
 * thresholds for thrown food, joint limits, level-up scaling, rarity odds and camera limits. They
 * also hold the Resources paths for audio, master data and prefabs, and the file and tag pairs
 * that UserDataModel combines into save keys. All members are compile-time constants except the
 * stacked-food layer id, which is looked up by name once, when the class is first used.
 */
using UnityEngine;

public class Const : MonoBehaviour {

	// 落ちるアニメーションが完了する時間
	public const float OBJECT_THROWING_FLOATING_TIME = 1.0f;
	// 連続でオブジェクトを投げれない時間、秒
	public const float CONTINUOUS_THROW_BLOCK_TIME = 0.5f;
	// 連続でちょこんしてはいけない時間
	public const float CONTINUOUS_GUILTY_BLOCK_TIME = 0.5f;

	// 投げられたオブジェクトを削除判定開始時に必要なオブジェクトがラーメンと水平面を挟む最低距離
	public const float THROWED_OBJECT_PURGE_HEIGHT_DIFF = 10;
	// 投げられたオブジェクトを削除判定開始するにあたって必要なラーメンの中心とオブジェクトの水平距離の最長長さ
	// THROWED_OBJECT_PURGE_HEIGHT_DIFFと連結で見る
	public const float THROWED_OBJECT_PURGE_RADIUS = 10;
	// 投げられたオブジェクトを削除判定開始距離
	// THROWED_OBJECT_PURGE_HEIGHT_DIFFと連結で見る
	public const float THROWED_OBJECT_PURGE_BOTTOM = 1;
	// ラーメンの直径に比する、ラーメンと吸着判定を行う最高高度
	public const float THROWED_OBJECT_FREEZE_CHECK_HEIGHT_FROM_TOP_OF_RAMEN = 5;
	// 何の物体にも接触していないと判定される高さ
	public const float THROWED_OBJECT_FALL_CHECK_HEIGHT = 0.0F;
	// ある高さより低い時、物体が時速を何以下で図るとき。何の物体にも吸着しなったと判定するかのスレッショルド
	public const float THROWED_OBJECT_FALL_CHECK_VELOCITY = 2;
	// 落ちるアニメーション中のカメラの移動に使われる距離
	public const float FALLED_OBJECT_CLOSEUP_DISTANCE = 2;

	/// <summary>
	/// Infinity means world joints never break from force or torque alone.
	/// </summary>
	public const float WORLD_JOINT_BREAK_FORCE = Mathf.Infinity;
	public const float WORLD_JOINT_BREAK_TORQUE = Mathf.Infinity;

	public const int FIRST_GIVE_ABURA_HEIGHT = 50;
	public const int GIVE_ABURA_HEIGHT_INTERVAL = 100;

	// 増える高さ = なった時点の高さ * LEVELUP_HEIGHT_SCALING + 1
	public const float LEVELUP_HEIGHT_SCALING = 0.2F;
	// 増 = 増前の値　* LEVELUP_FOODSIZE_SCALING + 1
	public const float LEVELUP_FOODSIZE_SCALING = 0.3F;
	
	public const int ABURA_ID = 106;

	public const int FORCE_END_HEIGHT = 10000;
	

	/// <summary>
	/// NameToLayer runs once, at type initialization, and returns -1 if the project has no layer
	/// with that name.
	/// </summary>
	public static readonly int STACKED_FOOD_LAYER_ID = LayerMask.NameToLayer("StackedFood");
	
	
	/// <summary>
	/// The three rarity rates add up to exactly 1.0 (0.9 + 0.08 + 0.02).
	/// </summary>
	public const int RARITY_NUM = 3;
	public const float RARITY0_APPEAR_RATE = 0.9f;
	public const float RARITY1_APPEAR_RATE = 0.08f;
	public const float RARITY2_APPEAR_RATE = 0.02f;
	public const int ACTIVE_FOOD_NUM_FOR_PERFORMANCE = 40;
	public const int MERGE_FOOD_INTERVAL = 30;
	
	public const float MERGE_CHECK_RADIUS = 5;
	public const int MERGE_CHECK_FOOD_NUM = 4;
	
	public const float CAMERA_FIELD_OF_VIEW = 60.0f;
	public const float INIT_CAMERA_BASE_HEIGHT_MARGIN = 2;
	public const float INIT_CAMERA_BASE_DISTANCE = 8;
	public const float INIT_CAMERA_BASE_ANGLE = 30;
	
    public const float CAMERA_ZOOM_DISTANCE_MIN = 5.0f;
    public const float CAMERA_ZOOM_DISTANCE_MAX_IN_GAME = 10.0f;
    public const float CAMERA_ZOOM_DISTANCE_MAX_IN_VIEWING_MODE = 150f;
	
	public const float CAMERA_TILT_ANGLE_MAX_IN_GAME = 50f;
    public const float CAMERA_TILT_ANGLE_MAX_IN_VIEWING_MODE = 50f;
	public const float CAMERA_TILT_ANGLE_MIN = 10f;
	
	public const float CAMERA_MOVE_LEAP_SPEED=1;
	
	
	
	public const float RAMEN_HEIGHT_SCALING = 10f;
	
	public const int INIT_TOTAL_CALORIE = 500;
	public const int STOCK_FOOD_NUM = 1;

	public const float MAX_GUILTY_POINT = 100f;

	public const string TITLE_BGM_PATH = "Sounds/BGM/mashi_title";
	public const string GAME_MAIN_BGM_PATH = "Sounds/BGM/mashi_main";
	public const string RESULT_BGM_PATH = "Sounds/BGM/mashi_result";
	public const string SE_FOLDER_PATH = "Sounds/SE/";

	/// <summary>
	/// AddNewScore keeps at most this many entries in the high-score list.
	/// </summary>
	public const int STORED_TOP_SCORE_NUM = 5;

	public const int AD_POPUP_SHOW_INTERVAL = 5;

	/// <summary>
	/// These are passed to Resources.Load, so they are relative to a Resources folder and carry no
	/// file extension.
	/// </summary>
	public const string FOOD_MASTER_PATH = "Master/FoodMaster";
	public const string CUSTOMER_CUTIN_COMMENT_PATH = "Master/CustomerCutInComment";
	public const string CUSTOMER_RESULT_COMMENT_PATH = "Master/CustomerResultComment";
	public const string FOOD_PREFABS_FOLDER_PATH = "Prefabs/Foods/";
	public const string CATALOG_FOOD_PREFABS_FOLDER_PATH = "Prefabs/CatalogFoods/";
	public const string CUTIN_PREFABS_FOLDER_PATH = "Prefabs/CutIn/";
	
	
	public const int SHARE_INCENTIVE_FOOD_ID = 108;
	
	/// <summary>
	/// FIRST_CUSTOMER_ID is the starting customer when no save exists. UnlockNextCustomer takes its
	/// order from the keys of the result-comment data, not from this range.
	/// </summary>
	public const int FIRST_CUSTOMER_ID = 101;
	public const int LAST_CUSTOMER_ID = 108;

	public const int CUSTOMER_UNLOCK_RANK = 5;

	public const int TITLE_FALL_FOOD_MAX_NUM = 50;


	/// <summary>
	/// UserDataModel.MakeKey combines each FILE and TAG pair into one key. Several values share a
	/// file name: BGM, SE and current customer use one, and high scores, play count and both totals
	/// use another. Tags inside a shared file must therefore stay distinct, and deleting that file
	/// clears every value in it.
	/// </summary>
	public const string SAVE_DATA_BGM_FILE = "c";
	public const string SAVE_DATA_BGM_TAG = "b";
	public const string SAVE_DATA_SE_FILE = "c";
	public const string SAVE_DATA_SE_TAG = "s";
	public const string SAVE_DATA_NEED_TO_UPLOAD_FACEBOOK_HIGH_SCORE_FILE = "f";
	public const string SAVE_DATA_NEED_TO_UPLOAD_FACEBOOK_HIGH_SCORE_TAG = "f";
	public const string SAVE_DATA_UNLOCKED_FOODS_FILE = "u";
	public const string SAVE_DATA_UNLOCKED_FOODS_TAG = "u";
	public const string SAVE_DATA_CURRENT_CUSTOMER_FILE = "c";
	public const string SAVE_DATA_CURRENT_CUSTOMER_TAG = "c";
	public const string SAVE_DATA_HIGH_SCORES_FILE = "s";
	public const string SAVE_DATA_HIGH_SCORES_TAG = "s";
	public const string SAVE_DATA_PLAY_COUNT_FILE = "s";
	public const string SAVE_DATA_PLAY_COUNT_TAG = "p";
	public const string SAVE_DATA_TOTAL_CALORIE_FILE = "s";
	public const string SAVE_DATA_TOTAL_CALORIE_TAG = "c";
	public const string SAVE_DATA_TOTAL_SCORE_FILE = "s";
	public const string SAVE_DATA_TOTAL_SCORE_TAG = "t";
	public const string SAVE_DATA_THROW_COUNTS_FILE = "t";
	public const string SAVE_DATA_THROW_COUNTS_TAG = "t";
	public const string SAVE_DATA_SHOW_REVIEW_POPUP_FILE = "r";
	public const string SAVE_DATA_SHOW_REVIEW_POPUP_TAG = "r";

	public const string SHARE_URL = "http://on.mbga.jp/mashimashi_share";
	/// <summary>
	/// CaptureDialog appends this folder to the native external storage path when it builds the
	/// album destination.
	/// </summary>
	public const string ANDROID_PICTURE_PATH = "/Pictures/MashiMashi/";

	public const string MOBAGE_APP_ID = "YOUR_MOBAGE_APP_ID";
	public const string MOBAGE_POLICY_URL = "http://sp.mbga.jp/_pf_privacy_policy?app_id=YOUR_MOBAGE_APP_ID";
	public const string APP_STORE_ID = "YOUR_APP_STORE_ID";
	public const string GOOGLE_PLAY_ID = "YOUR_GOOGLE_PLAY_ID";
	public const string FACEBOOK_SCOPE = "publish_actions";

	// フードの数が少ない時に開発用にFoodMasterの他に読み込むファイルのパス (under persistentDataPath)
	public const string DEBUG_EXTRA_FOOD_MASTER_BASE_PATH = "";
	public const int DEBUG_EXTRA_FOOD_MASTER_NUM = 8;

    public const string VERSION = "";
}
