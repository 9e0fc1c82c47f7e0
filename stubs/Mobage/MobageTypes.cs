// Stand-in for the Mobage SDK's namespaces the scripts import: the ad places and the delegate types
// the MobageSDKFacade calls take (OnLogoutComplete only keeps its namespace, which a script imports).
using System;

namespace Mobage.Ad
{
	public enum FrameId { STANDARD, RESULT }

	public class IconListView
	{
		public enum BannerPosition { RIGHT }
	}
}

namespace Mobage.Utils
{
	/// <summary>An ad was tapped.</summary>
	public delegate void AdTappedHandler(object sender, EventArgs e);
}

namespace Mobage.Scenes
{
	/// <summary>An ad scene was closed without a tap.</summary>
	public delegate void AdClosedHandler(object sender, EventArgs e);
}

namespace DialogCompleteCallBackLib
{
	/// <summary>A Mobage dialog (community, document) was closed.</summary>
	public delegate void OnDialogComplete();
}

namespace MobageProfileApplication_2_3_0
{
	/// <summary>The logout dialog was closed; loggedOut tells whether the user logged out.</summary>
	public delegate void OnLogoutComplete(bool loggedOut);
}
