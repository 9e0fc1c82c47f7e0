/*
 * An NGUI sound trigger that plays audioClip on hover, press, click or select events matching its
 * trigger. It stores the last clip played in a static field shared by every instance. Play lets
 * code sound it directly.
 */
using UnityEngine;

public class UIPlaySoundEx : UIPlaySound
{
    private static AudioClip currentAudioClip = null;
    bool _mIsOver = false;

    void OnHover(bool isOver)
    {
        if (trigger == Trigger.OnMouseOver)
        {
            // Repeated hover calls with the same state are dropped. OnPress reuses this flag to
            // track the pressed state.
            if (_mIsOver == isOver) return;
            _mIsOver = isOver;
        }

        if (enabled)
        {
            if (isOver && trigger == Trigger.OnMouseOver || !isOver && trigger == Trigger.OnMouseOut)
            {
                currentAudioClip = audioClip;
                NGUITools.PlaySound(currentAudioClip, volume, pitch);
            }
        }
    }

    void OnPress(bool isPressed)
    {
        if (trigger == Trigger.OnPress)
        {
            if (_mIsOver == isPressed) return;
            _mIsOver = isPressed;
        }

        if (enabled)
        {
            if (isPressed && trigger == Trigger.OnPress || !isPressed && trigger == Trigger.OnRelease)
            {
                currentAudioClip = audioClip;
                NGUITools.PlaySound(currentAudioClip, volume, pitch);
            }
        }
    }

    void OnClick()
    {
        if (enabled && trigger == Trigger.OnClick)
        {
            currentAudioClip = audioClip;
            NGUITools.PlaySound(currentAudioClip, volume, pitch);
        }
    }

    void OnSelect(bool isSelected)
    {
        if (enabled)
        {
            // Selection plays a sound only under controller input; deselection is always forwarded
            // as a hover exit, so an OnMouseOut trigger can fire.
            if (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller)
            {
                OnHover(isSelected);
            }
        }
    }

    public void Play()
    {
        currentAudioClip = audioClip;
        NGUITools.PlaySound(currentAudioClip, volume, pitch);
    }
}
