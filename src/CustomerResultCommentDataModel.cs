/*
 * Loads result comments from a JSON resource into a two-level dictionary keyed first by customer
 * id, then by rank. The load runs once, the first time CustomerData or Initialize is used.
 * UserDataModel also reads the outer keys to decide which customer comes next.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class CustomerResultComment
{
	public int customerId;

	public int rank;

	public int threshold;
	
	public string comment;
}


public class CustomerResultCommentDataModel : DnSingletonDnMonoBehaviour<CustomerResultCommentDataModel>
{
    #region データフィールド

    /// <summary>
    /// The outer key is customerId and the inner key is rank; each inner value is the whole row, so
    /// threshold and comment stay together.
    /// </summary>
    private static Dictionary<int, Dictionary<int, CustomerResultComment>> customerData;

    #endregion

    #region プロパティ

    public static Dictionary<int, Dictionary<int, CustomerResultComment>> CustomerData
    {
        get
        {
			Initialize();
            return customerData;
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

		customerData = new Dictionary<int, Dictionary<int, CustomerResultComment>>();

		LoadData();
    }

    public static void LoadData()
    {
        // CustomerResultComment.jsonを取得する
		try
		{
			TextAsset jsonDataFile = Resources.Load(Const.CUSTOMER_RESULT_COMMENT_PATH) as TextAsset;
			
			CustomerResultComment[] loadedComment = JsonMapper.ToObject<CustomerResultComment[]>(jsonDataFile.text);
			
			foreach (CustomerResultComment data in loadedComment)
			{
				if (!customerData.ContainsKey(data.customerId))
				{
					customerData.Add(data.customerId, new Dictionary<int, CustomerResultComment>());
				}

				// The first row for a given customer and rank wins. For example, a second row for
				// customer 101 at rank 2 is skipped silently, with no error.
				if (!customerData[data.customerId].ContainsKey(data.rank))
				{
					customerData[data.customerId].Add(data.rank, data);
				}
			}
		}
		catch (System.Exception e)
		{
			Debug.LogWarning("CustomerResultComment.json Parse Error: " + e.Message);
		}
		
		// As with the cut-in comments, the flag is set even after a caught error, so the data is
		// loaded only once.
		isInitialized = true;
    }

    #endregion
    #endregion
}
