/*
 * Runs the settings popup, which holds the music and sound-effect volumes, three popup-display
 * toggles and a choice of four languages. Each control writes its value to the prefs when it
 * changes. Volume changes are then applied through the scene, and language changes through
 * CommonLocalizer. SetPanelContents rebuilds every control from the prefs when the panel opens. A
 * language change blocks input with the manager's tap filter until a short coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupConfigController : PopupBaseController{

	//==========================================================================
	//変数:public.

	//音楽スライダーの参照.
	public Slider GI_MusicSlider;

	//効果音スライダーの参照.
	public Slider GI_SoundSlider;

	//閉じるボタンオブジェクト.
	public Button GI_CloseButton;

	//使用量表示ボタン_消す.
	public Button GI_ButtonMusicOFF;

	//使用量表示ボタン_最大.
	public Button GI_ButtonMusicMAX;

	//使用量表示ボタン_消す.
	public Button GI_ButtonSoundOFF;

	//使用量表示ボタン_最大.
	public Button GI_ButtonSoundMAX;

	//ステルス判定表示ボタン.
	public Button GI_DispButtonStealth;

	//ヘキサタイルボタン.
	public Button GI_DispButtonHexa;

	//端末スクロールボタン.
	public Button GI_DispButtonEasy;


	//ステルス判定表示テキスト.
	public Text GI_DispTextStealth;

	//ヘキサタイルテキスト.
	public Text GI_DispTextHexa;

	//端末スクロールテキスト.
	public Text GI_DispTextEasy;

	
	//言語設定JPNボタン.
	public Button GI_LangButton_JPN;

	//言語設定ENGボタン.
	public Button GI_LangButton_ENG;

	//言語設定CHNTボタン.
	public Button GI_LangButton_CHNT;

	//言語設定CHNSボタン.
	public Button GI_LangButton_CHNS;

	//言語設定JPNテキスト.
	public Text GI_LangText_JPN;

	//言語設定ENGテキスト.
	public Text GI_LangText_ENG;

	//言語設定CHNTテキスト.
	public Text GI_LangText_CHNT;

	//言語設定CHNSテキスト.
	public Text GI_LangText_CHNS;

	//ボタンのオン・オフ画像.
	public Sprite GI_ButtonON;
	/// <summary>
	/// Every toggle and language button shows GI_ButtonON with white text when active, and
	/// GI_ButtonOFF with gray text otherwise.
	/// </summary>
	public Sprite GI_ButtonOFF;

	//==========================================================================
	//MonoBehaviourの関数.

	//初期化.
	private void Start () {
	
	}


	//==========================================================================
	//パネル制御系.

	//子オブジェクトの初期化.
	public override void InitPanelType(){

		//子オブジェクトのイベント登録.
		GI_CloseButton.onClick.AddListener(TapCloseButton);

		//音楽スライダーサイズ変動イベント.
		GI_MusicSlider.onValueChanged.AddListener(OnMusicVolumeChange);

		//効果音スライダーサイズ変動イベント.
		GI_SoundSlider.onValueChanged.AddListener(OnSoundVolumeChange);


		//音楽ボタンを消す.
		GI_ButtonMusicOFF.onClick.AddListener(TapMusicOFF);

		//音楽ボタンを最大に.
		GI_ButtonMusicMAX.onClick.AddListener(TapMusicMax);

		//効果音ボタンを消す.
		GI_ButtonSoundOFF.onClick.AddListener(TapSoundOFF);

		//効果音ボタンを最大に.
		GI_ButtonSoundMAX.onClick.AddListener(TapSoundMax);



		//ローカライズボタンイベント登録.
		GI_LangButton_JPN.onClick.AddListener(TapLangButtonJPN);
		GI_LangButton_ENG.onClick.AddListener(TapLangButtonENG);
		GI_LangButton_CHNT.onClick.AddListener(TapLangButtonCHNT);
		GI_LangButton_CHNS.onClick.AddListener(TapLangButtonCHNS);

		//表示ボタンイベント登録.
		GI_DispButtonStealth.onClick.AddListener(TapDispButtonStealth);
		GI_DispButtonHexa.onClick.AddListener(TapDispButtonHexa);
		GI_DispButtonEasy.onClick.AddListener(TapDispButtonEasy);

	}
	
	
	//パネルの内容を更新.
	public override void SetPanelContents(){
		// Setting a slider value raises onValueChanged when the value differs, so opening the
		// panel can pass the stored volumes back through the change handlers.
		GI_MusicSlider.value = GL_Prefs.GL_AudioBgmVolume;
		GI_SoundSlider.value = GL_Prefs.GL_AudioSeVolume;
		
		// The language buttons are highlighted from the saved index.
		SetButtonState(GL_Prefs.GL_LocalizeIndex);

		//ステルス判定状態.
		if(GL_Prefs.GL_PopupDispStealth == POPUP_DISP.DONT_SEE){
			// Only DONT_SEE counts as off, and any other value shows the option as on. The hexa
			// and easy-scroll options below follow the same rule.
			GI_DispButtonStealth.GetComponent<Image>().sprite = GI_ButtonOFF;
			GI_DispTextStealth.color = Color.gray;
		}
		else{
			GI_DispButtonStealth.GetComponent<Image>().sprite = GI_ButtonON;
			GI_DispTextStealth.color = Color.white;
		}

		//崩壊の兆しヘキサタイル.
		if(GL_Prefs.GL_PopupDispHexa == POPUP_DISP.DONT_SEE){
			GI_DispButtonHexa.GetComponent<Image>().sprite = GI_ButtonOFF;
			GI_DispTextHexa.color = Color.gray;
		}
		else{
			GI_DispButtonHexa.GetComponent<Image>().sprite = GI_ButtonON;
			GI_DispTextHexa.color = Color.white;
		}

		//端末自動スクロール操作説明.
		if(GL_Prefs.GL_PopupEasyTutor == POPUP_DISP.DONT_SEE){
			GI_DispButtonEasy.GetComponent<Image>().sprite = GI_ButtonOFF;
			GI_DispTextEasy.color = Color.gray;
		}
		else{
			GI_DispButtonEasy.GetComponent<Image>().sprite = GI_ButtonON;
			GI_DispTextEasy.color = Color.white;
		}
	}


	//パネルを閉じる.
	public void TapCloseButton(){
		// The prefs are already saved as each control changes, so closing only animates the panel
		// out.
		ClosePopupPanel();
	}


	//==========================================================================
	//内部関数

	//音楽ボタンを消す.
	private void TapMusicOFF(){
		// The new slider value raises onValueChanged, which saves and applies it through
		// OnMusicVolumeChange. If the slider is already at 0, nothing is raised.
		GI_MusicSlider.value = 0.0f;
	}


	//音楽ボタンを最大に.
	private void TapMusicMax(){
		// Reaches OnMusicVolumeChange the same way, through the slider's change event.
		GI_MusicSlider.value = 1.0f;
	}


	//効果音ボタンを消す.
	private void TapSoundOFF(){
		// Goes through OnSoundVolumeChange via the slider event.
		GI_SoundSlider.value = 0.0f;
	}


	//効果音ボタンを最大に.
	private void TapSoundMax(){
		GI_SoundSlider.value = 1.0f;
	}


	//現在のサウンド音量.
	private void OnMusicVolumeChange(float value){
		// The value is saved before SetMusicVolume is called, which takes no value of its own.
		GL_Prefs.SetPrefsBgmSetting(value);
		GL_SceneMan.SetMusicVolume();
	}


	//現在のSE音量.
	private void OnSoundVolumeChange(float value){
		// The value is saved before the scene applies the sound-effect volume, in the same order
		// as the music handler.
		GL_Prefs.SetPrefsSeSetting(value);
		GL_SceneMan.SetSoundVolume();
	}


	//言語設定ボタンを押したとき.
	private void TapLangButtonJPN(){
		// Indices are 0 Japanese, 1 English, 2 traditional Chinese and 3 simplified Chinese,
		// matching the cases in SetButtonState.
		SetLocalizeIndex(0);
	}


	//言語設定ボタンを押したとき.
	private void TapLangButtonENG(){
		SetLocalizeIndex(1);
	}


	//言語設定ボタンを押したとき.
	private void TapLangButtonCHNT(){
		SetLocalizeIndex(2);
	}


	//言語設定ボタンを押したとき.
	private void TapLangButtonCHNS(){
		SetLocalizeIndex(3);
	}


	//ボタンの状態を設定する.
	private void SetButtonState(int index){
		
		//ボタンを最初に消す.
		GI_LangButton_JPN.GetComponent<Image>().sprite = GI_ButtonOFF;
		GI_LangButton_ENG.GetComponent<Image>().sprite = GI_ButtonOFF;
		GI_LangButton_CHNT.GetComponent<Image>().sprite = GI_ButtonOFF;
		GI_LangButton_CHNS.GetComponent<Image>().sprite = GI_ButtonOFF;
		// All four buttons are reset first, so exactly one ends up highlighted.
		GI_LangText_JPN.color  = Color.gray;
		GI_LangText_ENG.color  = Color.gray;
		GI_LangText_CHNT.color = Color.gray;
		GI_LangText_CHNS.color = Color.gray;

		//設定したボタンを光らせる.
		switch(index){

			//日本語.
			case 0:
				GI_LangButton_JPN.GetComponent<Image>().sprite = GI_ButtonON;
				GI_LangText_JPN.color  = Color.white;
				break;


			//英語.
			case 1:
			// Any index outside 0 to 3 highlights English.
			default:
				GI_LangButton_ENG.GetComponent<Image>().sprite = GI_ButtonON;
				GI_LangText_ENG.color  = Color.white;
				break;


			//繁体字.
			case 2:
				GI_LangButton_CHNT.GetComponent<Image>().sprite = GI_ButtonON;
				GI_LangText_CHNT.color = Color.white;
				break;


			//簡体字.
			case 3:
				GI_LangButton_CHNS.GetComponent<Image>().sprite = GI_ButtonON;
				GI_LangText_CHNS.color = Color.white;
				break;
		}
		
	}


	//ステルス判定の表示ボタンを押したとき.
	private void TapDispButtonStealth(){

		// Each tap flips the stored setting between DONT_SEE and OK and updates the button at
		// once. A value other than DONT_SEE is treated as on, so it becomes DONT_SEE.
		if(GL_Prefs.GL_PopupDispStealth == POPUP_DISP.DONT_SEE){
			GL_Prefs.SetPrefsPopupStealth(POPUP_DISP.OK);
			GI_DispButtonStealth.GetComponent<Image>().sprite = GI_ButtonON;
			GI_DispTextStealth.color = Color.white;
		}
		else{
			GL_Prefs.SetPrefsPopupStealth(POPUP_DISP.DONT_SEE);
			GI_DispButtonStealth.GetComponent<Image>().sprite = GI_ButtonOFF;
			GI_DispTextStealth.color = Color.gray;
		}
	}


	//ヘキサタイルの表示ボタンを押したとき.
	private void TapDispButtonHexa(){
		
		// Same toggle as the stealth option, applied to the hexa tile hint.
		if(GL_Prefs.GL_PopupDispHexa == POPUP_DISP.DONT_SEE){
			GL_Prefs.SetPrefsPopupHexa(POPUP_DISP.OK);
			GI_DispButtonHexa.GetComponent<Image>().sprite = GI_ButtonON;
			GI_DispTextHexa.color = Color.white;
		}
		else{
			GL_Prefs.SetPrefsPopupHexa(POPUP_DISP.DONT_SEE);
			GI_DispButtonHexa.GetComponent<Image>().sprite = GI_ButtonOFF;
			GI_DispTextHexa.color = Color.gray;
		}
	}


	//端末スクロール説明の表示ボタンを押したとき.
	private void TapDispButtonEasy(){

		
		// Same toggle, applied to the easy-scroll tutorial setting.
		if(GL_Prefs.GL_PopupEasyTutor == POPUP_DISP.DONT_SEE){
			GL_Prefs.SetPrefsPopupEasyTutor(POPUP_DISP.OK);
			GI_DispButtonEasy.GetComponent<Image>().sprite = GI_ButtonON;
			GI_DispTextEasy.color = Color.white;
		}
		else{
			GL_Prefs.SetPrefsPopupEasyTutor(POPUP_DISP.DONT_SEE);
			GI_DispButtonEasy.GetComponent<Image>().sprite = GI_ButtonOFF;
			GI_DispTextEasy.color = Color.gray;
		}
	}
	

	//言語設定.
	private void SetLocalizeIndex(int index){

		//タップフィルタ有効化.
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(true);

		// The buttons and the saved index change at once, while the localizer switch runs in the
		// coroutine.
		SetButtonState(index);
		GL_Prefs.SetPrefsLocalizeIndex(index);

		//言語切替後、一定時間タップを止める.
		StartCoroutine(ChangeLocalize(index));
	}


	//コールチン.
	private IEnumerator ChangeLocalize(int index){
		CommonLocalizer.SetLocalizeIndex(index);

		// WaitForSeconds counts scaled time, so the input block lasts 0.2 seconds of game time
		// after the switch.
		yield return new WaitForSeconds(0.2f);

		// This lifts the tap filter that SetLocalizeIndex turned on.
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(false);
	}
}
