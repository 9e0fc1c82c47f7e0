using UnityEngine;

/// <summary>
/// Type writer U I label.
/// </summary>
public class TypeWriterUILabel : MonoBehaviour
{
    /// <summary>
    /// The label.
    /// </summary>
    private UILabel label;

    /// <summary>
    /// The current cursor.
    /// </summary>
    private int CurrentCursor;

    /// <summary>
    /// The color of the background.
    /// </summary>
    [SerializeField]
    private Color backgroundColor = Color.white;
    /// <summary>
    /// The color of the text.
    /// </summary>
    [SerializeField]
    private Color textColor = Color.black;
    /// <summary>
    /// The background color text.
    /// </summary>
    private string backgroundColorText = "FFFFFF";
    /// <summary>
    /// The color of the text.
    /// </summary>
    private string textColorText = "000000";
    /// <summary>
    /// The duration for one char.
    /// </summary>
    public float durationForOneChar = 0.1f;

    /// <summary>
    /// The original text.
    /// </summary>
    private string originalText = string.Empty;

    /// <summary>
    /// Negative means no animation is running.
    /// </summary>
    private float startTime = -1;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        this.backgroundColorText = NGUIText.EncodeColor(this.backgroundColor);
        this.textColorText = NGUIText.EncodeColor(this.textColor);
    }

    /// <summary>
    /// Fixeds the update.
    /// </summary>
    void FixedUpdate()
    {
        if (this.startTime >= 0)
        {
            // Progress runs 0 to 1 over durationForOneChar times the length; e.g. 10 chars at 0.1
            // s reach 1 after 1 s. An empty text is shown at once.
            float progress = (Time.time - this.startTime) / (this.durationForOneChar * this.originalText.Length);
            int charIndex = (int)(this.originalText.Length * progress);

            if (this.originalText.Length == 0 || charIndex >= this.originalText.Length)
            {
                this.startTime = -1;
                this.setLabel(this.originalText);
            }
            else
            {
                // Fractional part fades the current character from background to text colour; e.g.
                // progress 0.35 on 10 chars shows char 3 at half blend.
                float charProgress = this.originalText.Length * progress - charIndex;
                string currentColorText = NGUIText.EncodeColor(this.backgroundColor + (this.textColor - this.backgroundColor) * charProgress);

                this.setLabel(
                    this.originalText.Substring(0, charIndex)
                    + "[" + currentColorText + "]" + this.originalText.Substring(charIndex, 1) + "[-]"
                    + "[" + this.backgroundColorText + "]" + this.originalText.Substring(charIndex + 1) + "[-]"
                );
            }
        }
    }

    /// <summary>
    /// Sets the label.
    /// </summary>
    /// <param name="text">Text.</param>
    private void setLabel(string text)
    {
        if (this.label == null)
        {
            this.label = this.GetComponent<UILabel>();
        }

        // White tint so the embedded colour codes show unaltered.
        this.label.color = Color.white;
        this.label.text = "[" + this.textColorText + "]" + text + "[-]";
    }

    /// <summary>
    /// Sets the text without animation.
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetTextWithoutAnimation(string text)
    {
        this.originalText = text;
        this.startTime = -1;
        this.setLabel(text);
    }

    /// <summary>
    /// Sets the text.
    /// </summary>
    /// <param name="text">Text.</param>
    /// <param name="startAnim">If set to <c>true</c> start animation.</param>
    public void SetText(string text, bool startAnim = true)
    {
        this.originalText = text;
        if (startAnim)
        {
            this.StartTypeWrite();
        }
        else
        {
            this.startTime = -1;
            // Without animation the label is left blank until StartTypeWrite is called.
            this.setLabel(string.Empty);
        }
    }

    /// <summary>
    /// Starts the type write.
    /// </summary>
    public void StartTypeWrite()
    {
        // Restarting resets progress to the first character.
        this.startTime = Time.time;
    }

    /// <summary>
    /// Totals the duration.
    /// </summary>
    /// <returns>The duration.</returns>
    public float TotalDuration()
    {
        return this.originalText.Length * this.durationForOneChar;
    }
}
