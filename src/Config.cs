/*
 * A dialog that activates every object in buttons once its open effect finishes, and destroys its
 * own GameObject after closing.
 */
using UnityEngine;

/// <summary>
/// Config.
/// </summary>
public class Config : DialogBase
{
    public GameObject[] buttons;

    protected override void OnOpen()
    {
        foreach (var btn in buttons)
        {
            btn.SetActive(true);
        }
    }

    protected override void OnClose()
    {
        Destroy(gameObject);
    }
}
