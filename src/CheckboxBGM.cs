/*
 * Binds a UIToggle to the stored BGM setting: Awake sets its start state from the setting, and
 * each change while this component is enabled writes the new value back.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class CheckboxBGM : DnMonoBehaviour
{
    void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        toggle.startsActive = UserDataModel.BgmEnabled;
        EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        if (enabled)
        {
            UserDataModel.BgmEnabled = UIToggle.current.value;
        }
    }
}
