using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tells the player which foods were unlocked, one page per food with its name and sprite. Next
/// turns the page and closes after the last one; closing destroys the notice.
/// </summary>
public class UnlockNotice : DialogBase
{
	[SerializeField]
	private UILabel foodNameLabel;

	[SerializeField]
	private UISprite foodSprite;

	private List<int> foodIds = new List<int>();
	private int pageIndex;

	/// <summary>
	/// Foods missing from FoodMaster are shown by id alone.
	/// </summary>
	public void Setup(List<int> foodIds)
	{
		this.foodIds = new List<int>(foodIds);
		pageIndex = 0;
		ShowPage();
	}

	public void Next()
	{
		pageIndex++;
		if (pageIndex >= foodIds.Count)
		{
			Close();
			return;
		}
		ShowPage();
	}

	private void ShowPage()
	{
		if (pageIndex >= foodIds.Count)
			return;

		int foodId = foodIds[pageIndex];
		FoodData food;
		foodNameLabel.text = FoodDataModel.Foods.TryGetValue(foodId, out food) ? food.name : foodId.ToString();
		// Sprites are named after the food id, as in FoodIndicator.
		foodSprite.spriteName = foodId.ToString();
	}

	protected override void OnClose()
	{
		Destroy(gameObject);
	}
}
