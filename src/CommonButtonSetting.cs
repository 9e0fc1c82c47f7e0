using UnityEngine;

/// <summary>
/// The clips and atlases every MashiMashiButton and MashiMashiToggle shares, loaded from Resources
/// on first use and again if they were unloaded.
/// </summary>
public static class CommonButtonSetting
{
	private const string SHOW_ANIM_PATH = "Animations/ShowButton";
	private const string PRESS_ANIM_PATH = "Animations/PressButton";
	private const string ATLAS_PATH = "Atlas/Common";
	private const string TITLE_ATLAS_PATH = "Atlas/Title";
	private const string CATALOG_ATLAS_PATH = "Atlas/Catalog";
	private const string BLANK_ATLAS_PATH = "Atlas/Blank";

	private static AnimationClip showAnim;
	private static AnimationClip pressAnim;
	private static UIAtlas atlas;
	private static UIAtlas titleAtlas;
	private static UIAtlas catalogAtlas;
	private static UIAtlas blankAtlas;

	public static AnimationClip ShowAnim
	{
		get { return Load(ref showAnim, SHOW_ANIM_PATH); }
	}

	public static AnimationClip PressAnim
	{
		get { return Load(ref pressAnim, PRESS_ANIM_PATH); }
	}

	/// <summary>
	/// The general atlas, used by every button type not listed elsewhere.
	/// </summary>
	public static UIAtlas Atlas
	{
		get { return Load(ref atlas, ATLAS_PATH); }
	}

	public static UIAtlas TitleAtlas
	{
		get { return Load(ref titleAtlas, TITLE_ATLAS_PATH); }
	}

	public static UIAtlas CatalogAtlas
	{
		get { return Load(ref catalogAtlas, CATALOG_ATLAS_PATH); }
	}

	/// <summary>
	/// Plain coloured buttons whose label is drawn on top.
	/// </summary>
	public static UIAtlas BlankAtlas
	{
		get { return Load(ref blankAtlas, BLANK_ATLAS_PATH); }
	}

	private static T Load<T>(ref T cache, string path) where T : Object
	{
		if (cache == null)
			cache = Resources.Load<T>(path);
		return cache;
	}
}
