using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// PopupManager of the information canvas. Its one panel is the legal text viewer, which reads
/// GL_LegalType when it opens.
/// </summary>
public class InfoManager : PopupManager
{
	//■SELECTOR 情報パネル
	public Image GI_InfoPanel;

	//■最初に表示する法務テキストの種類
	[HideInInspector]
	public LEGAL_TYPE GL_LegalType;

	//■パネル表はINFOパネルのみ
	protected override void InitPanels ( )
	{
		PV_Popup = new PopupBaseController[1];
		PV_Popup[0] = GI_InfoPanel.GetComponent<PopupBaseController>();
		PV_Popup[0].InitPanel( GL_SceneMan, GL_Prefs, this, GL_MyGroup, POPUP_TYPE.INFO);
	}
}
