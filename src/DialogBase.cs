using UnityEngine;
using System;
using Holoville.HOTween;

/// <summary>
/// Base for popups: back key cancels while enabled, open scales the foreground in and fades the
/// background.
/// </summary>
public class DialogBase : DnMonoBehaviour
{
    private const string POPUP_SE = "popup";
    public Transform foreground;
    public UISprite background;

    protected virtual void Start()
    {
    }

    protected virtual void OnEnable()
    {
        // Back-key observation follows the enabled state so a hidden dialog never reacts to the
        // back key.
        StartObserveBackKey();
    }

    protected virtual void OnDisable()
    {
        StopObserveBackKey();
    }

    void OnDestroy()
    {
        // Also stopped on destroy, since destroying an active object may not leave the observer
        // released otherwise.
        StopObserveBackKey();
    }

    public override void OnBackKey()
    {
        Cancel();
    }

    /// <summary>
    /// Cancel this dialog.
    /// If you need to response canceling action, register it as OnCancel.
    /// </summary>
    public virtual void Cancel()
    {
        // Close runs before OnCancel, so OnCancel sees a dialog that is already closing.
        Close();
        OnCancel();
    }

    /// <summary>
    /// To response canceling action.
    /// </summary>
    protected virtual void OnCancel()
    {
    }

    /// <summary>
    /// Close this dialog.
    /// If you need to response closing action, register it as OnClose.
    /// </summary>
    public virtual void Close()
    {
        this.PrepareClose();

        // Stopped before the close effect so a second back key during the effect cannot cancel
        // again.
        StopObserveBackKey();
        CloseEffect(delegate
        {
            // Deactivation happens before OnClose, so OnClose may destroy the object.
            gameObject.SetActive(false);
            OnClose();
        });
    }
    protected virtual void PrepareClose()
    {
    }

    /// <summary>
    /// To response closing action.
    /// </summary>
    protected virtual void OnClose()
    {
    }

    /// <summary>
    /// Open this dialog.
    /// If you need to response opening action, register it as OnOpen.
    /// </summary>
    public virtual void Open()
    {
        this.PrepareOpen();

        StartObserveBackKey();

        // Activated before the effect so the tweens and sound run on a visible object.
        gameObject.SetActive(true);
        OpenEffect(delegate
        {
            // The touch guard is released when the foreground tween completes, or at once with no
            // foreground.
            TouchGuard.Guard(false);
            OnOpen();
        });
    }
    protected virtual void PrepareOpen()
    {
    }

    /// <summary>
    /// To response opening action.
    /// </summary>
    protected virtual void OnOpen()
    {
    }

    protected virtual void OpenEffect(System.Action onFinished = null)
    {
        if (foreground != null)
        {
            // Starts at double size and elastically settles to 1 within 0.3 s.
            foreground.localScale = Vector3.one * 2;
            // Kills running tweens first so a reopen during an open does not fight an older tween.
            HOTween.Kill(foreground);
            HOTween.To(foreground, 0.3f, new TweenParms()
                .Prop("localScale", Vector3.one)
                .Ease(EaseType.EaseOutElastic, 1.5f, 0.8f)
                .OnComplete(() =>
                {
                    if (onFinished != null)
                    {
                        onFinished();
                    }
                }));
        }
        else if (onFinished != null)
        {
            onFinished();
        }
        if (background != null)
        {
            background.alpha = 0;
            HOTween.Kill(background);
            // Fades the dim background from 0 to half alpha.
            HOTween.To(background, 0.3f, new TweenParms().Prop("alpha", 0.5f));
        }

        NGUITools.PlaySound(Resources.Load<AudioClip>(Const.SE_FOLDER_PATH + POPUP_SE));
    }

    protected virtual void CloseEffect(System.Action onFinished)
    {
        // No close animation: the callback runs at once.
        onFinished();
    }
}
