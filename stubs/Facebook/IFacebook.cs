// Stand-in for the Facebook SDK for Unity (IFacebook, HttpMethod): what a platform implementation offers FB.
using System.Collections.Generic;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }

	/// <summary>
	/// Only part of the SDK's IFacebook, which also has members such as AccessToken and Pay.
	/// </summary>
	public interface IFacebook
	{
		string UserId { get; }
		bool IsLoggedIn { get; }
		void Init(InitDelegate onInitComplete);
		void Login(string scope, FacebookDelegate callback);
		void Logout();
		void API(string query, HttpMethod method, Dictionary<string, string> formData, FacebookDelegate callback);
		void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback);
		void FeedRequest(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
			string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback);
	}
}
