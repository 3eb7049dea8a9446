/*
 * Provides the shared open and close behaviour for popup panels run by a PopupManager. InitPanel
 * stores the scene, prefs, manager, canvas group and type on every call, but runs the subclass
 * setup hooks and hides the panel only on the first call. OpenPopupPanel refreshes the contents,
 * blocks input with the manager's tap filter, and scales and fades the panel in. ClosePopupPanel
 * reverses that animation, deactivates the object and reports back through FinishPanel. The tap
 * filter stays on during each animation and is turned off in the tween completion callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupBaseController : MonoBehaviour {
	//==========================================================================
	//変数:const

	//パネル開く/閉じるアニメーション時間.
	protected const float DEF_OPEN_DURATION  = 0.2f;
	protected const float DEF_CLOSE_DURATION = 0.2f;
	

	//==========================================================================
	//変数:public

	//シーン制御スプリクトの入れ物.
	[HideInInspector] public SceneBase GL_SceneMan;


	//プレイヤー状態管理スクリプトの入れ物.
	[HideInInspector] public PlayerPrefsManager GL_Prefs;


	//ポップアップ管理スクリプト.
	[HideInInspector] public PopupManager GL_PopupMan;


	//CanvasGroupオブジェクトの入れ物.
	[HideInInspector] public CanvasGroup GL_CanvasGroup;


	//どのパネルかを判定する.
	[HideInInspector] public POPUP_TYPE GL_PopupType;
	

	//メッセージ出す前の遅延判定.
	[HideInInspector] public bool GL_IsOpenDelay;
	/// <summary>
	/// Seconds passed to Invoke when GL_IsOpenDelay is set.
	/// </summary>
	[HideInInspector] public float GL_OpenDelayTime;
	
	
	//==========================================================================
	//変数:private

	//初期化判定フラグ.
	private bool PV_IsInit;


	//初期化時コンテンツ設定するか.
	public bool GI_isSetContentsInit = true;

	
	//==========================================================================
	//MonoBehaviourの関数.

	//初期化.
	private void Start () {
	
	}


	//==========================================================================
	//パネル制御系.

	//子オブジェクトの初期化.
	public void InitPanel(SceneBase sceneman, 
							PlayerPrefsManager prefs, 
							PopupManager popupman, 
							CanvasGroup cg, 
							POPUP_TYPE type){

		//オブジェクトの参照を保存.
		GL_SceneMan		= sceneman;
		GL_Prefs		= prefs;
		GL_PopupMan 	= popupman;
		GL_CanvasGroup  = cg;
		GL_PopupType	= type;

		//初期化してなかったら初期化処理.
		if(PV_IsInit == true){
			// References are refreshed on every call, but the setup below runs once, so listeners
			// added in InitPanelType are not registered twice.
			return;
		}
		PV_IsInit = true;

		//初期化関数呼び出し.
		InitPanelType();
		if(GI_isSetContentsInit == true){
			SetPanelContents();
		}

		// A REMOVE_ADS panel stays active but is shrunk to zero scale. Every other type is
		// deactivated until OpenPopupPanel turns it on.
		if(type == POPUP_TYPE.REMOVE_ADS){
			gameObject.transform.localScale = Vector3.zero;
		}
		else{
			gameObject.SetActive(false);
		}

	}


	//子オブジェクトの初期化.
	public virtual void InitPanelType(){
		//オーバーライド用.
	}


	//パネルの内容を更新.
	public virtual void SetPanelContents(){
		//オーバーライド用.
	}
	
	
	//パネルを開く.
	public void OpenPopupPanel(POPUP_TYPE type){

		//パネルの表示を更新.
		SetPanelContents();

		//操作停止フィルタ展開.
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(true);

		//パネルのオブジェクト展開.
		gameObject.SetActive(true);
		// Alpha starts at zero, so the panel is not visible before or during an open delay.
		GL_CanvasGroup.alpha = 0.0f;


		//展開タイミング遅らせない.
		if(GL_IsOpenDelay == false){
			OpenPanelAnimation(type);
		}

		//一定時間後に展開.
		else{			
			// Invoke passes no arguments, so the delayed path runs the parameterless overload.
			// That overload calls OpenPanelHandler and uses DEF_OPEN_DURATION, without the instant
			// opening or the time freeze of the typed overload.
			Invoke("OpenPanelAnimation", GL_OpenDelayTime);
		}
	}


	//パネルを遅延展開する.
	private void OpenPanelAnimation(){

		//開くパネルの処理追加.
		OpenPanelHandler();

		//演出開始.
		SoundPlayer.PlaySE(SOUND_TYPE.PopupOpen);
		Image image = gameObject.GetComponent<Image>();

		//オブジェクトの展開処理.
		image.rectTransform.localScale = Vector3.zero;
		image.rectTransform.DOScale(Vector3.one, DEF_OPEN_DURATION);
		GL_CanvasGroup.DOFade(1.0f, DEF_OPEN_DURATION).OnComplete(() => {

			//タップフィルタ無し.
			GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(false);

		});

	}


	//パネルのオープン時の処理.
	public virtual void OpenPanelHandler(){
		//オーバーライド用.
	}

	
	//パネルを開く.
	private void OpenPanelAnimation(POPUP_TYPE type){

		//演出開始.
		SoundPlayer.PlaySE(SOUND_TYPE.PopupOpen);
		Image image = gameObject.GetComponent<Image>();

		//オブジェクトの展開処理.
		image.rectTransform.localScale = Vector3.zero;
		float open_duration = DEF_OPEN_DURATION;

		// The pause popup and the two warning popups appear at once, with zero duration.
		if(type == POPUP_TYPE.PAUSE ||
			type == POPUP_TYPE.WARN_STEALTH ||
			type == POPUP_TYPE.WARN_HEXA ){
			open_duration = 0.0f;
		}

		image.rectTransform.DOScale(Vector3.one, open_duration);
		GL_CanvasGroup.DOFade(1.0f, open_duration).OnComplete(() => {

			//展開完了時コールバック.
			OpenCompleteHandler();

			//タップフィルタ無し.
			GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(false);

			if(type == POPUP_TYPE.PAUSE ||
			type == POPUP_TYPE.WARN_STEALTH ||
			type == POPUP_TYPE.WARN_HEXA ){
				// Time is frozen only in the completion callback, so the opening tweens are not
				// held back by a zero time scale.
				Time.timeScale = 0.0f;
			}
		});
		
	}
	
	
	//展開完了時処理.
	public virtual void OpenCompleteHandler(){
		//オーバーライド用.
	}
	
	
	//パネルを閉じる.
	public void ClosePopupPanel(){

		//メッセージ更新不許可状態.
		GL_PopupMan.GL_IsClosing = true;

		//操作停止フィルタ展開.
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(true);


		Image image = gameObject.GetComponent<Image>();
		image.rectTransform.DOScale(Vector3.zero, DEF_CLOSE_DURATION);
		GL_CanvasGroup.DOFade(0.0f, DEF_CLOSE_DURATION).OnComplete(() => {
			
			//オブジェクトの無効化.
			gameObject.SetActive(false);

			//タップフィルタ無し.
			GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(false);
			
			// FinishPanel runs only after the fade, when the panel is already inactive and input
			// is no longer blocked.
			GL_PopupMan.FinishPanel();

		});

	}

}
