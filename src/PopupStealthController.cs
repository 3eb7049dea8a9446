using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stealth hint popup, shown before the first stealth stage. Either button restores time and
/// records whether to show it again.
/// </summary>
public class PopupStealthController : PopupBaseController
{
	//■SELECTOR OKボタン
	public Button GI_OKButton;
	//■SELECTOR 次回から表示しないボタン
	public Button GI_DontSeeButton;

	//■オブジェクトの初期化処理を行う
	public override void InitPanelType ( )
	{
		GI_OKButton.onClick.AddListener(() => { TapButton( POPUP_DISP.OK ); });
		GI_DontSeeButton.onClick.AddListener(() => { TapButton( POPUP_DISP.DONT_SEE ); });
	}

	//■OK / 次回から表示しない
	private void TapButton ( POPUP_DISP disp )
	{
		Time.timeScale = 1f;
		GL_Prefs.SetPrefsPopupStealth ( disp );
		ClosePopupPanel ();
	}
}
