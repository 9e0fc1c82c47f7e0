/*
 * A dialog. OpenDialog opens it and plays a sound; closing raises closeHandler, which starts as an
 * empty delegate so it never needs a null check.
 */
using System;
using UnityEngine;

public class Thank4Playing: DialogBase
{
		public event Action closeHandler = delegate {};

		private const string CONGRATULATION_SE = "finish";

		#region __INNER_METHOD__
		/// <summary>
		/// ダイアログを閉じる時には親にコールバックする。
		/// </summary>
		protected override void OnClose()
		{
				closeHandler();
		}

		private void OpenDialog(FoodData food)
		{
				base.Open();
				//ここで音を流す
				NGUITools.PlaySound(Resources.Load<AudioClip>(Const.SE_FOLDER_PATH + CONGRATULATION_SE));
		}

		#endregion
}
