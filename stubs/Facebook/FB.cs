// Stand-in for the Facebook SDK for Unity (FB, its delegates): not the SDK, a plain replacement that
// loads the platform implementation the SDK's way and hands each call on to it
// (which writes the call's console line).
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook;

public delegate void FacebookDelegate(FBResult result);
public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);

public static class FB
{
	// The app's id on the service: the stand-in's one app.
	const string StandInAppId = "200002";
	static IFacebook facebook;
	static InitDelegate onInitComplete;

	public static string AppId { get { return StandInAppId; } }
	public static string UserId { get { return facebook != null ? facebook.UserId : ""; } }
	public static bool IsLoggedIn { get { return facebook != null && facebook.IsLoggedIn; } }

	static IFacebook FacebookImpl {
		get {
			if (facebook == null) throw new NullReferenceException("Facebook object is not yet loaded.  Did you call FB.Init()?");
			return facebook;
		}
	}

	/// <summary>Loads the platform's implementation through its CompiledFacebookLoader (a component whose
	/// Start hands it over), then initializes it; onInitComplete is called when that is done.</summary>
	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		FB.onInitComplete = onInitComplete;
		if (facebook != null) { OnDllLoaded(); return; }
		FBComponentFactory.GetComponent(FindLoaderType());
	}

	// The only platform loader is the game's own (it is not referenced from here): look it up among the loaded types.
	static Type FindLoaderType()
	{
		foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) {
			Type[] types;
			try { types = asm.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
			foreach (var t in types)
				if (t != null && !t.IsAbstract && t.IsSubclassOf(typeof(CompiledFacebookLoader))) return t;
		}
		throw new InvalidOperationException("No FB.CompiledFacebookLoader found among the loaded assemblies");
	}

	static void OnDllLoaded()
	{
		FacebookImpl.Init(onInitComplete);
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		FacebookImpl.Login(scope, callback);
	}

	public static void Logout()
	{
		FacebookImpl.Logout();
	}

	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		FacebookImpl.API(query, method, formData, callback);
	}

	public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		FacebookImpl.AppRequest(message, to, filters, excludeIds, maxRecipients, data, title, callback);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
		string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, FacebookDelegate callback = null)
	{
		FacebookImpl.FeedRequest(toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, actionName, actionLink, reference, properties, callback);
	}

	/// <summary>A platform's loader: once running, it hands its implementation to FB and goes away.</summary>
	public abstract class CompiledFacebookLoader : MonoBehaviour
	{
		protected abstract IFacebook fb { get; }

		protected void Start()
		{
			FB.facebook = fb;
			FB.OnDllLoaded();
			Destroy(this);
		}
	}
}
