/*
 * Loads one cut-in comment per customer id from a JSON resource into a static dictionary, the
 * first time Comment or Initialize is used. The load runs once: the flag is set even after an
 * error.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class CustomerCutInComment
{
	public int customerId;
	
	public string comment;
}


/// CustomerCutInCommentJSONのデータモデルクラス
public class CustomerCutInCommentDataModel : DnSingletonDnMonoBehaviour<CustomerCutInCommentDataModel>
{
    #region データフィールド

    private static Dictionary<int, string> comment;

    #endregion

    #region プロパティ

	public static Dictionary<int, string> Comment
    {
        get
		{
			// Each read goes through Initialize, so the JSON is parsed on first access rather than
			// at startup.
			Initialize();
            return comment;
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
		{
			return ;
		}

		comment = new Dictionary<int, string>();

		LoadData();
    }

    public static void LoadData()
    {
        // CustomerCutInComment.jsonを取得する
		try
		{
			// A missing resource leaves jsonDataFile null; the resulting exception is caught below
			// like a parse error.
			TextAsset jsonDataFile = Resources.Load(Const.CUSTOMER_CUTIN_COMMENT_PATH) as TextAsset;
			
			CustomerCutInComment[] loadedComment = JsonMapper.ToObject<CustomerCutInComment[]>(jsonDataFile.text);
			
			foreach (CustomerCutInComment data in loadedComment)
			{
				// Dictionary.Add throws on a duplicate customerId; the catch below reports it.
				comment.Add(data.customerId, data.comment);
			}
		}
		catch (System.Exception e)
		{
			Debug.LogWarning("CustomerCutInComment.json Parse Error: " + e.Message);
		}

		// The flag is set even after an error, so a failed or partial load is kept and never
		// retried.
		isInitialized = true;
    }

    #endregion
    #endregion
}
