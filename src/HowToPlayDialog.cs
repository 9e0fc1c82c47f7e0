/*
 * Pages through tutorial steps numbered from 1 to tutorialNum, showing the sprite "tutorial_N" and
 * localized text for each page. Start shows the first page. Next, which the back key also runs,
 * advances to the following page or closes after the last one, and closing fires closeHandler.
 */
using UnityEngine;

public class HowToPlayDialog : DialogBase {

	public delegate void OnCloseHowToPlayDialog(HowToPlayDialog dialog);

	/// <summary>
	/// The empty default lets OnClose invoke the event without a null check.
	/// </summary>
	public event OnCloseHowToPlayDialog closeHandler = dialog => { };

	public const int tutorialNum = 1;

	private int tutorialId = 0;

	[SerializeField]
	private UILabel description;

	[SerializeField]
	private UISprite howToPlayImage;

	[SerializeField]
	private MashiMashiButton nextButton;

	protected override void Start() {
		base.Start();
		Next ();
	}

	protected override void OnClose() {
		closeHandler(this);
	}

	public override void OnBackKey() {
		Next ();
	}

	public void Next() {
		tutorialId++;
		// With tutorialNum = 1, Start moves the id from 0 to 1 and shows page 1 with the OK
		// button. The next call makes it 2 > 1 and closes the dialog.
		if (tutorialId > tutorialNum) {
			Close();
			return;
		}
		howToPlayImage.spriteName = "tutorial_" + tutorialId;
		description.text = DnLocalizationManager.Get("how_to_play_description_" + tutorialId);
		if (tutorialId == tutorialNum) {
			nextButton.SetButtonType(MashiMashiButton.ButtonType.button_ok);
		}
	}
}
