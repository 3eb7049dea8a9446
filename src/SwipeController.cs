using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Chapter panel: start the 2-bit or the hexa tutorial, replay the intro or the tutorial finish,
/// or close. Taps are ignored while it is disabled (during its open/close animation).
/// </summary>
public class SwipeController : MonoBehaviour
{
	public Button GI_TutorBit2Button;			// 2-bit tutorial
	public Button GI_TutorHexaButton;			// hexa tutorial
	public Button GI_IntroButton;				// replay the intro
	public Button GI_TutorFinishButton;			// replay the tutorial finish
	public Button GI_CloseButton;				// close

	private GameManager PV_GameMan;
	private OverRayManager PV_OverRay;
	private bool PV_IsEnable;

	// refresh = true only updates the offered chapters
	public void InitChapterSwipe(GameManager gman, OverRayManager overray, StageManager stageman, bool refresh)
	{
		PV_GameMan = gman;
		PV_OverRay = overray;

		if(refresh == false)
		{
			GI_TutorBit2Button.onClick.AddListener(() => TapChapter(CHAPTER_ID.TUTOR_BIT_2));
			GI_TutorHexaButton.onClick.AddListener(() => TapChapter(CHAPTER_ID.TUTOR_HEXA));
			GI_IntroButton.onClick.AddListener(TapIntroButton);
			GI_TutorFinishButton.onClick.AddListener(TapTutorFinishButton);
			GI_CloseButton.onClick.AddListener(TapCloseButton);
		}

		// the hexa tutorial is offered once its popup has been seen
		GI_TutorHexaButton.gameObject.SetActive(gman.GL_Prefs.GL_PopupHexaTutor != POPUP_DISP.DEFAULT);
	}

	public void SetEnable(bool enable)
	{
		PV_IsEnable = enable;
	}

	// the game start closes the panel
	void TapChapter(CHAPTER_ID id)
	{
		if(PV_IsEnable == false) return;
		PV_GameMan.GL_Prefs.SetPrefsCurrentChapter(id);
		PV_GameMan.StartChapter();
	}

	void TapIntroButton()
	{
		if(PV_IsEnable == false) return;
		PV_OverRay.CloseChapterPanel(true);
		PV_GameMan.ReplayIntroduction();
	}

	void TapTutorFinishButton()
	{
		if(PV_IsEnable == false) return;
		PV_OverRay.CloseChapterPanel(true);
		PV_GameMan.ReplayTutorFinish();
	}

	void TapCloseButton()
	{
		if(PV_IsEnable == false) return;
		PV_OverRay.CloseChapterPanel(true);
	}
}
