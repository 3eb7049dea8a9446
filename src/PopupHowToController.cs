/*
 * A how-to popup that shows one tutorial image chosen by GL_Type, a public field this class only
 * reads. SetPanelContents hides all five images, sets a 1.5-second open delay and turns on the
 * matching image; the power-up page drops the delay. Closing schedules NoticeScene 0.2 s later to
 * tell the scene manager, and the power-up button opens the power-up panel.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class PopupHowToController : PopupBaseController
{
	private const float DEF_OPEN_DELAY_TIME		= 1.5f;									//!< 開いてる顎吶製凋塀

	public Button	 GI_CloseButton;							//!< こ繍じたり
	public Image	 GI_TutorBit_2;								//!< 2芝方塘
	public Image	 GI_TutorBit_3;								//!< 3芝方塘
	public Image	 GI_TutorBit_4;								//!< 4芝方塘
	public Image	 GI_TutorHexa;								//!< 16芝方塘
	public Image	 GI_PowerUp;								//!< どりごん継姶
	public Button	 GI_PowupButton;							//!< どりごん継姶
	public Canvas	 GI_PowUpCanvas;							//!< 伏急
	public TutorBinaryController GI_BinCon2;					//!< 2芝方
	public TutorBinaryController GI_BinCon3;					//!< 3芝方
	public TutorBinaryController GI_BinCon4;					//!< 4芝方
	public TutorBinaryController GI_BinConHexa;					//!< 16芝方
	public TextFx.TextFxUGUI GI_PowupText;						//!< どりごん継姶

	[HideInInspector]
	public HOWTO_TYPE GL_Type;									//!< 渋何囚欠

	private PowerUpManager				PV_PowerMan = null;

	// Use this for initialization
	void Start ()
	{
	}

	public override void	InitPanelType()
	{
		PV_PowerMan = GI_PowUpCanvas.GetComponent< PowerUpManager >();		//!< どりごん継姶
		GI_CloseButton.onClick.AddListener( () => TapCloseButton() );
		GI_PowupButton.onClick.AddListener( () => TapPowerUpButton() );
	}

	public override void	SetPanelContents()
	{
		// All images are hidden first so a reused panel never shows two pages. A GL_Type that
		// matches no case leaves every image hidden with the delay on.
		GI_TutorBit_2.gameObject.SetActive( false );
		GI_TutorBit_3.gameObject.SetActive( false );
		GI_TutorBit_4.gameObject.SetActive( false );
		GI_TutorHexa.gameObject.SetActive( false );
		GI_PowerUp.gameObject.SetActive( false );

		GL_IsOpenDelay		= true;
		GL_OpenDelayTime	= DEF_OPEN_DELAY_TIME;					//!< 開いてる顎吶製凋塀

		switch( GL_Type )
		{
			case HOWTO_TYPE.BIT_2:
				GI_TutorBit_2.gameObject.SetActive( true );
				break;

			case HOWTO_TYPE.BIT_3:
				GI_TutorBit_3.gameObject.SetActive( true );
				break;

			case HOWTO_TYPE.BIT_4:
				GI_TutorBit_4.gameObject.SetActive( true );
				break;

			case HOWTO_TYPE.HEXA:
				GI_TutorHexa.gameObject.SetActive( true );
				break;

			case HOWTO_TYPE.POWER_UP:
				GL_IsOpenDelay		= false;
				GI_PowerUp.gameObject.SetActive( true );
				GI_PowupText.AnimationManager.PlayAnimation( 0.0f );
				break;
		}

	}

	public override void 	OpenPanelHandler()
	{
	}

	public void	TapCloseButton()
	{
		//!< 極暗に圻岷鉛
		Invoke( "NoticeScene", 0.2f );
		//!< 極暗名鉦
		ClosePopupPanel();
	}
	
	//!< シーンへCloseを俐酔
	private void	NoticeScene()
	{
		// This is reached only through the Invoke by name string in TapCloseButton, 0.2 s after
		// the popup starts closing, so renaming the method breaks that call.
		GL_SceneMan.CloseHowToPanel();							//!< 泣じたり喘鷹俐酔
	}
	
	//!< どりごん継姶
	private void	TapPowerUpButton()
	{
		PV_PowerMan.OpenPanel( POPUP_TYPE.POWER_UP );
	}
}
