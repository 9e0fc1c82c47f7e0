// Stand-in for the Facebook SDK for Unity (FBComponentFactory): finds or adds the SDK's components on
// its one hidden object, kept across scene loads.
using System;
using UnityEngine;

namespace Facebook
{
	public class FBComponentFactory
	{
		public const string gameObjectName = "UnityFacebookSDKPlugin";
		public enum IfNotExist { AddNew, ReturnNull }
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

		public static T GetComponent<T>(IfNotExist ifNotExist = IfNotExist.AddNew) where T : MonoBehaviour
		{
			return (T)GetComponent(typeof(T), ifNotExist);
		}

		public static Component GetComponent(Type type, IfNotExist ifNotExist = IfNotExist.AddNew)
		{
			var go = FacebookGameObject;
			var component = go.GetComponent(type);
			if (component == null && ifNotExist == IfNotExist.AddNew) component = go.AddComponent(type);
			return component;
		}
	}
}
