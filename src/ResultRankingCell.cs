/*
 * Fills one ranking row from a parsed dictionary. The key user must hold a dictionary with a
 * string id, which is used to fetch a 64 by 64 profile picture asynchronously. The key score holds
 * the value shown through a localized points format.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class ResultRankingCell : MonoBehaviour
{
		[SerializeField] UITexture faceImage;
		[SerializeField] UILabel score;

		public void SetParams(System.Object param)
		{
				var tempParam = (Dictionary<string, object>)param;
				var rankingData = (Dictionary<string, object>)tempParam["user"];
				FacebookSDKFacade.GetPictureTexture((string)rankingData["id"], 64, 64, null,
				                                    (bool success, Texture2D texture) =>
				    {
				        faceImage.mainTexture = texture;
				    });
				score.text = DnLocalizationManager.Get("x_points", tempParam["score"]);
		}
}
