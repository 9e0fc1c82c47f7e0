/*
 * Binds a UIToggle to the stored sound-effect setting: Awake sets its start state, and each change
 * while enabled writes it back.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class CheckboxSE : DnMonoBehaviour
{
    void Awake()
    {
        UIToggle toggle = GetComponent<UIToggle>();
        toggle.startsActive = UserDataModel.SeEnabled;
        EventDelegate.Add(toggle.onChange, Toggle);
    }

    public void Toggle()
    {
        if (enabled)
        {
            UserDataModel.SeEnabled = UIToggle.current.value;
        }
    }
}
