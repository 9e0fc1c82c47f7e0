/*
 * Runs one round of a Unity stacking game in which food is thrown from the camera into a bowl.
 * Physics settles the food, and calorie total, stack height and a guilty meter decide level-ups
 * and the end of the round. Start wires input and UI events, builds GameData and plays a customer
 * cut-in, then StartGame switches to Playing. Update, LateUpdate and FixedUpdate each act only in
 * particular states, and the GameState setter changes music on every real transition. FoodStacked,
 * FoodDropped, AddGuiltyPoint, RecoverGuiltyPoint and FallFoodCutInStart are public hooks, and
 * every loaded food prefab receives this instance in its main field. Giving up, reaching the
 * forced height or filling the guilt meter freezes the foods, plays an announcement and the
 * completion sequence, then opens a result dialog that either reloads the scene or enters viewing
 * mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Game core.
/// ゲームのコアとなるメインのクラス
/// </summary>
public class GameCore : DnMonoBehaviour
{
	/// <summary>
	/// Clip names are appended to Const.SE_FOLDER_PATH and loaded from Resources each time the
	/// recover, guilty-end or finish sound plays.
	/// </summary>
	private const string SE_RECOVER = "recover";
	private const string SE_GUILTY_END = "guilty_end";
	private const string SE_FINISH = "finish";
	
	// ゲームの状態
	private GameState _gameState;
	public GameState GameState
	{
		get { return _gameState; }
		// The setter stores the value first and returns if it did not change, so music restarts
		// only on a real transition. Playing and Complete play their tracks at 0.7, and any state
		// not listed stops the music.
		set
		{
			GameState oldState = _gameState;
			_gameState = value;
			
			if (oldState == _gameState)
				return;

			if (_gameState == GameState.Playing)
				BgmManager.Play(Const.GAME_MAIN_BGM_PATH, false, 0.7f);
			else if (_gameState == GameState.Complete)
				BgmManager.Play(Const.RESULT_BGM_PATH, false, 0.7f);
			else if (_gameState == GameState.Viewing)
				BgmManager.Play(Const.RESULT_BGM_PATH, false, 0.5f);	// NOTE: Viewing時はLowPassFilterがかかり音が篭っていて変なのでボリュームを下げる。
			else
				BgmManager.Stop();
		}
	}
	
	// ゲームの設定やプレイヤーの記録などを保存しているデータ(UserDataModelと違い、ゲーム中でのみデータを保持する)
	public GameDataModel GameData
	{
		// This stays null until InitializeGameData runs from Start. The code that reads it in
		// Update and LateUpdate sits behind the Playing check, which cannot pass before then.
		get;
		private set;
	}
	
	// 投げた食品の親となるオブジェクト
	[SerializeField] private Transform _throwObjectParent = null;
	public Transform ThrowObjectParent
	{
		get { return _throwObjectParent; }
		private set { _throwObjectParent = value; }
	}
	
	/// <summary>
	/// 利用可能なゲーム内に登場する食品の情報のデータテーブル
	/// </summary>
	public Dictionary<int, FoodData> AvailableFoods
	{
		// LoadFoodsData rebuilds this with only the foods that are unlocked and whose prefab
		// loaded. FoodPrefabList gets exactly the same keys at the same time.
		get;
		set;
	}
	
	/// <summary>
	/// FoodIdから食品のプレハブが参照可能
	/// </summary>
	public Dictionary<int, Transform> FoodPrefabList
	{
		get;
		private set;
	}
	
	// 出現率から計算する全体での出現率の管理
	private int[] totalAppearRate;
	
	private int _nextFoodId;
	/// <summary>
	/// ネクストとして表示している食品のfoodId
	/// </summary>
	public int NextFoodId
	{
		get { return _nextFoodId; }
		// Every assignment also refreshes the next-food sprite. gameUI must therefore already be
		// found, which Start does before InitializeGameData sets the first value.
		set
		{
			_nextFoodId = value;
			gameUI.SetNextFoodSprite(_nextFoodId);
		}
	}
	
	/// <summary>
	/// ストックされている食品のfoodId
	/// </summary>
	public int[] StockFoodIdList
	{
		// Awake sizes this to Const.STOCK_FOOD_NUM with every slot at 0.
		// SwapCurrentFoodForStockFood treats any id <= 0 as an empty slot.
		get;
		set;
	}
	
	/// <summary>
	/// Update resets this to the throw parent's y on every Playing frame, and LateUpdate copies it
	/// into GameData.RamenHeight. Any larger value written between those two calls in the same
	/// frame becomes the ramen height.
	/// </summary>
	public float TemporaryMaxHeight
	{
		get;
		set;
	}
	
	// ドンブリ
	[SerializeField] private Transform donburi = null;

	// メインカメラ
	[SerializeField] private Camera mainCamera = null;
	
	// カメラの親となるピボット
	[SerializeField] private Transform _mainCameraPivot = null;
	public Transform MainCameraPivot
	{
		get { return _mainCameraPivot; }
		private set { _mainCameraPivot = value; }
	}
	
	/// <summary>
	/// RamenComplete_Coroutine activates this and fades it from alpha 0 to 1. StartViewingMode sets
	/// it back to 0.
	/// </summary>
	[SerializeField] private UIWidget gameoverBackgroundGroup = null;
	[SerializeField] private SwitchBackground backgrounds = null;
	[SerializeField] private Transform congratulationsParticlePrefab = null;
	[SerializeField] private Transform kira1Prefab = null;
	[SerializeField] private Transform kira2Prefab = null;
	[SerializeField] private Transform gameStartCutInPrefab = null;
	[SerializeField] private Transform howToPlayDialogPrefab = null;

	/// <summary>
	/// Both particle objects are created the first time the completion sequence needs them. After
	/// that they are only switched active or inactive, so later completions reuse them.
	/// </summary>
	private Transform ramenBacklight;
	private Transform ramenSmoke;
	
	// ドンブリ以外のUI
	private UIRoot uiRoot;
	
	// ゲームのUI
	private GameUI gameUI;
	
	// ユーザー入力
	private UserInput userInput;

	// 繰り返し音を再生する場合等で使う
	private AudioSource audioSource;

	// カメラの回転率
	private Vector3 currentCameraAngles = Vector3.zero;
	
	// カメラの注視点
	private Transform cameraLookAtTarget;

	// カメラの頂点の状態にあるかどうか
	private bool isCameraPlacedTop = true;

	// 完成時のドンブリ全体の回転
	[HideInInspector]
	public Vector3 ramenRotateSpeed = Vector3.zero;
	
	[SerializeField] private Transform resultDialogPrefab = null;
	
	[SerializeField] private Transform viewingModePartsPrefab = null;
	
	/// <summary>
	/// This reference is kept so that viewing mode can hide the dialog and EndViewingMode can show
	/// it again.
	/// </summary>
	private ResultDialog resultDialog;

	private int targetCalorie;

	#region Ramen Data
	/// <summary>
	/// Being static, the flag survives the scene reload done by Application.LoadLevel. The
	/// how-to-play dialog therefore appears only in the first round of an app session.
	/// </summary>
	private static bool isAlreadyShowTutorial = false;
	/// <summary>
	/// Each throw resets this to 0, and Update grows it only while Playing. The first throw after
	/// play starts therefore also waits Const.CONTINUOUS_THROW_BLOCK_TIME.
	/// </summary>
	private float elapsedTimeFromPreviousThrow;		// 前回の描いて落とした時刻から経過した時間
	#endregion

	#region for debug
	private bool isFoodFallingForDebug = false;
	#endregion

	#region Guilty/Recover
	/// <summary>
	/// This holds the Time.time of the first drop in the pending batch, and 0 means no batch is
	/// pending. guiltyStackingPoint keeps the largest point in the batch, so several drops inside
	/// one window cost only the biggest value. For example, drops of 3 and 5 add 5, not 8.
	/// </summary>
	private float guiltyStackingTime;
	private float guiltyStackingPoint;

	/// <summary>
	/// 累積した
	/// </summary>
	private float guiltyStackingNum;
	#endregion
	
	/// <summary>
	/// This works as an edge flag. The blinking arrow and the comment fire once when calories rise
	/// past the target, and the arrow hides again if they fall back below it.
	/// </summary>
	private bool isAlreadyReachTargetCalorie;


	/// <summary>
	/// The collections are created here so they exist before any Start runs. totalAppearRate gets
	/// one slot per rarity, indexed by the rarity value itself.
	/// </summary>
	void Awake()
	{
		StockFoodIdList = new int[ Const.STOCK_FOOD_NUM ];
		FoodPrefabList = new Dictionary<int, Transform> ();
		AvailableFoods = new Dictionary<int, FoodData> ();
		ThrowedFoodReferences = new List<GeneralFood> ();
		totalAppearRate = new int[Const.RARITY_NUM];
	}
	
	/// <summary>
	/// While the cut-in plays, the state stays UnControllable. The throw, rotate and zoom handlers
	/// wired below all check the state, so they do nothing until StartGame sets Playing.
	/// </summary>
	IEnumerator Start()
	{
		StartObserveBackKey();
	
		// Google Analyticsに計測データを送信
		GoogleAnalyticsFacade.LogGoogleAnalytics("GameMain");
		
		audioSource = GetComponent<AudioSource> ();
		uiRoot = FindObjectOfType<UIRoot> ();
		gameUI = FindObjectOfType<GameUI> ();
		userInput = FindObjectOfType<UserInput> ();

		GameState = GameState.UnControllable;

		gameUI.OnFoodStockSlotClicked += SwapCurrentFoodForStockFood;
		gameUI.OnGiveUpButtonClicked += Finish;

		gameUI.HideAll ();
		
		// The click position becomes a ray from the main camera, and ThrowObject aims along it.
		userInput.OnClicked += pos => {
			Ray ray = mainCamera.ScreenPointToRay (pos);
			ThrowObject (ray);
		};

		// The drag delta is divided by the screen size and multiplied by 100. A drag across the
		// full screen width therefore turns the view 100 degrees horizontally.
		userInput.OnDragged += delta => {
			RotateField (new Vector2 (delta.x / Screen.width, delta.y / Screen.height) * 100f);
		};
		
		// The scroll delta is halved. A positive value moves the camera forward, that is, zooms
		// in.
		userInput.OnScrolled += delta => {
			ZoomCamera (delta / 2f);
		};

		// ゲームのデータを初期化
		InitializeGameData();
		
		cameraLookAtTarget = MainCameraPivot;
		// The pivot is placed at x = z = 0 at the rounded height of the throw parent, and the
		// camera sits 10 units behind it. RotateCamera reads GameData.RamenHeight, so these steps
		// must come after InitializeGameData.
		MainCameraPivot.position = new Vector3(0f, Mathf.Round(ThrowObjectParent.position.y), 0f);
		mainCamera.transform.localPosition = new Vector3 (0f, 0f, -10f);
		
		float cameraAngle = Const.INIT_CAMERA_BASE_ANGLE;
		RotateCamera(new Vector3(cameraAngle, 0f, 0f));

		// The coroutine waits here until the customer cut-in ends, and only then does StartGame
		// enable play.
		yield return StartCoroutine(gameUI.StartGameStartCutIn(GameData.CustomerID, CustomerCutInCommentDataModel.Comment[GameData.CustomerID], GameData.TargetCalorie));

		StartGame();
	}
	
	void OnDestroy()
	{
		StopObserveBackKey();
	}

	/// <summary>
	/// The back key closes the app straight from the game scene.
	/// </summary>
	public override void OnBackKey()
	{
		DnSceneManager.CloseApp();
	}
	
	void Update()
	{
		if (GameState != GameState.Playing)
			return;

		elapsedTimeFromPreviousThrow += Time.deltaTime;
		TemporaryMaxHeight = ThrowObjectParent.position.y;
		
		// The loop walks the thrown foods newest first. A food counts against the budget only when
		// SetIsKinematicForPerformance(false) returns true. Once more than
		// Const.ACTIVE_FOOD_NUM_FOR_PERFORMANCE have counted, every older food is made kinematic.
		// With a budget of 2, the three newest counted foods stay dynamic.
		int updateNum = 0;
		for (int i = ThrowedFoodReferences.Count - 1; i >= 0 ; i--) {
			if (updateNum > Const.ACTIVE_FOOD_NUM_FOR_PERFORMANCE) {
				// NOTE: ドンブリの下に落ちていったオブジェクトに物理演算をさせない。
				ThrowedFoodReferences[i].SetIsKinematicForPerformance(true);
			}
				
			else if(ThrowedFoodReferences[i].SetIsKinematicForPerformance(false)) {
				// NOTE: Update処理の最大処理数を決め、Freeze状況を更新する。これでフレームレート依存にならないで済む。
				updateNum++;
			}
		}

		// The pending guilt is applied in one step once Const.CONTINUOUS_GUILTY_BLOCK_TIME has
		// passed since the first drop of the batch.
		if (guiltyStackingTime > 0.0f && (Time.time - guiltyStackingTime > Const.CONTINUOUS_GUILTY_BLOCK_TIME)) {
			AddStackedGuiltyPoint();
		}
	}

	/// <summary>
	/// The completion sequence tweens ramenRotateSpeed from zero to (0, 0.5, 0). While Complete,
	/// this spins the pivot 0.5 degrees per physics step around world y.
	/// </summary>
	void FixedUpdate()
	{
		if (GameState == GameState.Complete && ramenRotateSpeed.magnitude > 0.0f)
			MainCameraPivot.Rotate (ramenRotateSpeed, Space.World);
	}

	/// <summary>
	/// カメラ系の処理を実施
	/// </summary>
	void LateUpdate()
	{
		// LookAt runs in every state. The fallen-food close-up and the result camera therefore
		// keep aiming at whatever cameraLookAtTarget currently is.
		mainCamera.transform.LookAt(cameraLookAtTarget);
		
		if (GameState != GameState.Playing)
			return;

		GameData.RamenHeight = TemporaryMaxHeight;
		// When the camera is at the top, or the pivot is above the ramen height, the pivot eases
		// toward the rounded height by a fraction of smoothDeltaTime per frame. Otherwise it is
		// snapped up to stay at most 10 below the height. For example, with height 25 and pivot y
		// 12, the pivot moves to 15.
		if (isCameraPlacedTop || MainCameraPivot.position.y > GameData.RamenHeight)
			MainCameraPivot.position = Vector3.Lerp (MainCameraPivot.position, Util.SetY (ThrowObjectParent.position, Mathf.Round (GameData.RamenHeight)), Time.smoothDeltaTime);
		else if (MainCameraPivot.position.y < (GameData.RamenHeight - 10.0f))
			MainCameraPivot.position = Util.SetY (ThrowObjectParent.position, GameData.RamenHeight - 10.0f);
		
		// 毎フレームゲーム画面の情報表示を更新
		gameUI.UpdateScoreDisplay(GameData);
		backgrounds.Check (GameData.RamenHeight);
		
		if (!this.isAlreadyReachTargetCalorie && GameData.TotalCalorie >= GameData.TargetCalorie) {
			this.isAlreadyReachTargetCalorie = true;
			gameUI.giveUpButtonGroup.StartBlinkFinishArrow();
			gameUI.ShowCustomerComment(DnLocalizationManager.Get("reach_target_calorie"));
		}
		else if(this.isAlreadyReachTargetCalorie && GameData.TotalCalorie < GameData.TargetCalorie) {
			this.isAlreadyReachTargetCalorie = false;
			gameUI.giveUpButtonGroup.HideBlinkFinishArrow();
		}

		// 終了条件
		if (GameData.RamenHeight * Const.RAMEN_HEIGHT_SCALING >= Const.FORCE_END_HEIGHT) {
			// 上限の高さに到達した場合は、強制終了.
			gameUI.ShowCustomerComment(DnLocalizationManager.Get("reach_force_end_height"));
			Finish();
		}
		else if (GameData.RamenHeight * Const.RAMEN_HEIGHT_SCALING >= GameData.NextTargetHeight) {
			gameUI.ShowCustomerComment(DnLocalizationManager.Get("reach_target_height_message", GameData.NextTargetHeight));
			GameData.CurrentLevel++;
			// Every level-up makes the abura the next food, replacing the random pick.
			NextFoodId = Const.ABURA_ID;

			// 次のターゲット高さを更新する
			// 100に、レベルごとに20ずつ増える幅を加算
			GameData.NextTargetHeight += (int)(Const.GIVE_ABURA_HEIGHT_INTERVAL + 20f * (GameData.CurrentLevel - 1));
			// Once the next target lies beyond the forced end height, it cannot be reached before
			// Finish runs, so its labels are hidden.
			if (GameData.NextTargetHeight > Const.FORCE_END_HEIGHT)
				gameUI.HideTargetHeightLabels();
			
			// Each level-up zooms out by 2, and ZoomCamera's maximum distance while Playing also
			// grows by 2 per level, so the wider view stays within the limit.
			ExpandViewArea();
		}
	}
	
	#region Game Data
	/// <summary>
	/// ゲームのデータを初期化
	/// </summary>
	private void InitializeGameData()
	{
		// LoadFoodsData must run first, because SelectRandomFoodID below draws from AvailableFoods
		// and totalAppearRate.
		LoadFoodsData ();

		// CustomerIDの決定
		// UserDataModel.CurrentCustomer が対応する顧客が決まっている場合.
		// この場合は顧客が決まっているので、それを顧客データにセットする.
		// UserDataModel.CurrentCustomer が0の場合(初回起動)
		// ランダムで顧客を選択する.
		int customerId;
		// A CurrentCustomer of 0 means no customer is chosen. The keys are then copied into an
		// array and one is picked uniformly, since Random.Range with ints excludes the upper
		// bound.
		if (UserDataModel.CurrentCustomer == 0) {
			int[] customerIds = new int[CustomerResultCommentDataModel.CustomerData.Keys.Count];
			CustomerResultCommentDataModel.CustomerData.Keys.CopyTo (customerIds, 0);
			customerId = customerIds[Random.Range(0, customerIds.Length)];
		} else {
			customerId = UserDataModel.CurrentCustomer;
		}

		// The calorie target is the threshold of rank CUSTOMER_UNLOCK_RANK (5) in the customer's
		// data, so every customer needs at least six entries.
		int targetCalorie = CustomerResultCommentDataModel.CustomerData[customerId][Const.CUSTOMER_UNLOCK_RANK].threshold;
		// GameData is rebuilt from the starting constants together with the chosen customer and
		// that customer's calorie target.
		GameData = new GameDataModel (Const.INIT_TOTAL_CALORIE, Const.MAX_GUILTY_POINT, Const.FIRST_GIVE_ABURA_HEIGHT, customerId, targetCalorie);
		
		// ゲーム開始時のネクストを決定
		NextFoodId = SelectRandomFoodID();
	}
	#endregion
	
	#region Game Flow
	/// <summary>
	/// Each tutorial handler removes itself after its first click or drag, so each tutorial step
	/// advances once. The normal throw and rotate handlers still receive those same events.
	/// </summary>
	private void StartGame()
	{
		GameState = GameState.Playing;

		gameUI.ShowAll ();
		
		if (isAlreadyShowTutorial == false) {
			isAlreadyShowTutorial = true;
			// Assigning parent keeps the world transform, so localScale is reset to one
			// afterwards. The result dialog and the viewing-mode parts are set up the same way.
			Transform dialog = (Transform)Instantiate (howToPlayDialogPrefab);
			dialog.parent = uiRoot.transform;
			dialog.localScale = Vector3.one;
			dialog.GetComponent<UIWidget> ().SetAnchor (uiRoot.transform);
			HowToPlayDialog dialogScript = dialog.GetComponent<HowToPlayDialog> ();
			dialogScript.closeHandler += (HowToPlayDialog obj) => {
				Destroy (obj.gameObject);
			};

			gameUI.ShowTutorial ();
			ClickedEventHandler tutorialClickedAction = null;
			tutorialClickedAction = pos => {
				gameUI.tutorial.Tapped ();
				userInput.OnClicked -= tutorialClickedAction;
			};
			userInput.OnClicked += tutorialClickedAction;
			DraggedEventHandler tutorialOnDraggedAction = null;
			
			tutorialOnDraggedAction = pos => {
				gameUI.tutorial.Rotated ();
				userInput.OnDragged -= tutorialOnDraggedAction;
			};
			userInput.OnDragged += tutorialOnDraggedAction;
		}
	}
	#endregion

	#region Selecting Foods
	/// <summary>
	/// 食品のIDをランダムに選択
	/// </summary>
	/// <returns>foodID</returns>
	private int SelectRandomFoodID()
	{
		// 抽選が通る予定の要素をリストアップ
		float prob1 = Random.Range (0.0f, 1.0f);
		// One roll picks the tier: rarity 2 if the roll is <= RARITY2_APPEAR_RATE, rarity 1 if it
		// is within the sum of both rates, otherwise rarity 0. A tier with no available food is
		// skipped, so its share falls to the lower tiers. For example, with rates 0.05 and 0.2, a
		// roll of 0.1 gives rarity 1.
		int rarity;
		if (totalAppearRate [2] > 0 && prob1 <= Const.RARITY2_APPEAR_RATE) {
			rarity = 2;
		}
		else if (totalAppearRate [1] > 0 && prob1 <= Const.RARITY2_APPEAR_RATE + Const.RARITY1_APPEAR_RATE) {
			rarity = 1;
		}
		else {
			rarity = 0;
		}

		// リストアップした中で決定
		float target = Random.Range (0.0f, totalAppearRate [rarity]);
		// The target is uniform in [0, total], and this tier's foods add their appearRate until
		// the running sum reaches it. With rates 3 and 1 (total 4), a target of 3.5 passes the
		// first food (3) and picks the second (4).
		int threshold = 0;
		foreach (KeyValuePair<int, FoodData> pair in AvailableFoods) {
			FoodData foodData = pair.Value;
			if (foodData.rarity != rarity)
				continue;

			threshold += foodData.appearRate;	// アイテムの出現率を足していき、足した結果がターゲット以上なら当選
			if (target <= threshold) {
				return foodData.foodId;
			}
		}

		// 抽選失敗(バグ含み)
		Debug.LogWarning ("something wrong about appearRate");
		// The method returns -1 after the warning when no food of the chosen tier matched, for
		// example when rarity 0 has no available foods.
		return -1;
	}
	#endregion
	
	#region Input
	/// <summary>
	/// フィールドを左右に回転
	/// </summary>
	/// <param name="delta">カメラをどれだけ回転させるかのベクトル</param>
	public void RotateField(Vector2 delta)
	{
		// Rotation is allowed in Viewing as well as Playing, so the finished ramen can be turned
		// in viewing mode.
		if (GameState != GameState.Playing && GameState != GameState.Viewing)
			return;
			
		RotateCamera(new Vector3 (-delta.y, delta.x, 0f));
	}
	/// <summary>
	/// カメラを回転させる
	/// </summary>
	/// <param name="angleDelta">カメラをどれだけ回転させるかのベクトル</param>
	private void RotateCamera(Vector3 angleDelta)
	{
		// When tilting up would pass the maximum, the angle is held, and the pivot rises by a
		// tenth of the delta while it stays at or below the ramen height. Otherwise the camera is
		// marked as at the top. For example, with delta 5, pivot y 10 and height 20, the pivot
		// rises 0.5 and the tilt is unchanged.
		float maxRotateAngle = GameState == GameState.Viewing ? Const.CAMERA_TILT_ANGLE_MAX_IN_VIEWING_MODE : Const.CAMERA_TILT_ANGLE_MAX_IN_GAME;
		// カメラの縦回転が上限を超えた場合でかつドンブリの高さがカメラの高さを超えた場合に上昇させる.
		if (angleDelta.x > 0 && currentCameraAngles.x + angleDelta.x >= maxRotateAngle) {
			if (MainCameraPivot.position.y + angleDelta.x <= GameData.RamenHeight) {
				MainCameraPivot.Translate (new Vector3(0f, angleDelta.x / 10f, 0f), Space.World);
				isCameraPlacedTop = false;
			} else {
				isCameraPlacedTop = true;
			}

			angleDelta.x = 0;
		}
		
		// カメラの縦回転が下限を超えた場合でかつカメラピボットが最低高さを超えた場合に下降させる.
		if (angleDelta.x < 0 && currentCameraAngles.x + angleDelta.x <= Const.CAMERA_TILT_ANGLE_MIN) {
			if (MainCameraPivot.position.y + angleDelta.x >= ThrowObjectParent.position.y) {
				MainCameraPivot.Translate (new Vector3(0f, angleDelta.x / 10f, 0f), Space.World);
				isCameraPlacedTop = false;
			}

			angleDelta.x = 0;
		}
		
		// Angles build up as Euler values without wrapping, and roll is always fed 0.
		currentCameraAngles += angleDelta;
		MainCameraPivot.rotation = Quaternion.Euler (currentCameraAngles);
	}
	
	/// <summary>
	/// 撮影範囲を広げる
	/// </summary>
	public void ExpandViewArea()
	{
		// A negative delta moves the camera backward along its forward axis, which widens the
		// view.
		ZoomCamera (-2f);
	}
	
	/// <summary>
	/// カメラをズームする
	/// </summary>
	/// <param name="delta">ズーム量</param>
	public void ZoomCamera(float delta)
	{
		if (GameState != GameState.Playing && GameState != GameState.Viewing)
			return;

		// deltaを平行にずらす距離に変換
		Vector3 shiftDistance = mainCamera.transform.forward * delta;

		// シフトした時のカメラがピボットを越えないかのチェック
		// (カメラ⇒カメラピボットのベクトルとシフト後のベクトルのドット積が正になるか)
		Vector3 basePoint = mainCamera.transform.position - MainCameraPivot.position;
		// A negative dot product means the shift would carry the camera through the pivot, so the
		// zoom step is dropped.
		Vector3 targetPoint = mainCamera.transform.position + shiftDistance - MainCameraPivot.position;
		if (Vector3.Dot (basePoint, targetPoint) < 0.0f)
			return;

		// ズーム時のカメラに最大、最小限の制限を設ける.
		float cameraZ = targetPoint.magnitude;
		
		// レベルに応じた最大距離
		float baseViewMaxDistance = Const.CAMERA_ZOOM_DISTANCE_MAX_IN_GAME + 2f * GameData.CurrentLevel;

		// 観賞モードの場合はラーメンのサイズに応じて最大距離を設定する。プレイ中の場合はレベルに応じた最大距離。
		float viewMaxDistance = GameState == GameState.Playing ? baseViewMaxDistance : Mathf.Min (Const.CAMERA_ZOOM_DISTANCE_MAX_IN_VIEWING_MODE, Const.INIT_CAMERA_BASE_DISTANCE + GameData.RamenHeight);
		
		// Past either limit, the camera's local offset is rescaled to exactly that limit instead
		// of shifting. While Playing at level 3, the far limit is CAMERA_ZOOM_DISTANCE_MAX_IN_GAME
		// + 6. In Viewing, the far limit grows with ramen height up to the viewing maximum.
		if (delta > 0.0f && cameraZ <= Const.CAMERA_ZOOM_DISTANCE_MIN) {
			mainCamera.transform.localPosition = mainCamera.transform.localPosition.normalized * Const.CAMERA_ZOOM_DISTANCE_MIN;
		}
		else if (delta < 0.0f && cameraZ >= viewMaxDistance) {
			mainCamera.transform.localPosition = mainCamera.transform.localPosition.normalized * viewMaxDistance;
		}
		else {
			mainCamera.transform.Translate (shiftDistance, Space.World);
		}
	}
	
	/// <summary>
	/// 投げる.
	/// </summary>
	/// <param name="ray">画面の位置を指し示すレイ.</param>
	public void ThrowObject(Ray ray)
	{
		// A throw is ignored unless Playing and unless the cooldown since the previous throw has
		// passed.
		if (GameState != GameState.Playing)
			return;

		// 前の食品を落としてから一定時間が経過していたら投げることができるという制御
		if (elapsedTimeFromPreviousThrow < Const.CONTINUOUS_THROW_BLOCK_TIME)
			return;

		elapsedTimeFromPreviousThrow = 0f;
				
		// The food appears at the camera position, so it is launched from the viewer's point of
		// view.
		Transform throwObject = GenerateFoodPrefab (NextFoodId);
		throwObject.position = mainCamera.transform.position;
		
		// The target is the point on the ray at the camera-to-pivot distance, and the offset to it
		// becomes an instant velocity change that ignores mass. Half of gravity's size is added
		// upward. With gravity -9.81 this adds 4.905 to y.
		Vector3 targetPoint = ray.GetPoint ((mainCamera.transform.position - MainCameraPivot.position).magnitude);
		Vector3 force = targetPoint - mainCamera.transform.position;
		
		// カメラからドンブリまでの距離
		float cameraDistance = (mainCamera.transform.position - MainCameraPivot.position).magnitude;
		
		// ドンブリの位置から見て幅収まる在る程度の距離の係数
		float magicScale = 1.0f;
		Vector3 fixedForce = new Vector3 (
			force.x / magicScale,
			-Physics.gravity.y * magicScale / 2 + force.y / magicScale,
			force.z / magicScale);

		throwObject.rigidbody.AddForce (fixedForce, ForceMode.VelocityChange);

		// The throw is counted under the food just thrown, before NextFoodId is replaced by a new
		// draw.
		GameData.AddThrowCount (NextFoodId, 1);
		
		NextFoodId = SelectRandomFoodID ();
		gameUI.CloseGiveUpConfirmButtons ();	// NOTE: 新しい食材を投げたら、すでに開いている降参のボタンを閉じる。
	}
	
	/// <summary>
	/// The food is instantiated at this object's position, facing the pivot's yaw. Its scale and
	/// mass grow linearly with CurrentLevel, so with LEVELUP_FOODSIZE_SCALING 0.1 at level 2 the
	/// scale is 1.2 and the mass is 1.2 times the base.
	/// </summary>
	private Transform GenerateFoodPrefab(int foodId)
	{
		Transform prefab = FoodPrefabList [foodId];

		Transform generatedFood = (Transform)Instantiate (prefab.transform, transform.position, Quaternion.AngleAxis (MainCameraPivot.rotation.eulerAngles.y, Vector3.up));
		// Parenting under ThrowObjectParent puts the food in reach of the Freeze and
		// FreezeForFinish broadcasts.
		generatedFood.parent = ThrowObjectParent.transform;
		generatedFood.localScale = Vector3.one + Vector3.one * Const.LEVELUP_FOODSIZE_SCALING * GameData.CurrentLevel;
		
		FoodData foodData = AvailableFoods[NextFoodId];
		
		float mass = foodData.mass + foodData.mass * Const.LEVELUP_FOODSIZE_SCALING * GameData.CurrentLevel;
		
		GeneralFood food = generatedFood.GetComponent<GeneralFood> ();
		
		food.SetParameters (MainCameraPivot.position.y, foodData.calorie, foodData.guiltyPoint, foodData.recoverPoint, foodData.appearRate, mass, foodData.jointBreakForce, foodData.jointBreakTorque, foodData.angularDrag);
		return generatedFood;
	}

	#endregion
	
	#region Methods for outside accessing
	/// <summary>
	/// 罪悪度を加算.
	/// </summary>
	/// <param name="point">Point.</param>
	public void AddGuiltyPoint(float point)
	{
		// Nothing happens outside Playing or for non-positive points. This call only opens the
		// batch and keeps its maximum. GameData changes later, in AddStackedGuiltyPoint.
		if (GameState != GameState.Playing || point <= 0f)
			return;

		if (guiltyStackingTime == 0f)
			guiltyStackingTime = Time.time;

		if (point >= guiltyStackingPoint)
			guiltyStackingPoint = point;
		
		guiltyStackingNum++;
	}
	
	/// <summary>
	/// 落としたときに発生する罪悪度.
	/// </summary>
	private void AddStackedGuiltyPoint()
	{
		// The no-guilt debug mode, honoured only in debug builds, skips adding guilt. The
		// game-over check and the batch reset still run. The indicator receives the ratio to the
		// limit, from 0 to 1.
		if (!(Debug.isDebugBuild && GameDebugPanel.isNoGuiltyMode)) {
			// 罪悪度を加算
			GameData.GuiltyPoint = Mathf.Min(GameData.GuiltyPoint + guiltyStackingPoint, GameData.LimitGuiltyPoint);
			gameUI.UpdateGuiltyIndicatorValue(GameData.GuiltyPoint / GameData.LimitGuiltyPoint);
		}

		// A limit of 0 never triggers game over. GameOver sets the Gameover state, which also
		// skips the effect below.
		if (GameState == GameState.Playing && GameData.LimitGuiltyPoint > 0f && GameData.GuiltyPoint >= GameData.LimitGuiltyPoint)
		{
			GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("GameOver", "GuiltyEnd", "GameOverGuiltyEnd", 0);
			GameOver();
		}
		
		if (GameState == GameState.Playing) {
			gameUI.ShowGuiltyEffect ();
		}
		
		// Clearing the time to 0 closes the batch, so the next drop opens a new window.
		guiltyStackingTime = 0f;
		guiltyStackingPoint = 0f;
		guiltyStackingNum = 0;
	}

	/// <summary>
	/// 余分にたまっている罪悪度を帳消しにする.
	/// </summary>
	/// <param name="point">Point.</param>
	public void RecoverGuiltyPoint(float point)
	{
		// Recovery applies at once and never goes below 0. Unlike adding guilt, it does not check
		// the game state.
		if (point <= 0.0f)
			return;

		// 罪悪度をpoint分減らす
		GameData.GuiltyPoint = Mathf.Max(GameData.GuiltyPoint - point, 0.0f);
		gameUI.UpdateGuiltyIndicatorValue(GameData.GuiltyPoint / GameData.LimitGuiltyPoint);
		
		// 効果音
		NGUITools.PlaySound(Resources.Load<AudioClip>(Const.SE_FOLDER_PATH + SE_RECOVER));
	}
	
	/// <summary>
	/// 食品がドンブリに着地したときに処理する内容
	/// </summary>
	public void FoodStacked(int calorie)
	{
		// ThrowNum counts landings, while AddThrowCount counts throws per food id.
		GameData.ThrowNum ++;
		
		GameData.TotalCalorie += calorie;
	}
	
	/// <summary>
	/// 食品がドンブリから落下した時に処理する内容
	/// </summary>
	public void FoodDropped(int calorie, float guiltyPoint)
	{
		// ドンブリから落下
		// カロリーを減算
		if (calorie > 0)
			GameData.TotalCalorie -= calorie;
		
		// 罪悪度を加算
		AddGuiltyPoint(guiltyPoint);
	}
	
	/// <summary>
	/// 落ちた食材のカットインを始める
	/// </summary>
	/// <param name="closeupTarget">Closeup target.</param>
	public void FallFoodCutInStart(Transform closeupTarget)
	{
		// The state becomes UnControllable so input and Update stop during the close-up. The pivot
		// then moves over 0.5 s on unscaled time, holds for 1 s, and FallFoodCutInEnd restores the
		// view.
		if (GameState != GameState.Playing)
			return;

		GameState = GameState.UnControllable;
		
		gameUI.HideAll ();
			
		// The pivot target comes from the horizontal vector from the throw parent to the fallen
		// food, lengthened by Const.FALLED_OBJECT_CLOSEUP_DISTANCE.
		Vector3 directionTowardsCloseupTarget = Util.SetY (closeupTarget.position, ThrowObjectParent.position.y)
			- ThrowObjectParent.position;
		Vector3 forward = directionTowardsCloseupTarget.normalized;
		// The pivot position is captured here so the closure can pass it back to FallFoodCutInEnd.
		Vector3 currentCameraPosition = MainCameraPivot.position;
		Vector3 targetPosition = directionTowardsCloseupTarget + forward * Const.FALLED_OBJECT_CLOSEUP_DISTANCE;
		cameraLookAtTarget = closeupTarget;

		Sequence animation = new Sequence (new SequenceParms ()
			.IntId (gameObject.GetInstanceID ())
			.UpdateType (UpdateType.TimeScaleIndependentUpdate));
		animation.Append (HOTween.To (MainCameraPivot, 0.5f, 
			new TweenParms ()
			.NewProp ("position", targetPosition)
			.UpdateType (UpdateType.TimeScaleIndependentUpdate)));
		animation.AppendInterval (1f);
		animation.AppendCallback (() => {
			FallFoodCutInEnd(currentCameraPosition);
		});
		animation.Play ();
	}

	/// <summary>
	/// 落ちた食材のカットイン終了
	/// </summary>
	/// <param name="prevCameraPosition">Previous camera position.</param>
	public void FallFoodCutInEnd(Vector3 prevCameraPosition)
	{
		// This restores the saved pivot, Playing, a time scale of 1 and a fixed step of 0.02 s.
		// The look target returns to ThrowObjectParent.
		gameUI.ShowAll ();
		MainCameraPivot.position = prevCameraPosition;
		GameState = GameState.Playing;
		
		// タイムスケールを元に戻す
		Time.timeScale = 1.0f;

		// 固定値で20msが物理演算の時間経過
		Time.fixedDeltaTime = 0.02f;
		
		cameraLookAtTarget = ThrowObjectParent;
	}
	
	/// <summary>
	/// ストックした食材とネクストの食材を交換する
	/// </summary>
	/// <param name="stockIndex">Stock index.</param>
	public void SwapCurrentFoodForStockFood(int stockIndex)
	{
		// The next food and the slot swap places, and an empty slot (id <= 0) hands back a fresh
		// draw instead. For example, slot 0 and next 12 leave the slot at 12 and the next food
		// randomly drawn.
		int savedStockFoodId = StockFoodIdList [stockIndex];
		StockFoodIdList [stockIndex] = NextFoodId;

		// ストックを使った場合はGoogleAnalyticの統計にとる
		GoogleAnalyticsFacade.LogGoogleAnalyticsEvent ("StockButton", "Clicked", "" + NextFoodId, NextFoodId);
		
		// ストック済みの食品がない場合は、次のネクストをセット.
		if (savedStockFoodId <= 0)
			savedStockFoodId = SelectRandomFoodID ();
		
		NextFoodId = savedStockFoodId;
		gameUI.SetStockSprite (stockIndex, StockFoodIdList [stockIndex]);
	}
	#endregion
	
	#region Finish conditions
	/// <summary>
	/// Foods are frozen, buttons hidden and the state set to Gameover before the coroutine starts,
	/// so repeated calls stop at the Playing check.
	/// </summary>
	public void GameOver()
	{
		if (GameState != GameState.Playing)
			return;

		FreezeAllFoodsForFinish();

		// ボタンが重なるとうまく遊べないので演出とは関係なくゲーム終了後にボタンは隠す。
		gameUI.HideButtons ();
		
		GameState = GameState.Gameover;
		StartCoroutine(GameOver_Coroutine());
	}
	
	/// <summary>
	/// ゲームオーバーの告知演出を行う
	/// </summary>
	private IEnumerator GameOver_Coroutine()
	{
		GameState = GameState.Gameover;
		
		// 罪悪度についてのSE
		NGUITools.PlaySound(Resources.Load<AudioClip>(Const.SE_FOLDER_PATH + SE_GUILTY_END));

		// RamenComplete_Coroutine is started without being waited on, so this coroutine ends right
		// after launching it.
		yield return StartCoroutine(gameUI.ShowGameOverTextImage());

		// 「ドンブリー」の表示が終わったら、各パラメータを表示させる
		
		StartCoroutine(RamenComplete_Coroutine());
	}
	
	/// <summary>
	/// 主に降参ボタンを押した際の処理
	/// </summary>
	public void Finish()
	{
		// Besides the give-up button, LateUpdate calls this when the forced end height is reached.
		if (GameState != GameState.Playing)
			return;

		// log google analytics event
		GoogleAnalyticsFacade.LogGoogleAnalyticsEvent("GiveUp", "GiveUpExecute", "c:" + GameData.TotalCalorie + "t:" + GameData.TargetCalorie, 0);
		
		FreezeAllFoodsForFinish();
		// ボタンが重なるとうまく遊べないので演出とは関係なくゲーム終了後にボタンは隠す。
		gameUI.HideButtons ();
		
		GameState = GameState.Gameover;
		StartCoroutine(Finish_Coroutine());
	}
	
	/// <summary>
	/// 終了の告知演出を行う
	/// </summary>
	private IEnumerator Finish_Coroutine()
	{
		GameState = GameState.Gameover;
		
		// 終了のSE
		NGUITools.PlaySound(Resources.Load<AudioClip>(Const.SE_FOLDER_PATH + SE_FINISH));

		yield return StartCoroutine(gameUI.ShowFinishTextImage());
		
		StartCoroutine(RamenComplete_Coroutine());
	}
	
	/// <summary>
	/// ゲーム終了の告知演出が終了してからの一連の演出
	/// </summary>
	private IEnumerator RamenComplete_Coroutine()
	{
		ramenRotateSpeed = Vector3.zero;
		gameUI.HideAll();
		
		GameState = GameState.Complete;
		GameData.RamenHeight *= 1f;
		
		// アニメーション開始時にドンブリの周りを囲っている粒子の大きさを調整
		const float PARTICLE_SCALE_BASE = 1.0f;
		// Both particle scales are 1 + (height - base) / (base * 8). With base y 2 and height 18,
		// that is 1 + 16 / 16 = 2.
		float particleScale = PARTICLE_SCALE_BASE + (GameData.RamenHeight - ThrowObjectParent.position.y) / (ThrowObjectParent.position.y * 8f);
		
		const float PARTICLE_TRANSFORM_SCALE_BASE = 1.0f;
		float particleTransformScale = PARTICLE_TRANSFORM_SCALE_BASE + (GameData.RamenHeight - ThrowObjectParent.position.y) / (ThrowObjectParent.position.y * 8f);
		
		// ドンブリの下に敷くライトまたは光の輪の生成.
		if (GameData.Rank >= 5)
		{
			if (this.ramenBacklight == null)
			{
				string ramenBacklightPrefabPath = "Prefabs/Particles/RamenBacklight";
				ramenBacklight = (Transform)Instantiate(Resources.Load(ramenBacklightPrefabPath, typeof(Transform)));
				ramenBacklight.GetComponent<ParticleScaler>().ApplyScale(particleScale);
				ramenBacklight.localScale = Vector3.one * particleTransformScale;
				ramenBacklight.parent = donburi.parent;
				ramenBacklight.localPosition = Vector3.zero;
			}
			
			ramenBacklight.gameObject.SetActive(true);
		}
		
		// ゲーム終了時の煙
		if (this.ramenSmoke == null)
		{
			string ramenSmokePrefabPath = "Prefabs/Particles/RamenSmoke";
			ramenSmoke = (Transform)Instantiate(Resources.Load(ramenSmokePrefabPath, typeof(Transform)));
			ramenSmoke.GetComponent<ParticleScaler>().ApplyScale(particleScale);
			ramenSmoke.parent = donburi.parent;
			ramenSmoke.localPosition = Util.SetY(Vector3.zero, 1.5f);
		}
		
		ramenSmoke.gameObject.SetActive(true);
			
		gameoverBackgroundGroup.gameObject.SetActive (true);
		gameoverBackgroundGroup.alpha = 0;
		gameoverBackgroundGroup.gameObject.GetComponentInChildren<Background>().SetupForComplete(GameData.Rank);
		
		// The pivot is set halfway up the stack. With base 2 and height 18, it goes to y 10.
		MainCameraPivot.position = Util.SetY(ThrowObjectParent.position, (GameData.RamenHeight - ThrowObjectParent.position.y) / 2f + ThrowObjectParent.position.y);
		
		// 結果演出中は背景レイヤーを描画しない.
		mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Background")); 
		mainCamera.clearFlags = CameraClearFlags.Depth;

		float cameraAngle = Const.INIT_CAMERA_BASE_ANGLE;
		// Over 1 s, the camera pulls back by the base distance plus the ramen height, and the
		// pivot turns 30 degrees further around y.
		Vector3 cameraPosition = Util.SetZ (Vector3.zero, - Const.INIT_CAMERA_BASE_DISTANCE - GameData.RamenHeight);
		Quaternion cameraRotation = Quaternion.Euler(new Vector3(cameraAngle, MainCameraPivot.rotation.eulerAngles.y + 30, 0f));
		bool isUserTapped = false;

		Sequence animation = new Sequence (new SequenceParms ()
			.IntId (gameObject.GetInstanceID ()));

		// カメラのローカル位置を変更
		animation.Insert(0f, HOTween.To (mainCamera.transform, 1f, 
				new TweenParms ().NewProp ("localPosition", cameraPosition)));
		// カメラのピボットの回転角を変更
		animation.Insert(0f, HOTween.To (MainCameraPivot, 1f, 
				new TweenParms ().NewProp ("rotation", cameraRotation).Ease(EaseType.Linear)));
		// ゲーム結果の演出の背景を表示
		animation.Insert(0f, HOTween.To (gameoverBackgroundGroup, 1f, 
				new TweenParms ().NewProp ("alpha", 1.0f)));

		// ラーメンを回転させる.
		animation.Insert(0f, HOTween.To (this, 1f, 
				new TweenParms ().NewProp ("ramenRotateSpeed", new Vector3(0f, 0.5f, 0f))));
		
		// アニメーションが終了してからタップ受け付け開始
		animation.AppendInterval (1f);
		animation.AppendCallback (() => {
			ClickedEventHandler evnt = null;
			evnt = pos => {
				isUserTapped = true;
				userInput.OnClicked -= evnt;
			};
			userInput.OnClicked += evnt;
		});
		
		animation.Play ();
		
		// ゲーム完成の告知の文字列を表示
		gameUI.ShowCompleteTextImage();

		float deltaTime = 0.0f;
		// Time builds up every frame, and one sparkle fires per 0.2 s. Subtracting 0.2 instead of
		// resetting keeps the rate steady.
		while (isUserTapped == false) {
			deltaTime += Time.deltaTime;
			if (deltaTime > 0.2f) {
				if (GameData.Rank >= 4) {
					ShootCongratulations(kira1Prefab);
				} else if (GameData.Rank >= 3) {
					ShootCongratulations(kira2Prefab);
				}
				
				deltaTime -= 0.2f;
			}
			
			yield return null;
		}
		
		// Spinning stops before the dialog opens. The particles are only deactivated, so the next
		// completion can reuse them.
		ramenRotateSpeed = Vector3.zero;
		ShowResultDialog();

		if (this.ramenBacklight != null) {
			ramenBacklight.gameObject.SetActive(false);
		}

		ramenSmoke.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 祝福パーティクルを生成(ラーメンの中)
	/// </summary>
	/// <param name="particleScale">Particle scale.</param>
	private void ShootCongratulationsParticles(float particleScale = 1.0f)
	{
		// The particle is parented under the throw parent, and its scale and random offset are
		// both multiplied by particleScale.
		Transform particle = (Transform)Instantiate (congratulationsParticlePrefab);
		particle.GetComponent<ParticleScaler>().ApplyScale(particleScale);
		particle.parent = ThrowObjectParent;
		particle.localScale = Vector3.one * particleScale;
		particle.localPosition = Util.GenerateRandomVector3(-3.0f, 3.0f, 0.0f, 3.0f, -3.0f, 3.0f) * particleScale;
	}

	/// <summary>
	/// きらめきエフェクトを射出
	/// </summary>
	private void ShootCongratulations(Transform prefab)
	{
		// Each sparkle is placed under the UI root and fades in over 0.3 s, holds 0.7 s, fades out
		// over 0.3 s, then destroys itself. It runs on unscaled time.
		Transform effect = (Transform)Instantiate(prefab);
		effect.parent = uiRoot.transform;
		effect.localScale = Vector3.one;
		effect.localPosition = Util.GenerateRandomVector3(-450.0f, 450.0f, -300.0f, 300.0f, 0.0f,0.0f);

		UISprite tween = effect.GetComponent<UISprite>();
		
		Sequence animation = new Sequence (new SequenceParms ()
			.IntId (effect.GetInstanceID ()).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		animation.Append (HOTween.From (tween, 0.3f,
			new TweenParms().NewProp ("alpha", 0).UpdateType(UpdateType.TimeScaleIndependentUpdate)));
		animation.AppendInterval (0.7f);
		animation.Append (HOTween.To (tween, 0.3f,
			new TweenParms().NewProp ("alpha", 0).UpdateType(UpdateType.TimeScaleIndependentUpdate)));
		animation.AppendCallback (() => {
			Destroy(effect.gameObject);
		});
		
		animation.Play ();
	}
	
	/// <summary>
	/// 結果ダイアログを表示する
	/// </summary>
	public void ShowResultDialog()
	{
		gameUI.HideCompleteTextImage();
		
		// オブジェクトを結果画面表示用に新しくインスタンス化
		Transform dialog = (Transform)Instantiate(resultDialogPrefab);
		dialog.parent = uiRoot.transform;
		dialog.localScale = Vector3.one;
		dialog.GetComponent<UIWidget>().SetAnchor(uiRoot.transform);
		
		// ユーザーデータを更新したりアナリティクスを送信するので、ResultPanelのOpen前にSavePlayResults.
		PlayResults results = GameData.SavePlayResults();

		resultDialog = dialog.gameObject.GetComponent<ResultDialog>();
		// Choosing view mode enters viewing. Anything else reloads the current scene for a new
		// round, and the static tutorial flag survives that reload.
		resultDialog.closeHandler += delegate(bool viewMode, ResultDialog o) {
			if (viewMode) {
				StartViewingMode();
			}
			else {
				Application.LoadLevel(Application.loadedLevelName);
			}
		};
		
		resultDialog.Setup(GameData, results);
		resultDialog.Open();
	}

	/// <summary>
	/// 観賞モード開始.
	/// </summary>
	public void StartViewingMode()
	{
		// The state becomes Viewing before RotateCamera and ZoomCamera are called, because both
		// use Viewing limits and ZoomCamera does nothing outside Playing or Viewing. The last two
		// lines undo the background layer and clear mode changed in RamenComplete_Coroutine.
		GoogleAnalyticsFacade.LogGoogleAnalytics("ViewingMode");
		gameoverBackgroundGroup.alpha = 0;
		resultDialog.gameObject.SetActive (false);
		GameState = GameState.Viewing;
		
		Transform viewingModeParts = (Transform)Instantiate(viewingModePartsPrefab);
		viewingModeParts.parent = uiRoot.transform;
		viewingModeParts.localScale = Vector3.one;
		viewingModeParts.GetComponent<UIWidget>().SetAnchor(uiRoot.transform);
		// New viewing parts are instantiated on each entry and destroyed on exit.
		viewingModeParts.GetComponent<ViewingMode>().onViewingModeExited += () => {
			Destroy(viewingModeParts.gameObject);
			EndViewingMode();
		};

		RotateCamera(Vector3.zero);

		// リザルトの演出の最終カメラ位置のままで背景がでないので、カメラを少しズームする
		ZoomCamera(-0.01f);

		mainCamera.cullingMask |= 1 << LayerMask.NameToLayer("Background");
		mainCamera.clearFlags = CameraClearFlags.SolidColor;
	}

	/// <summary>
	/// 観賞モード終了.
	/// </summary>
	public void EndViewingMode()
	{
		// Returning to Complete switches music back to the result track at 0.7. ramenRotateSpeed
		// is already zero from the tap, so no spin resumes.
		GameState = GameState.Complete;
		resultDialog.gameObject.SetActive (true);
	}
	#endregion
	
	#region freeze an unfreeze foods
	/// <summary>
	/// ドンブリを構成しているすべての食品を固定する
	/// </summary>
	public void FreezeAllFoods()
	{
		// BroadcastMessage calls Freeze on every component of the parent and its children.
		// DontRequireReceiver avoids errors for objects that lack the method.
		ThrowObjectParent.BroadcastMessage("Freeze",  SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// ドンブリを構成しているすべての食品を固定する(終了演出専用)
	/// </summary>
	public void FreezeAllFoodsForFinish()
	{
		ThrowObjectParent.BroadcastMessage("FreezeForFinish",  SendMessageOptions.DontRequireReceiver);
	}
	#endregion
	
	/// <summary>
	/// 食品のデータを初期化
	/// </summary>
	public void LoadFoodsData()
	{
		// FoodDataModelにすべての食材データが読み込まれている。
		Dictionary<int, FoodData> foodsData = FoodDataModel.Foods;

		// Both tables are cleared and refilled, so calling this again picks up newly unlocked
		// foods.
		AvailableFoods.Clear ();
		FoodPrefabList.Clear ();

		foreach (KeyValuePair<int, FoodData> pair in foodsData)
		{
			FoodData foodData = pair.Value;

			if (UserDataModel.UnlockedFood.Contains(foodData.foodId) == false)
			{
				Debug.Log("locked " + foodData.foodId);
				continue;
			}

			string foodResourcePath = Const.FOOD_PREFABS_FOLDER_PATH + foodData.foodId;
			GameObject foodResource = Resources.Load(foodResourcePath) as GameObject;
			
			if(foodResource == null)
			{
				Debug.LogError("Load " + foodData.name + " prefab failed. (" + foodResourcePath + ")");
				continue;
			}

			Debug.Log("unlocked " + foodData.foodId);
			// Just before this, the prefab asset's GeneralFood.main is set to this instance. Every
			// food later instantiated from that prefab therefore carries the reference.
			AvailableFoods.Add(foodData.foodId, foodData);

			// ゲームシーンのメインオブジェクトの参照情報をコンポーネントに仕込む
			foodResource.GetComponent<GeneralFood> ().main = this;
			FoodPrefabList.Add(foodData.foodId, foodResource.transform);
		}
		
		// 出現率の計算(食品レアリティ的にはここで計算しなくても固定だけど、いちおうここでやってます)
		for (int rarity = 0; rarity < totalAppearRate.Length; rarity++){
			totalAppearRate [rarity] = 0;
		}
		// The appear rates are summed per rarity, so each food's rarity must be below
		// Const.RARITY_NUM. Rates 3 and 1 at rarity 0 give totalAppearRate[0] = 4.
		foreach (KeyValuePair<int, FoodData> pair in AvailableFoods) {
			FoodData foodData = pair.Value;
			totalAppearRate [foodData.rarity] += foodData.appearRate;
		}
	}
	
	/// <summary>
	/// デバッグ用:食品を連続して自動で落とす.
	/// </summary>
	private IEnumerator FallFoodForDebug()
	{
		// The loop drops one food every 0.5 s from 5 above the ramen height, with a random
		// horizontal offset of up to 1.5 and a downward velocity of 10. It stops when the state
		// leaves Playing or the debug fall mode is turned off.
		while (true) {
			if (GameState != GameState.Playing || GameDebugPanel.isFoodFallMode == false)
				break;
			
			Transform throwObject = GenerateFoodPrefab (NextFoodId);
			throwObject.position = Util.SetY (ThrowObjectParent.position, GameData.RamenHeight + 5.0f) + Util.GenerateRandomVector3 (-1.5f, 1.5f, 0.0f, 0.0f, -1.5f, 1.5f);
			throwObject.rigidbody.AddForce (Vector3.down * 10.0f, ForceMode.VelocityChange);
			
			GameData.AddThrowCount (NextFoodId, 1);
			NextFoodId = SelectRandomFoodID ();
			
			yield return new WaitForSeconds (0.5f);
		}
	}

	/// <summary>
	/// デバッグ用: 食材をゲームの座標として見たときの特定の高さで固定する.
	/// </summary>
	public void SetFoodToSpecifiedHeightForDebug(float height)
	{
		// A fixed id is spawned at the given height and is then marked stacked, counted and
		// frozen, bypassing the throw physics.
		NextFoodId = 101;
			
		Transform throwObject = GenerateFoodPrefab (NextFoodId);
		throwObject.position = Util.SetY (ThrowObjectParent.position, height);
		
		GeneralFood food = throwObject.GetComponent<GeneralFood>();
		food.OnFoodStacked();
		food.IsStacked = true;
		food.Freeze();
		
		GameData.AddThrowCount (NextFoodId, 1);
	}

	/// <summary>
	/// デバッグ用: ドンブリの中の食品を全部システム的にドンブリの外に出す.
	/// </summary>
	public void PurgeAllFoodsForDebug()
	{
		// The no-guilt mode is switched on around the purge so dropping everything does not end
		// the game, then the previous value is restored. Donburi is itself a GeneralFood, so it is
		// skipped.
		try {
			bool prevIsNoGuiltyMode = GameDebugPanel.isNoGuiltyMode;
			GameDebugPanel.isNoGuiltyMode = true;

			GeneralFood[] foods = FindObjectsOfType<GeneralFood>();
			foreach (GeneralFood food in foods) {
				if (food is Donburi) continue;
				food.Falled();
			}

			GameDebugPanel.isNoGuiltyMode = prevIsNoGuiltyMode;
		}
		catch {}
	}

	/// <summary>
	/// Awake creates this list, and Update treats its last entries as the newest foods.
	/// </summary>
	public List<GeneralFood> ThrowedFoodReferences
	{
		get;
		set;
	}
}
