/*
 * Turns an NGUI sprite into a styled button from one ButtonType choice. Unless the custom-sprite
 * or custom-animation flag is set, Awake picks the atlas and sprite names from the enum name plus
 * suffixes, sizes the sprite to its atlas entry, wires a UIImageButton, and adds the shared press
 * and show clips from CommonButtonSetting. In play mode Awake also attaches a click sound chosen
 * per type. The show clip plays on Start and on each OnEnable. ExecuteInEditMode makes Awake run
 * in the editor as well.
 */
using UnityEngine;
using Holoville.HOTween;

[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class MashiMashiButton : MonoBehaviour
{
    /// <summary>
    /// The member's name is the base of every sprite name. For example, button_red gives
    /// button_red_n and button_red_p, so each member must match sprites in its atlas.
    /// </summary>
    [SerializeField]
    private ButtonType buttonType = ButtonType.button_red;

    [SerializeField]
    private bool useCustomAnimation = false;

    /// <summary>
    /// These are not serialized, so they start null and SetCommonAnimation fills them from
    /// CommonButtonSetting.
    /// </summary>
    private AnimationClip pressAnim;
    private AnimationClip showAnim;

    [SerializeField]
    private bool useCustomSprite = false;

    private UIAtlas atlas;
    private string spriteName;
    private UIImageButton imageButton;

    /// <summary>
    /// Normal, hover and disabled all use the _n sprite; only the pressed state has its own _p
    /// sprite.
    /// </summary>
    private const string NORMAL_POSTFIX = "_n";
    private const string HOVER_POSTFIX = "_n";
    private const string PRESSED_POSTFIX = "_p";
    private const string DISABLED_POSTFIX = "_n";

    private const string BUTTON_PRESS_SE1 = "button1";
    private const string BUTTON_PRESS_SE2 = "button2";
    private const string FOOD_STOCK_SE = "food_stock";
    private const string AIYO_SE = "aiyo";
    private const string SHUTTER_SE = "shutter";

    /// <summary>
    /// Members are turned into sprite names with ToString, so renaming one changes which sprite is
    /// looked up.
    /// </summary>
    public enum ButtonType
    {
        button_green,
        button_red,
        button_red_circle,
        button_green_circle,
        button_back,
        button_config,
        button_contact,
        button_gamestart,
        button_list,
        button_mobage,
        button_next,
        button_ok,
        button_privacy,
        button_rank,
        button_switch,
        dialog_s,
        base_stock,
        button_allright,
        button_finish,
        button_start,
        button_stock,
        button_wait,
        button_facebook,
        button_log_in,
        button_reload,
        button_fight,
        button_close,
        button_challenge,
        button_title,
        button_view,
        button_back_s,
        button_camera,
        button_maintain,
        button_share,
        button_advance,
        button_circle1,
        button_circle2,
        button_change,
        button_next_fb
    };

    void Awake()
    {
        if (!useCustomSprite)
        {
            SetCommonButtonSprite();
        }
        if (!useCustomAnimation)
        {
            SetCommonAnimation();
        }

        // Set SE
        if (Application.isPlaying)
        {
            // This is skipped in edit mode, where Awake also runs. A null sound, as for
            // button_allright and button_config, adds no sound component.
            string onClickSound = GetOnClickSound(buttonType);
            if (onClickSound != null)
            {
                UIPlaySoundEx uiPlaySoundEx = gameObject.AddComponent<UIPlaySoundEx>();
                uiPlaySoundEx.audioClip = Resources.Load<AudioClip>(Const.SE_FOLDER_PATH + onClickSound);
                uiPlaySoundEx.trigger = UIPlaySound.Trigger.OnClick;
            }
        }
    }

    void Start()
    {
        if (!useCustomAnimation)
        {
            PlayEnableAnimation();
        }
    }

    /// <summary>
    /// Registers the shared clips under the names PressButton and ShowButton. It makes PressButton
    /// the default clip and has a UIPlayAnimation play it on press. An existing UIPlayAnimation is
    /// reused rather than duplicated.
    /// </summary>
    private void SetCommonAnimation(bool onvalidate = false)
    {
        if (pressAnim == null)
        {
            pressAnim = CommonButtonSetting.PressAnim;
        }
        if (showAnim == null)
        {
            showAnim = CommonButtonSetting.ShowAnim;
        }

        // View the animations on the button
        if (gameObject.animation == null)
            gameObject.AddComponent<Animation>();

        animation.AddClip(pressAnim, "PressButton");
        animation.AddClip(showAnim, "ShowButton");

        animation.clip = pressAnim;
        UIPlayAnimation uiPlayAnimation = gameObject.GetComponent<UIPlayAnimation>();
        if (uiPlayAnimation == null)
        {
            uiPlayAnimation = gameObject.AddComponent<UIPlayAnimation>();
        }
        uiPlayAnimation.trigger = AnimationOrTween.Trigger.OnPress;
		uiPlayAnimation.resetOnPlay = true;
        uiPlayAnimation.clipName = "PressButton";
    }

    /// <summary>
    /// BlankAtlas serves the four green and red types, TitleAtlas serves config, gamestart, list
    /// and rank, CatalogAtlas serves advance and both circles, and Atlas serves all others.
    /// </summary>
    private UIAtlas GetAtlas(ButtonType type)
    {
        switch (type)
        {
            case ButtonType.button_green:
            case ButtonType.button_red:
            case ButtonType.button_red_circle:
            case ButtonType.button_green_circle:
                return CommonButtonSetting.BlankAtlas;
            case ButtonType.button_config:
            case ButtonType.button_gamestart:
            case ButtonType.button_list:
            case ButtonType.button_rank:
                return CommonButtonSetting.TitleAtlas;
            case ButtonType.button_advance:
            case ButtonType.button_circle1:
            case ButtonType.button_circle2:
                return CommonButtonSetting.CatalogAtlas;
            default:
                return CommonButtonSetting.Atlas;
        }
    }

    /// <summary>
    /// Returns a clip name relative to the SE folder, where null means no click sound. Types not
    /// listed get button1.
    /// </summary>
    private string GetOnClickSound(ButtonType type)
    {
        switch (type)
        {
            case ButtonType.button_allright:
            case ButtonType.button_config:
                return null;
            case ButtonType.button_gamestart:
            case ButtonType.button_challenge:
                return BUTTON_PRESS_SE2;
            case ButtonType.button_stock:
            case ButtonType.button_change:
                return FOOD_STOCK_SE;
            case ButtonType.button_camera:
                return SHUTTER_SE;
            case ButtonType.button_start:
                return AIYO_SE;
            default:    
                return BUTTON_PRESS_SE1;
        }
    }

    /// <summary>
    /// Points the sprite at the type's atlas and its _n sprite. Unless the sprite is anchored or
    /// onvalidate is set, it resizes the sprite to the atlas entry's padded size; e.g. width 100
    /// with padding 4 left and 6 right gives 110.
    /// </summary>
    private void SetCommonButtonSprite(bool onvalidate = false)
    {
        UISprite uiSprite = GetComponent<UISprite>();
        atlas = GetAtlas(buttonType);
        spriteName = buttonType.ToString() + NORMAL_POSTFIX;

        uiSprite.atlas = atlas;
        uiSprite.spriteName = spriteName;

        // Set width & height
        if (!uiSprite.isAnchored && !onvalidate)
        {
            UISpriteData atlasSpriteData = uiSprite.GetAtlasSprite();
            uiSprite.width = atlasSpriteData.paddingLeft + atlasSpriteData.width + atlasSpriteData.paddingRight;
            uiSprite.height = atlasSpriteData.paddingTop + atlasSpriteData.height + atlasSpriteData.paddingBottom;
        }

        // Reuses an existing UIImageButton or adds one, then gives it the four state sprites.
        imageButton = GetComponent<UIImageButton>();
        if (imageButton == null)
        {
            imageButton = gameObject.AddComponent<UIImageButton>();
        }
        imageButton.target = uiSprite;

        imageButton.normalSprite = buttonType.ToString() + NORMAL_POSTFIX;
        imageButton.hoverSprite = buttonType.ToString() + HOVER_POSTFIX;
        imageButton.pressedSprite = buttonType.ToString() + PRESSED_POSTFIX;
        imageButton.disabledSprite = buttonType.ToString() + DISABLED_POSTFIX;

        // If there is a UIButton, it is enabled with no tween target, so it tints nothing.
        UIButton uiButton = GetComponent<UIButton>();
        if (uiButton != null)
        {
            uiButton.enabled = true;
            uiButton.tweenTarget = null;
        }
    }

    void OnEnable()
    {
        if (!useCustomAnimation)
        {
            PlayEnableAnimation();
        }
    }

    /// <summary>
    /// Plays ShowButton forward, in play mode only. Only SetCommonAnimation adds that clip, which
    /// is why callers first check useCustomAnimation.
    /// </summary>
    void PlayEnableAnimation()
    {
        if (Application.isPlaying)
        {
            ActiveAnimation.Play(animation, "ShowButton",
                AnimationOrTween.Direction.Forward,
                AnimationOrTween.EnableCondition.DoNothing,
                AnimationOrTween.DisableCondition.DoNotDisable);
        }
    }

    /// <summary>
    /// Shrinks the transform to zero over 0.3 s with a bounce ease, tagging the tween with the
    /// GameObject's instance ID.
    /// </summary>
    void Hide()
    {
        if (Application.isPlaying)
        {
            HOTween.To(transform, 0.3f, new TweenParms()
                .Prop("localScale", Vector3.zero)
                .IntId(gameObject.GetInstanceID())
                .Ease(EaseType.EaseInBounce));
        }
    }

    /// <summary>
    /// Switches the type at runtime and reapplies the common sprite, clearing the custom-sprite
    /// flag. The animation and the click sound set in Awake stay as they were.
    /// </summary>
    public void SetButtonType(ButtonType type)
    {
        buttonType = type;
        useCustomSprite = false;
        SetCommonButtonSprite();
    }
}
