// Stand-in for the Facebook SDK for Unity (FBComponentFactory): finds or adds the SDK's components on
// its one hidden object, kept across scene loads.
using System;
using UnityEngine;

namespace Facebook
{
	public class FBComponentFactory
	{
		public const string gameObjectName = "UnityFacebookSDKPlugin";
		static GameObject facebookGameObject;

		static GameObject FacebookGameObject {
			get {
				if (facebookGameObject == null) {
					facebookGameObject = new GameObject(gameObjectName);
					UnityEngine.Object.DontDestroyOnLoad(facebookGameObject);
				}
				return facebookGameObject;
			}
		}

		public static T GetComponent<T>() where T : MonoBehaviour
		{
			return (T)GetComponent(typeof(T));
		}

		public static Component GetComponent(Type type)
		{
			var go = FacebookGameObject;
			var component = go.GetComponent(type);
			if (component == null) component = go.AddComponent(type);
			return component;
		}
	}
}
