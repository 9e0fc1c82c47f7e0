// Stand-in for the NGUI UI plug-in's atlas (UIAtlas, UISpriteData): not NGUI, a plain replacement.
// The game's art is missing, so a name the atlas does not list is answered with a blank 1x1
// sprite of that name, which the atlas then keeps.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class UISpriteData
{
	public string name = "Sprite";
	public int width, height;
	public int paddingLeft, paddingRight, paddingTop, paddingBottom;
}

public class UIAtlas : MonoBehaviour
{
	[SerializeField] List<UISpriteData> mSprites = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData s in mSprites) if (s.name == name) return s;
		UISpriteData blank = new UISpriteData { name = name, width = 1, height = 1 };
		mSprites.Add(blank);
		return blank;
	}
}
