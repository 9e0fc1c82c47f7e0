/*
 * Gives a UIToggle the common button look and makes its sprite follow the checked state. Awake
 * registers Toggle on the onChange of a UIToggle that must be on the same GameObject. It then adds
 * the shared press and show clips, sets the sprite from the shared atlas, and in play mode
 * attaches a fixed click sound. Toggle then shows the pressed image while the toggle is on and the
 * normal image while it is off, unless custom sprites are used.
 */
using UnityEngine;

/// <summary>
/// マシマシトグル.
/// </summary>
[RequireComponent(typeof(UISprite))]
[ExecuteInEditMode]
public class MashiMashiToggle : MonoBehaviour
{
    /// <summary>
    /// The name gives the sprite base, and only the five members below can be chosen. All of them
    /// come from CommonButtonSetting.Atlas.
    /// </summary>
    [SerializeField]
    private ButtonType buttonType;

    [SerializeField]
    private bool useCustomAnimation = false;

    private AnimationClip pressAnim;
    private AnimationClip showAnim;

    [SerializeField]
    private bool useCustomSprite = false;

    private UIAtlas atlas;
    private string spriteName;
    private UIImageButton imageButton;

    private const string NORMAL_POSTFIX = "_n";
    private const string HOVER_POSTFIX = "_n";
    private const string PRESSED_POSTFIX = "_p";
    private const string DISABLED_POSTFIX = "_n";
    private const string TOGGLE_SE = "button1";

    enum ButtonType
    {
        button_green_circle,
        button_red_circle,
        button_switch,
        button_fight,
        button_facebook,
    };

    /// <summary>
    /// Static and shared by every toggle. Initialize only sets this flag and does nothing else.
    /// </summary>
    private static bool isInitialized = false;

    private static void Initialize()
    {
        if (!isInitialized)
        {
            isInitialized = true;
        }
    }

    void Awake()
    {
        Initialize();

        UIToggle uiToggle = gameObject.GetComponent<UIToggle>();

        // トグルボタン操作を通知するためのdelegateを登録
        EventDelegate.Add(uiToggle.onChange, Toggle);

        if (!useCustomAnimation)
        {
            SetCommonAnimation();
        }

        if (!useCustomSprite)
        {
            SetCommonButtonSprite();
        }

        // Set SE
        if (Application.isPlaying)
        {
            // TOGGLE_SE is a constant, so the null check always passes and every toggle in play
            // mode gets a click sound.
            string onClickSound = TOGGLE_SE;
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
    /// Registers the shared clips as PressButton and ShowButton and has a UIPlayAnimation, reused
    /// if present, play PressButton on press.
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
    /// Always uses CommonButtonSetting.Atlas. A UIButton only has its tween target cleared, and its
    /// enabled state is left alone.
    /// </summary>
    private void SetCommonButtonSprite(bool onvalidate = false)
    {
        UISprite uiSprite = GetComponent<UISprite>();
        atlas = CommonButtonSetting.Atlas;
        spriteName = buttonType.ToString() + NORMAL_POSTFIX;

        uiSprite.atlas = atlas;
        uiSprite.spriteName = spriteName;

        // Set width & height
        if (!uiSprite.isAnchored && !onvalidate)
        {
            // The padded atlas size becomes the widget size; e.g. height 40 with padding 2 top and
            // 3 bottom gives 45.
            UISpriteData atlasSpriteData = uiSprite.GetAtlasSprite();
            uiSprite.width = atlasSpriteData.paddingLeft + atlasSpriteData.width + atlasSpriteData.paddingRight;
            uiSprite.height = atlasSpriteData.paddingTop + atlasSpriteData.height + atlasSpriteData.paddingBottom;
        }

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

        UIButton uiButton = GetComponent<UIButton>();
        if (uiButton != null)
        {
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
    /// Hides by playing ShowButton in reverse, leaving the object active.
    /// </summary>
    void Hide()
    {
        if (Application.isPlaying)
        {
            ActiveAnimation.Play(animation, "ShowButton",
                AnimationOrTween.Direction.Reverse,
                AnimationOrTween.EnableCondition.DoNothing,
                AnimationOrTween.DisableCondition.DoNotDisable);
        }
    }

    /// <summary>
    /// トグルボタン押下コールバック.
    /// UIToggleのOnChangeイベント登録で指定すると、トグルボタン操作をフックできる
    /// enableが有効な時のみコールバックする。
    /// </summary>
    public void Toggle()
    {
        // Both values are logged on every change, even when the branch below is skipped.
        Debug.Log("toggle enabled : " + enabled);
        Debug.Log("UIToggle.current.value : " + UIToggle.current.value);

        // Disabled toggles ignore changes, keeping the sprite as it was; so do toggles with custom
        // sprites, which have no imageButton.
        if (enabled && !useCustomSprite)
        {
            // On state swaps normal and hover to the pressed sprite so it stays looking pressed.
            if (UIToggle.current.value)
            {
                // toggle on
                imageButton.normalSprite = buttonType.ToString() + PRESSED_POSTFIX;
                imageButton.hoverSprite = buttonType.ToString() + PRESSED_POSTFIX;
                gameObject.GetComponent<UISprite>().spriteName = buttonType.ToString() + PRESSED_POSTFIX;

            }
            else
            {
                // toggle off
                imageButton.normalSprite = buttonType.ToString() + NORMAL_POSTFIX;
                imageButton.hoverSprite = buttonType.ToString() + NORMAL_POSTFIX;
                gameObject.GetComponent<UISprite>().spriteName = buttonType.ToString() + NORMAL_POSTFIX;
            }         
        }
    }
}
