using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial-end popup. Its button closes it and plays the tutorial-finish pages.
/// </summary>
public class PopupTutorEndController : PopupBaseController
{
	//■SELECTOR OKボタン
	public Button GI_OKButton;

	//■オブジェクトの初期化処理を行う
	public override void InitPanelType ( )
	{
		GI_OKButton.onClick.AddListener(() => { TapOKButton(); });
	}

	//■OKボタンのタップイベント処理
	private void TapOKButton ( )
	{
		ClosePopupPanel ();
		GL_SceneMan.ReplayTutorFinish ();
	}
}
