/*
 * Click handler that changes scene through DnSceneManager according to sceneChangeMode. GoTo and
 * Push use nextSceneName, while Pop and PopToRoot ignore it. Push is the default.
 */
using UnityEngine;

/// <summary>
/// 指定したシーン名へ遷移する、簡易的なボタンクラス.
/// </summary>
public class SimpleSceneChangeButton : MonoBehaviour
{
    public string nextSceneName;
    public SceneChangeMode sceneChangeMode = SceneChangeMode.Push;

    public void OnClick()
    {
        Debug.Log("Try to " + sceneChangeMode.ToString() + " scene '" + nextSceneName + "'");
        // A mode not listed here does nothing beyond the log line.
        switch (sceneChangeMode)
        {
            case SceneChangeMode.GoTo:
                DnSceneManager.GoToScene(nextSceneName);
                break;
            case SceneChangeMode.Push:
                DnSceneManager.PushScene(nextSceneName);
                break;
            case SceneChangeMode.Pop:
                DnSceneManager.PopScene();
                break;
            case SceneChangeMode.PopToRoot:
                DnSceneManager.PopToRoot();
                break;
        }
    }
}
