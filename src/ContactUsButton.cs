/*
 * Click handler that asks the Mobage facade to open its contact document, then logs the click.
 */
using UnityEngine;

/// <summary>
/// Contact us button.
/// </summary>
public class ContactUsButton : DnMonoBehaviour
{
    public void OnClick()
    {
        MobageSDKFacade.OpenDocument(MobageSDKFacade.MBG_DOCUMENT_TYPE.MBG_CONTACT);
        Debug.Log("Contact Us");
    }
}
