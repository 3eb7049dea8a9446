/*
 * A tutorial popup that shows fixed levels, speed 18 and lock-on 6, and records how the player
 * dismissed it. InitPanelType wires the two buttons and fills the icons and labels. Each button
 * stores its POPUP_DISP choice in GL_Prefs, asks the scene manager to close the tutorial panel,
 * then closes the popup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class PopupEasyController : PopupBaseController
{	
	public Text		 GI_SpeedLevNow;							//!< 敢装遺骸鸥亀
	public Text		 GI_LockonLevNow;							//!< 噺克量鸥亀
	public GameObject GI_SpeedIconNow;							//!< 現亀宋請
	public GameObject GI_LockOnIconNow;							//!< 嬬否巷和
	public Button	 GI_OKButton;								//!< 溺勺
	public Button	 GI_DontSeeButton;							//!< 圭泣衣旋陥

	// Use this for initialization
	void Start ()
	{
	}

	public override void	InitPanelType()
	{
		GI_OKButton.onClick.AddListener( () => TapOKButton() );
		GI_DontSeeButton.onClick.AddListener( () => TapDontSeeButton() );
	
		//!< 敢装遺骸馹杖梁豚戟
		GI_SpeedIconNow.GetComponent< SpeedIconController >().SetMissileSpeed( 18 );
		GI_LockOnIconNow.GetComponent< LockOnIconController >().SetLockOn( 6 );

		//!< 敢装遺骸覚継掲未戟
		GI_SpeedLevNow.text = "LEVEL " + 18;						//!< 敢装巷送室泥嶄覚継掲未
		GI_LockonLevNow.text = "LEVEL " + 6;						//!< 噺克室泥嶄覚継掲未	
	}

	public override void	SetPanelContents()
	{
	}

	private void	TapOKButton()
	{
		//!< 却短帖の圭泣喋掘方革
		GL_Prefs.SetPrefsPopupEasyTutor( POPUP_DISP.OK );
		GL_PopupMan.GL_SceneMan.CloseEasyTutorPanel();
		//!< 極暗名鉦
		ClosePopupPanel();
	}

	private void	TapDontSeeButton()
	{
		//!< 却短冒の圭泣喋掘方革
		GL_Prefs.SetPrefsPopupEasyTutor( POPUP_DISP.DONT_SEE );
		GL_PopupMan.GL_SceneMan.CloseEasyTutorPanel();
		//!< 極暗名鉦
		ClosePopupPanel();
	}
}
