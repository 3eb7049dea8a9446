/*
 * A quit-confirmation popup: yes asks the scene manager to exit the application and then closes
 * the popup, while cancel only closes it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class PopupExitController : PopupBaseController
{	
	public Button	 GI_YesButton;								//!< はい
	public Button	 GI_CancelButton;							//!< いいえ

	// Use this for initialization
	void Start ()
	{
	}

	public override void	InitPanelType()
	{
		GI_YesButton.onClick.AddListener( () => TapYesButton() );
		GI_CancelButton.onClick.AddListener( () => TapCancelButton() );
	}

	//!< 極暗
	public void	TapYesButton()
	{
		GL_SceneMan.ExitApplication();
		//!< 極暗名鉦
		ClosePopupPanel();
	}

	//!< いいえ
	public void	TapCancelButton()
	{
		//!< 極暗名鉦
		ClosePopupPanel();
	}
}
