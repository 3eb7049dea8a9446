/*
 * A popup that animates a ball counting from 10 to 15 beside its hexadecimal letter, A to F, and
 * records how the player dismissed it. SetPanelContents resets the number to 10 and turns on the
 * counter in Update. Update steps the number every 30 frames and wraps 16 back to 10. Both buttons
 * stop the counter, set Time.timeScale to 1, store the choice and close the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupHexaController : PopupBaseController
{	
	public Button	 GI_OKButton;								//!< OK
	public Button	 GI_DontSeeButton;							//!< 圭泣衣旋陥
	public IntroBitBallController GI_DecimalBall;				//!< 10芝方
	public IntroBitBallController GI_HexaBall;					//!< 16芝方
	public TextFx.TextFxUGUI GI_WarningText;					//!< 20鴫HEX Waring忖
	public Sprite	 GI_Sprite10;								//!< 10//!< ボール
	public Sprite	 GI_Sprite11;								//!< 11//!< ボール
	public Sprite	 GI_Sprite12;								//!< 12//!< ボール
	public Sprite	 GI_Sprite13;								//!< 13//!< ボール
	public Sprite	 GI_Sprite14;								//!< 14//!< ボール
	public Sprite	 GI_Sprite15;								//!< 15//!< ボール
	public Sprite	GI_SpriteA;									//!< A忖狛
	public Sprite	GI_SpriteB;									//!< B忖狛
	public Sprite	GI_SpriteC;									//!< C忖狛
	public Sprite	GI_SpriteD;									//!< D忖狛
	public Sprite	GI_SpriteE;									//!< E忖狛
	public Sprite	GI_SpriteF;									//!< F忖狛

	private bool	 PV_IsEnabled = false;						//!< 狛秘偬裏
	private int		 PV_Count = 0;								//!< 持幟脚功
	private int		 PV_Number = 10;							//!< 猟忖汽戻

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update()
	{
		if (PV_IsEnabled == false) {
			return;
		}

		//!< 渋篇脚功拭猟忖
		PV_Count++;
		// Counting is per frame, so the speed follows the frame rate. At 60 fps each step takes
		// half a second, and the 10-to-15 cycle takes six steps.
		if (PV_Count < 30) {
			return;
		}

		PV_Count = 0;
		PV_Number++;
		if (PV_Number >= 16) {
			PV_Number = 10;
		}
		SetBallNumber (PV_Number);
	}

	//!< 守喘潤狛秘念旨秘
	private void	SetBallNumber (int number)
	{
		// The defaults cover 10 and any value outside 11–15, so such a number shows the 10/A pair
		// while SetBitSprite still receives the raw number.
		Sprite		   sprdec = GI_Sprite10;
		Sprite		   sprHex = GI_SpriteA;
		switch (number) {
		case 11:
			sprdec = GI_Sprite11;
			sprHex = GI_SpriteB;
			break;
		case 12:
			sprdec = GI_Sprite12;
			sprHex = GI_SpriteC;
			break;
		case 13:
			sprdec = GI_Sprite13;
			sprHex = GI_SpriteD;
			break;
		case 14:
			sprdec = GI_Sprite14;
			sprHex = GI_SpriteE;
			break;
		case 15:
			sprdec = GI_Sprite15;
			sprHex = GI_SpriteF;
			break;
		}
		GI_DecimalBall.SetNumber (sprdec);
		GI_HexaBall.SetNumber (sprHex);
		GI_DecimalBall.SetBitSprite (number);
		GI_HexaBall.SetBitSprite (number);
	}

	public override void	InitPanelType()
	{
		GI_OKButton.onClick.AddListener( () => TapOKButton() );
		GI_DontSeeButton.onClick.AddListener( () => TapDontSeeButton() );
	}

	public override void	SetPanelContents()
	{
		//!< 20鴫猟忖Waring忖裏幹	
		GI_WarningText.AnimationManager.PlayAnimation( 0.0f );

		GI_DecimalBall.SetActive ();
		GI_HexaBall.SetActive ();
		PV_Number = 10;
		SetBallNumber (PV_Number);
		PV_IsEnabled = true;
	}

	//!< OK
	void	TapOKButton()
	{
		PV_IsEnabled = false;
		// Game time runs at normal speed after this popup closes, whatever the scale was before.
		Time.timeScale = 1f;

		GL_Prefs.SetPrefsPopupHexa( POPUP_DISP.OK );
		// The hexa tutor flag changes to OK only from DEFAULT, so no other stored choice is
		// overwritten. The other button does the same.
		if( GL_Prefs.GL_PopupHexaTutor == POPUP_DISP.DEFAULT )
		{
			GL_Prefs.SetPrefsPopupHexaTutor( POPUP_DISP.OK );
		}

		ClosePopupPanel();
	}

	//!< こ繍衣ぶ
	void	TapDontSeeButton()
	{
		PV_IsEnabled = false;
		Time.timeScale = 1f;

		GL_Prefs.SetPrefsPopupHexa( POPUP_DISP.DONT_SEE );
		if( GL_Prefs.GL_PopupHexaTutor == POPUP_DISP.DEFAULT )
		{
			GL_Prefs.SetPrefsPopupHexaTutor( POPUP_DISP.OK );
		}

		ClosePopupPanel();
	}
}
