using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Hex help popup. It shows one hex ball cycling A to F and a looping drag-cursor hint.
/// </summary>
public class PopupHexaInfoController : PopupBaseController
{	
	public Button	 GI_CloseButton;							//!< OK
	public IntroBitBallController GI_HexaBall;					//!< 16芝方
	public TextFx.TextFxUGUI GI_InfoText;						//!< 鴫HEXPlay幻隼議
	public Image	 GI_DragCursor;								//!< 巴頭構侏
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
		// This uses the same 30-frame step and 10 to 15 wrap as the hex tip popup.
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
		GI_HexaBall.SetNumber (sprHex);
		GI_HexaBall.SetBitSprite (number);
	}

	public override void	InitPanelType()
	{
		GI_CloseButton.onClick.AddListener( () => TapCloseButton() );
	}

	public override void	SetPanelContents()
	{
		//!< 20鴫猟忖Waring忖裏幹	
		GI_InfoText.AnimationManager.PlayAnimation( 0.0f );
		GI_HexaBall.SetActive ();
		PV_IsEnabled = true;
		PV_Number = 10;
		SetBallNumber (PV_Number);

		// The cursor is put back at its start point before the tween. SetLoops(-1) repeats the
		// move from (160,-80) to (100,-50) until the next opening or the close button kills it.
		GI_DragCursor.rectTransform.DOKill();
		GI_DragCursor.rectTransform.localPosition = new Vector3( 160f, -80f, 0f );
		GI_DragCursor.rectTransform.DOLocalMove( new Vector3( 100f, -50f, 0f ), 0.8f).SetLoops( -1 ).SetDelay( 0.3f );
	}

	//!< こ繍衣ぶ
	void	TapCloseButton()
	{
		PV_IsEnabled = false;
		GI_DragCursor.rectTransform.DOKill();

		ClosePopupPanel();
	}
}
