/*
 * Wraps the Facebook Unity SDK behind static calls for login, permission checks, name and picture
 * lookup, friend invites, feed posts and Graph API scores, each reporting through a typed
 * callback. Every public entry point except IsLoggedIn and UserId first goes through
 * FacebookInitialize on the lazily created singleton. That method runs FB.Init once and answers
 * later calls at once. Only on success does control pass to a matching Internal method; otherwise
 * a non-null callback gets a failure value. The Internal methods call FB.API, FB.Login,
 * FB.AppRequest or FB.Feed and hand the FBResult to an InternalOn handler, which treats a
 * non-empty Error as failure and otherwise parses the JSON text with MiniJSON. Granted permissions
 * are cached per instance in activePermissions, filled by login and the cached lookups and dropped
 * on logout.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Facebook;
using Facebook.MiniJSON;


/// <summary>
/// Runs as a component so the SDK callbacks and the login coroutine have a MonoBehaviour to run on;
/// the static entry points reach it only through Instance.
/// </summary>
public class FacebookSDKFacade : MonoBehaviour {

    /// <summary>
    /// Outcome for callbacks that need more than a bool; CANCELLED is 0, so
    /// default(FACEBOOK_RESPONSE_STATE) reads as cancelled.
    /// </summary>
    public enum FACEBOOK_RESPONSE_STATE {
        CANCELLED = 0, //ログインを停止したり、リクエストをキャンセルしたり
        SUCCEEDED, //成功
        FAILED,//失敗
        /// <summary>
        /// Reported only by PlayerScore, when the score list comes back empty.
        /// </summary>
        NO_SCORE
    }

    //ログイン成功
    public delegate void OnLoginCompleteDelegate( FACEBOOK_RESPONSE_STATE state, string userId = "" );

    //アクセス権限取得成功
    public delegate void OnGetPermissionsCompleteDelegate( bool succeeded, HashSet<string> permissions = null );

    //アクセス権限確認
    private delegate void OnContainsPermissionsCompleteDelegate( bool succeeded, HashSet<string> permissions = null );

    //初期化完了
    public delegate void OnInitializedDelegate(bool succeeded);
    //Score削除成功
    public delegate void OnDeletePlayerScoreCompleteDelegate(bool succeeded);
    //名前取得成功
    public delegate void OnGetNameComplete( FACEBOOK_RESPONSE_STATE state, string name = "" );
    //Scoreをポスト成功
    public delegate void OnPostScoreCompleteDelegate(bool succeeded);
    //画像取得成功
    public delegate void OnGetPictureTextureCompleteDelegate(bool succeeded, Texture2D texture = null);
    //Score取得成功
    public delegate void OnGetPlayerScoreCompleteDelegate(FACEBOOK_RESPONSE_STATE state, int score = 0);
    //Scoreロード成功
    public delegate void OnLoadScores(bool succeeded, List<object> scores = null);
    //権限確認
    public delegate void OnHasPermissionsCompleteDelegate(bool succeeded);
    //フィードへのポスト成功
    public delegate void OnPostFeedCompleteDelegate(FACEBOOK_RESPONSE_STATE state, string id = "");
    //招待フレンド送信成功
    public delegate void OnOpenInviteFriendsCompleteDelegate(FACEBOOK_RESPONSE_STATE state, long fromId = 0, List<long> toIds = null);

    /// <summary>
    /// Set once by Instance and pointing at the component on the hidden object created there.
    /// </summary>
    private static FacebookSDKFacade instance;

    /// <summary>
    /// Becomes true only in SetInit after FB.Init calls back, and nothing here sets it back to
    /// false afterwards, so later FacebookInitialize calls answer synchronously.
    /// </summary>
    private static bool initialized;

    /// <summary>
    /// Cached permission names; null means not loaded yet or dropped by logout and makes the cached
    /// lookup ask the server, while an empty set is a loaded cache with nothing granted.
    /// </summary>
    private HashSet<string> activePermissions;

    private static OnInitializedDelegate ed;

    private FacebookSDKFacade()
    {
    }

    public static FacebookSDKFacade Instance {
        get {
            // Created lazily on first access; Unity only allows creating a GameObject on the main
            // thread, so the first call must come from there.
            if (instance == null) {
                var facebookSDKFacadeObj = new GameObject("_FacebookSDKFacade");

                instance = facebookSDKFacadeObj.AddComponent<FacebookSDKFacade>();
                // HideAndDontSave keeps the object out of the hierarchy and saved scenes, and
                // Unity does not destroy it on scene load, so the singleton and its cache outlive
                // scene changes.
                facebookSDKFacadeObj.hideFlags = HideFlags.HideAndDontSave;
            }

            return instance;
        }
    }

    /// <summary>
    /// FacebookSDKFacade初期化
    /// </summary>
    /// <param name="callback">初期化完了通知</param>
    public static void Initialize(OnInitializedDelegate callback) {
        // The callback fires synchronously when already initialized or offline, otherwise later
        // from the SDK's init callback.
        Instance.FacebookInitialize(callback);
    }

    /// <summary>
    /// 初期化済みのCHECK
    /// </summary>
    /// <param name="callback">Callback.</param>
    private void FacebookInitialize(OnInitializedDelegate callback) {
        // Already initialized: answer immediately without calling into the SDK again.
        if (initialized) {
            callback(true);
            return;
        }

        //ネットワークエラーの場合処理しない
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            // With no network FB.Init is never started, so initialized stays false and the next
            // call tries again.
            callback(false);
            return;
        }

        initialized = false;

        //Facebookの初期化
        FB.Init(
            () => { this.SetInit(callback); },
            this.OnHideUnity //Unity画面を非表示の判定
        );
    }

    /// <summary>
    /// FBの初期化済みを設定
    /// </summary>
    /// <param name="callback">FacebookSDKFacade初期化完了通知</param>
    private void SetInit(OnInitializedDelegate callback) {
            // Runs from FB.Init's completion callback; initialized is set before calling back, so
            // a facade call made from inside the callback takes the fast path.
            Trace( "FacebookSDKFacade: SetInit" );
        //FB初期化済み
        initialized = true;

        //ログインの場合
        if (FB.IsLoggedIn) {
            // Only traced; the existing session's permissions are not loaded into the cache here.
            this.Trace("FacebookSDKFacade: Already logged in");
        }

        callback(true);
    }

    /// <summary>
    /// Unity Web Playerが非表示の場合実行
    /// </summary>
    /// <param name="isGameShown">If set this flag is set to true, the game is shown, false hidden.</param>
    private void OnHideUnity( bool isGameShown ) {
            // Passed to FB.Init as the hide-Unity handler; it only traces and leaves the game
            // state alone.
            Trace( "FacebookSDKFacade: OnHideUnity" );
    }

    /// <summary>
    /// facebookログインを呼び出し、アクセス権限をほしいモノを列挙したリストを引数に渡す
    /// ユーザーのJSONobjectのidとユーザー認証トークン(UserAccessToken)が返されたら通信に成功
    /// </summary>
    /// <param name="scope">取得したい権限一覧</param>
    /// <param name="callback">取得した権限一覧</param>
    public static void Login(string scope = "email,publish_actions", OnLoginCompleteDelegate callback = null) {
        // Scope is a comma-separated permission list; createHashSet later strips spaces, so
        // "email, publish_actions" asks for the same set as the default.
        Instance.FacebookInitialize( delegate(bool succeeded) {

            if (succeeded) {
                Instance.InternalLogin(scope, callback);
            } else if (callback != null) {
                // Initialization failure is reported as FAILED with an empty user id.
                callback(FACEBOOK_RESPONSE_STATE.FAILED, string.Empty);
            }
        });
    }

    /// <summary>
    /// ログインのチェック
    /// </summary>
    /// <param name="callback">コールバック</param>
    public static void HasPermissions(string scope, OnHasPermissionsCompleteDelegate callback) {
        // Unlike Login this never opens a dialog: it reports false when init fails or no session
        // exists, and otherwise checks the scope against the cached permissions, fetching them
        // once if the cache is empty.
        Instance.FacebookInitialize(delegate(bool succeeded) {
            if (succeeded == false ) {
                callback(false);
                return;
            }

            //ログインしていない
            if (!FacebookSDKFacade.IsLoggedIn()) {
                callback(false);
                return;
            }

            //ログインしている
            Instance.InternalContainsPermissionsWithCache(scope, delegate(bool _succeeded, HashSet<string> permissions) {
                // Only the subset result is forwarded; the permission set itself is dropped.
                callback(_succeeded);
            });
        });
    }

    /// <summary>
    ///  facebookログアウトを呼び出し、facebook上のキャッシュを破棄する
    /// </summary>
    public static void Logout() {
        // If initialization fails, logout is skipped and nothing is reported back.
        Instance.FacebookInitialize( delegate(bool succeeded) {
            //初期化成功
            if (succeeded) {
                Instance.InternalLogout();
            }
        });
    }

    /// <summary>
    /// 以下をコールバックに返す
    /// </summary>
    /// <param name="callback">成功判定、権限一覧</param>
    public static void GetPermissions(OnGetPermissionsCompleteDelegate callback = null) {
        Instance.FacebookInitialize( delegate(bool succeeded) {
            if (succeeded) {
                // May answer from the cache without a network call; the set passed back is then
                // the cache instance itself.
                Instance.InternalGetPermissionsWithCache(callback);
            } else if (callback != null) {
                callback(false, null);
            }
        });
    }


    /// <summary>
    /// ログインの判定
    /// </summary>
    /// <returns>Facebookのログイン判定</returns>
    public static bool IsLoggedIn() {
        // Reads the SDK's state directly without going through FacebookInitialize.
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// FacebookのユーザーID
    /// </summary>
    /// <returns>FacebookのユーザーID</returns>
    public static string UserId() {
        return FB.UserId;
    }

    /// <summary>
    /// 指定したFBAPIを呼び出すと、コールバックメソッドに通信に成功した場合は名前、失敗した場合はnullが帰ってくる
    /// </summary>
    /// <param name="facebookID">FacebookのユーザーID</param>
    /// <param name="callback">名前、失敗した場合はnull</param>
    public static void GetName(string facebookID, OnGetNameComplete callback = null) {
        Instance.FacebookInitialize( delegate(bool succeeded) {
            if (succeeded) {
                Instance.InternalGetName(facebookID, callback);
            } else if (callback != null) {
                // On failure the name argument takes the delegate's default, an empty string.
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
        });
    }

    /// <summary>
    /// facebookの招待送信フォームオーバーレイ
    /// </summary>
    /// <param name="appRequestField">項目</param>
    public static void OpenInviteFriends(AppRequestField appRequestField = null, OnOpenInviteFriendsCompleteDelegate callback = null) {
        // A null field is replaced by a fixed default request inside InternalOpenInviteFriends.
        Instance.FacebookInitialize( delegate(bool succeeded) {
            if (succeeded) {
                Instance.InternalOpenInviteFriends(callback, appRequestField);
            } else if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
        });
    }

    /// <summary>
    /// 送信メッセージを変更したフレンド一覧送信
    /// facebookの招待送信フォームオーバーレイ
    /// メッセージのみ設定、他の項目は固定
    /// </summary>
    /// <param name="message">メッセージ</param>
    public static void OpenInviteFriends(string message, string title, OnOpenInviteFriendsCompleteDelegate callback = null) {
        //リクエストオブジェクト
        AppRequestField appRequestField = new AppRequestField(
            string.Empty,
            string.Empty,
            "[\"all\", \"app_users\", \"app_non_users\"]",
            "{}",
            string.Empty,
            string.Empty,
            null
        );
        //メッセージ、タイトルの設定
        appRequestField.friendSelectorMessage = message;
        // Only message and title vary; the other constructor arguments match the fixed request
        // InternalOpenInviteFriends builds for a null field, including the
        // all/app_users/app_non_users filter list.
        appRequestField.friendSelectorTitle   = title;

        // The field is built before initialization and captured by the delegate, so it is used
        // only once init succeeds.
        Instance.FacebookInitialize(delegate(bool succeeded) {
            if (succeeded) {
                Instance.InternalOpenInviteFriends(callback, appRequestField);
            } else if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
        });
    }

    /// <summary>
    /// A null field becomes an all-empty PostOnFeedField in InternalPostOnFeed.
    /// </summary>
    public static void PostOnFeed(PostOnFeedField postOnFeedField = null, OnPostFeedCompleteDelegate callback = null) {
        Instance.FacebookInitialize( delegate(bool succeeded) {
            if (succeeded) {
                Instance.InternalPostOnFeed(callback, postOnFeedField);
            } else if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
        });        
    }

    public static void PostOnFeed(string link, string linkName, string linkDescription, OnPostFeedCompleteDelegate callback = null) {
        //リクエストオブジェクト
        PostOnFeedField postOnFeedField = new PostOnFeedField(
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
            string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        // Starts from all ten fields empty and fills only the link, its name and its description;
        // every other feed field reaches FB.Feed as an empty string.
        postOnFeedField.feedLink            = link;
        postOnFeedField.feedLinkName        = linkName;
        postOnFeedField.feedLinkDescription = linkDescription;

        Instance.FacebookInitialize(delegate(bool succeeded) {
            if (succeeded) {
                Instance.InternalPostOnFeed(callback, postOnFeedField);
            } else if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
        });
    }

    /// <summary>
    /// 以下をコールバックに返す
    /// </summary>
    /// <param name="score">送信スコア</param>
    /// <param name="callback">成功の場合はTrue、失敗の場合はFALSE</param>
    public static void PostScore(int score, OnPostScoreCompleteDelegate callback = null) {
        Instance.FacebookInitialize(delegate(bool succeeded) {
            if (succeeded) {
                Instance.InternalPostScore(score, callback);
            } else if (callback != null) {
                callback(false);
            }
        });
    }

    /// <summary>
    /// 以下をコールバックに返す
    /// </summary>
    /// <param name="callback">取得スコア</param>
    public static void FriendScores(OnLoadScores callback = null) {
        Instance.FacebookInitialize(delegate(bool succeeded) {
            if (succeeded) {
                Instance.InternalFriendScores(callback);
            } else if (callback != null) {
                // Failure leaves the scores argument at the delegate default, null.
                callback(false);
            }
        });
    }

    /// <summary>
    /// 以下をコールバックに返す
    /// </summary>
    /// <param name="facebookID">FacebookのユーザーID</param>
    /// <param name="callback">プレイヤーのスコア</param>
    public static void PlayerScore(string facebookID, OnGetPlayerScoreCompleteDelegate callback = null) {
        Instance.FacebookInitialize( delegate(bool succeeded) {
            if (succeeded) {
                Instance.InternalPlayerScore(facebookID, callback);
            } else if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
        });
    }

    /// <summary>
    /// Issues a DELETE on the given id's scores and reports only success or failure.
    /// </summary>
    public static void DeletePlayerScore(string facebookID, OnDeletePlayerScoreCompleteDelegate callback = null) {
        Instance.FacebookInitialize( delegate(bool succeeded) {
            if (succeeded) {
                Instance.InternalDeletePlayerScore(facebookID, callback);
            } else if (callback != null) {
                callback(false);
            }
        });
    }

    /// <summary>
    /// 画像取得
    /// width・height・typeは指定がない場合パラメータに送信しない
    /// </summary>
    /// <param name="facebookID"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="type"></param>
    /// <param name="callback"></param>
    public static void GetPictureTexture(string facebookID, int? width = null, int? height = null, string type = null, OnGetPictureTextureCompleteDelegate callback= null) {
        // Null width, height or type are left out of the request path; see GetPictureURL.
        Instance.FacebookInitialize(delegate(bool succeeded) {
            if (succeeded) {
                Instance.InternalGetPictureTexture(facebookID, width, height, type, callback);
            } else if (callback != null) {
                callback(false);
            }
        });
    }

    /// <summary>
    /// 画像URL生成
    /// width・height・typeは指定がない場合パラメータに送信しない
    /// </summary>
    /// <param name="facebookID"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private static string GetPictureURL(string facebookID, int? width = null, int? height=null, string type=null) {
        string url  = string.Format("/{0}/picture", facebookID);
        // Each optional part starts with "&", so args is either empty or begins with "&".
        string args = (width  != null) ? "&width="  + width.ToString()  : string.Empty;
               args+= (height != null) ? "&height=" + height.ToString() : string.Empty;
               args+= (type   != null) ? "&type="   + type              : string.Empty;

        // The query is added only when some option is set; for example, id 42 with width 50 and
        // type "square" gives "/42/picture?g&width=50&type=square", and with no options just
        // "/42/picture".
        if (args != string.Empty) {
            url += "?g" + args;
        }

        return url;
    }

    /// <summary>
    /// デバッグフラグが立っていた場合に表示
    /// </summary>
    /// <param name="message">デバッグ表示文言</param>
    private void Trace(string message) {
        // Debug.isDebugBuild is true in the editor and in development builds, so release builds
        // log nothing from here.
        if (Debug.isDebugBuild) {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// facebookにログインし、返り値のJSONobjectのidを返す
    /// スコープはコンマで区切る
    /// </summary>
    /// <param name="scope"></param>
    private void InternalLogin(string scope = "email,publish_actions", OnLoginCompleteDelegate callback = null) {
            Trace( "FacebookSDKFacade: InternalLogin" );
        // Existing session: read current permissions from the server, bypassing the cache, and
        // show FB.Login again only if a requested scope is missing.
        if (FB.IsLoggedIn == true) {
            InternalContainsPermissions(scope, delegate(bool succeeded, HashSet<string> permissions) {
                //権限がぜんぶある場合
                if (succeeded) {
                    // The fresh server answer replaces the cache so later cached checks see it.
                    RewritePermissionsCache(permissions);
                    if (callback != null) {
                        callback(FACEBOOK_RESPONSE_STATE.SUCCEEDED, FB.UserId);
                    }
                }else {
                    // Missing permissions go straight to the full-scope login; its result is
                    // checked again in InternalOnLoginComplete.
                    FB.Login(scope, result => this.InternalOnLoginComplete(result, scope, callback));
                }
            });
        } else {
            // No session: log in with basic_info first, then the requested scope is asked for in a
            // second login started from InternalOnLoginCompleteBasicInfo.
            FB.Login("basic_info", result => this.InternalOnLoginCompleteBasicInfo(result, scope, callback));
        }
    }

    /// <summary>
    /// スコープが含まれているかチェック
    /// </summary>
    /// <param name="scope">スコープ</param>
    /// <param name="callback">コールバック</param>
    private void InternalContainsPermissions(string scope = "email,publish_actions", OnContainsPermissionsCompleteDelegate callback = null) {
            Trace("FacebookSDKFacade: InternalContainsPermissions");

        // The scope is parsed before the request; for example, "email, publish_actions" becomes
        // {"email","publish_actions"}.
        HashSet<string> targetScopes = createHashSet(scope);

        InternalGetPermissions(delegate(bool succeeded, HashSet<string> permissions) {
            if (!succeeded) {
                callback(false);
                return;
            }

            // Every requested name must be granted; for example, requesting {email,
            // publish_actions} against granted {email, user_friends} gives false.
            bool isContains = targetScopes.IsSubsetOf(permissions);

            // The granted set is passed along even when the check fails.
            callback(isContains, permissions);
        });
    }

    /// <summary>
    /// スコープが含まれているかチェック
    /// NOTE キャッシュが無い場合は取得し、キャッシュを作成
    /// </summary>
    /// <param name="scope">スコープ</param>
    /// <param name="callback">コールバック</param>
    private void InternalContainsPermissionsWithCache(string scope = "email,publish_actions", OnContainsPermissionsCompleteDelegate callback = null) {
            // Same check as InternalContainsPermissions but reads activePermissions when present,
            // so it can answer without a request and does not refresh an existing cache.
            Trace("FacebookSDKFacade: InternalContainsPermissionsWithCache");

        HashSet<string> targetScopes = createHashSet(scope);

        InternalGetPermissionsWithCache(delegate(bool succeeded, HashSet<string> permissions) {
            if (!succeeded) {
                callback(false);
                return;
            }

            bool isContains = targetScopes.IsSubsetOf(permissions);

            callback(isContains, permissions);
        });
    }

    /// <summary>
    /// スコープをHashSetで指定して生成する
    /// </summary>
    /// <param name="scope">hogeA, hogeB といったカンマ区切り文字列</param>
    /// <returns>無駄な空白を消したHashSet</returns>
    private HashSet<string> createHashSet(string scope) {
        //スコープをきって登録
        //一個も無かったらspritメソッドの返り値は{ "" }
        string[] targets = scope.Split(',');

        HashSet<string> targetScopes = new HashSet<string>();

        // All spaces are removed, not only leading and trailing ones, and duplicates collapse in
        // the set; for example, "a, b,a" gives {"a","b"}.
        foreach (var target in targets) {
            //空白を除去
            targetScopes.Add(target.Replace(" ", string.Empty));
        }

        return targetScopes;
    }

    /// <summary>
    /// 初期化済みを確認し、ログアウトをコールする
    /// </summary>
    private void InternalLogout() {
            Trace( "FacebookSDKFacade: InternalLogout" );
        // The cache is dropped before FB.Logout, so no later cached check reports the old
        // session's permissions.
        DeletePermissionCache();
        FB.Logout();
    }

    private void InternalGetPermissions(OnGetPermissionsCompleteDelegate callback = null) {
        // Graph call to /me/permissions; DeserializePermissions turns the text into the names
        // whose value is 1.
        FB.API("/me/permissions", HttpMethod.GET,
            delegate(FBResult result) {
                // An error counts only when non-null and non-empty; an empty Error string is
                // treated as success. The same test guards every handler below.
                if (result.Error != null && result.Error.Length != 0) {
                    Trace( "FacebookSDKFacade: OnInternalGetPermissions(ERROR)" + result.Error );

                    if (callback != null) {
                        callback(false);
                    }
                } else {
                    Trace("FacebookSDKFacade: " + result.Text);
                    HashSet<string> permissions = DeserializePermissions(result.Text);
                    if (callback != null) {
                        callback(true, permissions);
                    }
                }
        });
    }

    private void InternalGetPermissionsWithCache(OnGetPermissionsCompleteDelegate callback = null) {
        // Only a null cache triggers a request; a loaded cache, even an empty one, is returned as
        // is.
        if (activePermissions == null) {
            InternalGetPermissions(delegate(bool succeeded, HashSet<string> permissions) {
            if (!succeeded) {
                if (callback != null) {
                    callback(false);
                }
                return;
            }
            // The cache is filled before the callback runs, and the callback receives the cache
            // set itself rather than the fetched set.
            RewritePermissionsCache(permissions);
            if (callback != null) {
                callback(true, activePermissions);
            }
            });
        } else if (callback != null) {
            // Answered synchronously from the cache.
            callback(true, activePermissions);
        }
    }

    private void RewritePermissionsCache(HashSet<string> permissions) {
        if (activePermissions == null) {
            activePermissions = new HashSet<string>();
        }
        // Old entries are cleared so revoked permissions disappear, and the contents are copied
        // in, so later changes to the caller's set do not reach the cache.
        activePermissions.Clear();
        foreach (var permission in permissions) {
            activePermissions.Add(permission);
        }
    }

    private void DeletePermissionCache() {
        // Null rather than empty, so the next cached lookup goes back to the server.
        activePermissions = null;
    }

    /// <summary>
    /// UserIDを指定して、facebook上の名前を取得
    /// </summary>
    /// <param name="facebookID">FacebookのユーザーID</param>
    /// <param name="callback">名前</param>
    private void InternalGetName(string facebookID, OnGetNameComplete callback = null) {
            Trace("FacebookSDKFacade: InternalGetName");
        // GET on the user's node; InternalOnGetName picks out the name field.
        FB.API("/" + facebookID, HttpMethod.GET, result => this.InternalOnGetName(result, callback));
    }

    /// <summary>
    /// facebookの招待送信フォームオーバーレイ
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="appRequestField">項目</param>
    private void InternalOpenInviteFriends(OnOpenInviteFriendsCompleteDelegate callback = null, AppRequestField appRequestField = null) {
        Trace("FacebookSDKFacade: InternalOpenInviteFriends");
        // A null field gets the same fixed arguments as the message/title overload, with empty
        // message and title.
        if (appRequestField == null ) {
            appRequestField = new AppRequestField(
                                string.Empty,
                                string.Empty,
                                "[\"all\", \"app_users\", \"app_non_users\"]",
                                "{}",
                                string.Empty,
                                string.Empty,
                                null);
        }

        int? friendSelectorMax  = null;
        // An empty max sends no limit; otherwise it must parse as an int, for example "25" becomes
        // 25, and a non-numeric string makes int.Parse throw.
        if (appRequestField.friendSelectorMax != string.Empty) {
            friendSelectorMax = int.Parse(appRequestField.friendSelectorMax);
        }

        // Exclude ids are a comma-separated string split without trimming, for example "11,22"
        // becomes ["11","22"]; an empty string means none.
        string[] friendSelectorExcludeIds = ( appRequestField.friendSelectorExcludeIds == string.Empty ? null : appRequestField.friendSelectorExcludeIds.Split(','));

        // Recipient ids are always null here; only the filters, exclude ids and max shape the
        // selection.
        FB.AppRequest(
                      appRequestField.friendSelectorMessage,
                      null,
                      appRequestField.friendSelectorFilters,
                      friendSelectorExcludeIds,
                      friendSelectorMax,
                      appRequestField.friendSelectorData,
                      appRequestField.friendSelectorTitle,
                      result => this.InternalOnInviteFriendsComplete(result, callback)
        );
    }

    /// <summary>
    /// フィードへの投稿
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="postOnFeedField"></param>
    private void InternalPostOnFeed(OnPostFeedCompleteDelegate callback = null, PostOnFeedField postOnFeedField = null) {
        // A null field posts with every feed field empty.
        if (postOnFeedField == null) {
            postOnFeedField = new PostOnFeedField(
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        }

        //扱ってない(filters.typeと一緒）
        Dictionary<string, string[]> filters = null;

        // Field values go out as given, including empty strings, and the filters argument is
        // always null.
        FB.Feed(
                postOnFeedField.feedToId,
                postOnFeedField.feedLink,
                postOnFeedField.feedLinkName,
                postOnFeedField.feedLinkCaption,
                postOnFeedField.feedLinkDescription,
                postOnFeedField.feedPicture,
                postOnFeedField.feedMediaSource,
                postOnFeedField.feedActionName,
                postOnFeedField.feedActionLink,
                postOnFeedField.feedReference,
                filters,
                result => this.InternalOnPostOnFeedComplete(result, callback)
        );
    }

    /// <summary>
    /// Facebookにスコアをポスト
    /// </summary>
    /// <param name="score">送信スコア</param>
    /// <param name="callback">送信の成功失敗</param>
    private void InternalPostScore(int score, OnPostScoreCompleteDelegate callback = null) {
        var scoreData = new Dictionary<string, string>();
        // The form data is string-valued, so the score is sent in decimal form; for example, 1500
        // becomes "1500".
        scoreData["score"] = score.ToString();

        // POSTs to the logged-in user's scores edge; success is only the absence of an error.
        FB.API("/" + "me" + "/scores", HttpMethod.POST,
            result => this.InternalOnPostScoreCompleted(result, callback), scoreData );
    }

    /// <summary>
    /// Facebookからフレンドのスコアを取得
    /// </summary>
    /// <param name="callback">スコア取得成功失敗</param>
    private void InternalFriendScores(OnLoadScores callback = null) {
        // Scores are read from the app's scores edge through FB.AppId, not from a user id, and the
        // handler returns the whole data list.
        FB.API("/" + FB.AppId + "/scores", HttpMethod.GET,
            result => this.InternalOnLoadScores(result, callback));
    }

    /// <summary>
    /// FacebookからプレイヤーのIDを引数にスコアを取得
    /// </summary>
    private void InternalPlayerScore(string facebookID, OnGetPlayerScoreCompleteDelegate callback = null) {
        // Reads the given user's scores; InternalOnGetPlayerScore uses only the first entry.
        FB.API("/" + facebookID + "/scores", HttpMethod.GET,
            result => this.InternalOnGetPlayerScore(result, callback));
    }

    private void InternalDeletePlayerScore(string facebookID, OnDeletePlayerScoreCompleteDelegate callback = null) {
        FB.API("/" + facebookID + "/scores", HttpMethod.DELETE,
            result => this.InternalOnDeletePlayerScore(result, callback));
    }

    private void InternalGetPictureTexture(string facebookID, int? width = null, int? height=null, string type=null, OnGetPictureTextureCompleteDelegate callback= null) {
        // The path carries the optional size and type, and the image comes back as result.Texture.
        FB.API(GetPictureURL(facebookID, width, height, type), HttpMethod.GET,
               result => this.InternalOnGetPictureTexture(result, callback));
    }

    private void InternalOnGetName(FBResult result, OnGetNameComplete callback = null) {
        if (result.Error != null && result.Error.Length != 0) {
            Trace("FacebookSDKFacade: OnGetName(ERROR)" + result.Error);
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
            return;
        }

        // MiniJSON yields a Dictionary<string, object> for a JSON object; the name value is cast
        // to string.
        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;

        object name;
        // A reply without a name key is reported as FAILED, the same as a transport error.
        if (dict.TryGetValue("name", out name)) {
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.SUCCEEDED, (string)name);
            }
            return;
        }

        if (callback != null) {
            callback(FACEBOOK_RESPONSE_STATE.FAILED);
        }
    }

    private void InternalOnLoadScores(FBResult result, OnLoadScores callback = null) {
        if (result.Error != null && result.Error.Length != 0) {
            Trace("FacebookSDKFacade: OnLoadScores(ERROR)" + result.Error);
            if (callback != null) {
                callback(false);
            }
            return;
        }

        // Elements are passed on unconverted as MiniJSON values; callers cast them.
        var scores = DeserializeScores(result.Text);

        if (callback != null) {
            callback(true, scores);
        }
    }

    private void InternalOnGetPlayerScore(FBResult result, OnGetPlayerScoreCompleteDelegate callback = null) {
        if (result.Error != null && result.Error.Length != 0) {
            Trace("FacebookSDKFacade: OnGetPlayerScore(ERROR)" + result.Error);
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
            return;
        }

        var scores = DeserializeScores(result.Text);

        // Empty or missing data means the user has no score and is reported as NO_SCORE rather
        // than FAILED.
        if (scores.Count > 0) {
            var current = (Dictionary<string, object>) scores[0];
            if (callback != null) {
                // Only the first entry counts; its score goes through ToString and int.Parse
                // because MiniJSON stores JSON integers as long, so for example 1200L becomes
                // 1200.
                callback(FACEBOOK_RESPONSE_STATE.SUCCEEDED, int.Parse(current["score"].ToString()));
            }
        } else {
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.NO_SCORE);
            }
        }
    }

    private void InternalOnDeletePlayerScore(FBResult result, OnDeletePlayerScoreCompleteDelegate callback = null) {
        if (result.Error != null && result.Error.Length != 0) {
            Trace("FacebookSDKFacade: OnDeletePlayerScore(ERROR)" + result.Error);
            if (callback != null) {
                callback(false);
            }
            return;
        }

        this.Trace("FacebookSDKFacade: delete score succeeded");
        if (callback != null) {
            callback(true);
        }
    }

    /// <summary>
    /// Second stage of a fresh login; the default scope here contains a space, which createHashSet
    /// removes, so it asks for the same permissions as "email,publish_actions".
    /// </summary>
    private void InternalOnLoginCompleteBasicInfo(FBResult result, string scope = "email, publish_actions", OnLoginCompleteDelegate callback = null) {
            Trace("FacebookSDKFacade: InternalOnLoginCompleteBasicInfo");

        //エラーの場合
        if (result.Error != null && result.Error.Length != 0) {
            Trace("FacebookSDKFacade: OnLoginCompleteBasicInfo(ERROR)" + result.Error);
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
            return;
        }

        //プレイヤーがログインをキャンセルまたはログインが失敗
        if (FB.IsLoggedIn == false) {
            // No error but no session means the dialog was closed or login did not complete,
            // reported as CANCELLED.
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.CANCELLED);
            }
            return;
        }

        //このまま FB.Login してはいけない。.Wait()たしかに入る確認しているのに、なぜか3回目のresult(URL)が返ってこない。
        StartCoroutine(LoginCoroutine(scope, callback));
    }

    private IEnumerator LoginCoroutine(string scope, OnLoginCompleteDelegate callback) {
        // Waits one frame so the second FB.Login starts outside the first login's callback.
        yield return 0;
        FB.Login(scope, result => this.InternalOnLoginComplete(result, scope, callback));
    }

    /// <summary>
    /// ログインが成功したあと、権限を確認する処理
    /// </summary>
    private void InternalOnLoginComplete(FBResult result, string scope, OnLoginCompleteDelegate callback = null) {
        //エラー
        if (result.Error != null && result.Error.Length != 0) {
            Trace("FacebookSDKFacade: OnLoginComplete(ERROR)" + result.Error);
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
            return;
        }

        // Permissions are read again from the server rather than from the cache, since this login
        // has just changed them.
        InternalContainsPermissions(scope, delegate(bool succeeded, HashSet<string> permissions)  {
            //権限がぜんぶ荷ない場合
            if (!succeeded) {
                if (callback != null) {
                    // Any requested permission still missing after the dialog counts as CANCELLED,
                    // even if some were granted; the cache is left untouched.
                    callback(FACEBOOK_RESPONSE_STATE.CANCELLED);
                }
                return;
            }
            //権限がある場合
            RewritePermissionsCache(permissions);

            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.SUCCEEDED, FB.UserId);
            }
        });
    }

    /// <summary>
    /// 招待フレンド送信処理
    /// </summary>
    /// <param name="result"></param>
    /// <param name="callback"></param>
    private void InternalOnInviteFriendsComplete(FBResult result, OnOpenInviteFriendsCompleteDelegate callback = null) {
        //エラー
        if (result.Error != null && result.Error.Length != 0) {
            Trace("FacebookSDKFacade: InternalOnInviteFriendsComplete(ERROR)" + result.Error);
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
            return;
        }

        //パラメータの変換
        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;

        //キャンセルのチェック
        object cancelled;
        // Cancellation means a true cancelled flag in the reply; a missing or false flag goes on
        // to parsing.
        if (dict.TryGetValue("cancelled", out cancelled) && (bool)cancelled) {
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.CANCELLED);
            }
            return;
        }

        long fromIdLong = 0;
        List<long> toIdArray = new List<long>();

        // Ids arrive as strings and are parsed to long; a missing request key leaves fromIdLong at
        // 0, and a missing to key leaves the list empty.
        parseInviteFriendRequest(dict, ref fromIdLong, ref toIdArray);

        if (callback != null) {
            callback(FACEBOOK_RESPONSE_STATE.SUCCEEDED, fromIdLong, toIdArray);
            return;
        }
    }

    /// <summary>
    /// フレンド招待送信結果をパース
    /// </summary>
    /// <param name="responseObject">レスポンスオブジェクト</param>
    /// <param name="request"></param>
    /// <param name="castLongTo"></param>
    private void parseInviteFriendRequest(Dictionary<string, object> responseObject, ref long request, ref List<long> castLongTo) {
        object s1;
        if (responseObject.TryGetValue("request", out s1)) {
            // The request value is cast to string before parsing; for example, "123456" becomes
            // 123456L.
            request = long.Parse( (string)s1 );
        }

        object toIds;
        var selectTo = new List<object>();
        if (responseObject.TryGetValue("to", out toIds)) {
            selectTo = (List<object>)toIds;
            // Each to entry is cast to string and parsed; for example, ["4","5"] appends 4 and 5
            // to castLongTo.
            foreach (string toId in selectTo) {
                castLongTo.Add( long.Parse(toId) );
            }
        }
    }

    /// <summary>
    /// スコアポスト
    /// </summary>
    private void InternalOnPostScoreCompleted(FBResult result, OnPostScoreCompleteDelegate callback = null) {
        if (result.Error != null && result.Error.Length != 0) {
            Trace("FacebookSDKFacade: OnPostScoreComplete(ERROR)" + result.Error );
            if (callback != null) {
                callback(false);
            }
            return;
        }

        this.Trace("FacebookSDKFacade: post score succeeded");
        if (callback != null) {
            callback(true);
        }
    }

    private void InternalOnPostOnFeedComplete(FBResult result, OnPostFeedCompleteDelegate callback = null) {
        //エラー
        if (result.Error != null && result.Error.Length != 0) {
            Trace("FacebookSDKFacade: PostOnFeedComplete(ERROR)" + result.Error);
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.FAILED);
            }
            return;
        }

        // The raw reply is logged in debug builds before parsing.
        Trace(result.Text);
        //パラメータの変換
        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;

        //キャンセルのチェック
        object cancelled;
        // Same cancelled test as for invites.
        if (dict.TryGetValue("cancelled", out cancelled) && (bool)cancelled) {
            if (callback != null) {
                callback(FACEBOOK_RESPONSE_STATE.CANCELLED);
            }
            return;
        }

        //キャンセルでなかったら成功
        object s1;
        string postId = string.Empty;
        // A post with no id in the reply still reports SUCCEEDED, with an empty id.
        if (dict.TryGetValue("id", out s1)) {
            postId = (string)s1;
        }

        this.Trace("FacebookSDKFacade: post on feed succeeded");
        if (callback != null) {
            callback(FACEBOOK_RESPONSE_STATE.SUCCEEDED, postId);
        }
    }

    private void InternalOnGetPictureTexture(FBResult result, OnGetPictureTextureCompleteDelegate callback = null) {
        if (result.Error != null && result.Error.Length != 0) {
            Trace("FacebookSDKFacade: OnGetPictureTextureComplete(ERROR)" + result.Error );
            if (callback != null) {
                callback(false);
            }
            return;
        }

        this.Trace("FacebookSDKFacade: OnGetPictureTextureComplete succeeded");
        if (callback != null) {
            // The texture comes from the SDK result, not from result.Text.
            callback(true, result.Texture);
        }
    }

    /// <summary>
    /// レスポンスをディクショナリ型にパースし、スコア一覧を取り出す
    /// </summary>
    /// <param name="response">レスポンスの文字列</param>
    /// <returns></returns>
    private static List<object> DeserializeScores(string response) {
        var responseObject = Json.Deserialize(response) as Dictionary<string, object>;
        object scoresH;
        var scores = new List<object>();
        // A reply without data gives an empty list, which PlayerScore reports as NO_SCORE.
        if (responseObject.TryGetValue("data", out scoresH)) {
            scores = (List<object>) scoresH;
        }

        return scores;
    }

    /// <summary>
    /// 権限問い合わせ結果をパース
    /// </summary>
    private static HashSet<string> DeserializePermissions(string response) {
        var permissions = new HashSet<string>();

        var responseObject = Json.Deserialize(response) as Dictionary<string, object>;

        object permissionsH;
        var hashArray = new List<object>();
        if (responseObject.TryGetValue("data", out permissionsH)) {
            hashArray = (List<object>) permissionsH;
        }

        // Each data entry is a JSON object, and every key whose value prints as 1 is granted; for
        // example, {"data":[{"email":1,"publish_actions":0}]} yields {"email"}.
        foreach (var entry in hashArray) {
            var h = (Dictionary<string, object>)entry;
            foreach (var key in h.Keys) {
                // ToString then int.Parse handles MiniJSON's long values; a value that is not an
                // integer makes int.Parse throw.
                int valueInt = int.Parse(h[key].ToString());
                if (valueInt == 1) {
                    permissions.Add(key);
                }
            }
        }

        return permissions;
    }
}
