/*
 * Loader subclass whose fb instance is the IOSFacebook component returned by FBComponentFactory.
 */
using UnityEngine;

namespace Facebook
{
    public class IOSFacebookLoader : FB.CompiledFacebookLoader
    {
        protected override IFacebook fb
        {
            get
            {
                return FBComponentFactory.GetComponent<IOSFacebook>();
            }
        }
    }
}
