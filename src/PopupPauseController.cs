using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause popup. Opening it freezes time (PopupBaseController); resuming restores time before the
/// close tween, which runs on scaled time.
/// </summary>
public class PopupPauseController : PopupBaseController
{
	//■SELECTOR 再開ボタン
	public Button GI_ResumeButton;

	//■オブジェクトの初期化処理を行う
	public override void InitPanelType ( )
	{
		GI_ResumeButton.onClick.AddListener(() => { TapResumeButton(); });
	}

	//■再開ボタンのタップイベント処理（戻るキーからも呼ばれる）
	public void TapResumeButton ( )
	{
		Time.timeScale = 1.0f;
		((GameManager)GL_SceneMan).GL_MusicMan.resumeMusic ();
		ClosePopupPanel ();
	}
}
