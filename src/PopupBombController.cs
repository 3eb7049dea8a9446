/*
 * Runs the bomb popup, which lets the player choose which side the bomb button appears on, buy one
 * bomb for 5000 stars, or watch a rewarded ad for 7 or 8 bombs. InitPanelType wires the buttons
 * and the ad controller. SetPanelContents fills the labels from the prefs and the GameManager's
 * star total. Each purchase or reward writes the new count to the prefs first, then refreshes the
 * label and the game's bomb buttons. The manager's tap filter blocks input from the start of an ad
 * until the reward or failure callback arrives.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PopupBombController : PopupBaseController{

	//==========================================================================
	//変数:public.

	//閉じるボタンオブジェクト.
	public Button GI_CloseButton;

	//ボムポジションボタンオブジェクト.
	public Button GI_PositButton;

	//ボム買うボタンオブジェクト.
	public Button GI_PayButton;

	//ボム広告ボタンオブジェクト.
	public Button GI_MovieButton;

	//「買う」代わりのイメージ.
	public Image GI_PayImage;

	//「広告」代わりのイメージ.
	public Image GI_MovieImage;

	//ボムポジションイメージ.
	public Image GI_RightSide;

	//ボムポジションイメージ.
	public Image GI_LeftSide;

	//ポイント表示テキスト.
	public Text GI_PointText;

	//ストック数表示テキスト.
	public Text GI_NumberText;

	//ボム値段テキスト.
	public Text GI_PriceText;

	//購入時のボム追加数テキスト.
	public Text GI_PayAddText;

	//広告視聴時のボム追加数テキスト.
	public Text GI_MovieAddText;

	//ポジションテキスト.
	public Text GI_PositionText;

	//ゲームマネージャー.
	public GameManager GI_GameMan;

	//タップ不能フィルター.
	public Image GI_TapForeDisabler;


	//==========================================================================
	//変数:private.

	//広告制御スクリプト.
	private UnityAdsButtonController PV_AdsCon;

	//エフェクトシーケンス.
	private Sequence PV_Effect;


	//==========================================================================
	//MonoBehaviourの関数.

	//初期化.
	private void Start() {
	
	}


	//==========================================================================
	//パネル制御系.

	//子オブジェクトの初期化.
	public override void InitPanelType(){

		//子オブジェクトのイベント登録.
		GI_CloseButton.onClick.AddListener(TapCloseButton);

		//ポジションボタン.
		GI_PositButton.onClick.AddListener(TapPositionButton);

		//購入ボタン.
		GI_PayButton.onClick.AddListener(TapPayButton);


		//リワード広告ボタン.
		PV_AdsCon = GI_MovieButton.GetComponent<UnityAdsButtonController>();
		// The ad controller gets a start callback and a reward callback, and it uses the same
		// failure handler for both of its failure cases.
		PV_AdsCon.InitMovieButton(TapMovieButton, FinishMovieHandler, FailedMovieHandler, FailedMovieHandler);


		//ボタン演出.
		StartApplyAnimation(GI_PayButton, null, true);
	}


	//パネルの内容を更新.
	public override void SetPanelContents(){

		//課金してたら.
		if(GL_Prefs.GL_PurchaseLevelMax == true){
			// With GL_PurchaseLevelMax set, the stock shows as unlimited, and both the ad button
			// and the buy button are replaced by plain images.
			GI_NumberText.text = "∞";
			GI_MovieButton.gameObject.SetActive(false);
			GI_MovieImage.gameObject.SetActive(true);

			GI_PayButton.gameObject.SetActive(false);
			GI_PayImage.gameObject.SetActive(true);
		}

		//課金もしていなかったら.
		else{
			// Otherwise the stock reads like "x 3", and both ways of getting bombs are shown.
			GI_NumberText.text = "x " + GL_Prefs.GL_BombCount.ToString();
			
			GI_MovieButton.gameObject.SetActive(true);
			GI_MovieImage.gameObject.SetActive(false);
			// The ad button is enabled again here because TapCloseButton turns it off.
			PV_AdsCon.GI_Enabled = true;
			if(GL_Prefs.GL_PurchaseLevelMax == true){
				GI_MovieAddText.text = "BOMB + 8";
			}
			else{
				GI_MovieAddText.text = "BOMB + 7";
			}
			

			GI_PayButton.gameObject.SetActive(true);
			GI_PayImage.gameObject.SetActive(false);
			// This 5000 price matches the cost checked in TapPayButton.
			GI_PriceText.text = "COST " + 5000;
			GI_PayAddText.text = "BOMB + 1";
		}


		//ポイント数の更新.
		GI_PointText.text = GI_GameMan.GI_TotalStar.ToString();


		//ポジションの表示.
		SetBombPosition();
	}


	//ボムのポジションの表示.
	private void SetBombPosition(){

		// Only the sides matching the stored position are shown, and the game's bomb buttons for
		// those sides are reset to full scale. A value outside the three cases changes neither.
		switch(GL_Prefs.GL_BombPosition){

			case BOMB_POS.LEFT:
				GI_PositionText.text = "LEFT";
				GI_LeftSide.gameObject.SetActive(true);
				GI_RightSide.gameObject.SetActive(false);

				//見かけ状態設定.
				GI_GameMan.GI_BombLeftButton.transform.localScale = Vector3.one;
				break;

			case BOMB_POS.RIGHT:
				GI_PositionText.text = "RIGHT";
				GI_LeftSide.gameObject.SetActive(false);
				GI_RightSide.gameObject.SetActive(true);

				//見かけ状態設定.
				GI_GameMan.GI_BombRightButton.transform.localScale = Vector3.one;
				break;

			case BOMB_POS.BOTH:
				GI_PositionText.text = "RIGHT\nLEFT";
				GI_LeftSide.gameObject.SetActive(true);
				GI_RightSide.gameObject.SetActive(true);

				//見かけ状態設定.
				GI_GameMan.GI_BombLeftButton.transform.localScale = Vector3.one;
				GI_GameMan.GI_BombRightButton.transform.localScale = Vector3.one;
				break;

		}


		// This call runs for every position, including one not matched by the switch.
		GI_GameMan.SetBombButtonStatus(true, true);

	}


	//パネルを閉じた後の処理.
	public void TapCloseButton(){

		//ボタンを押せないようにする.
		PV_AdsCon.GI_Enabled = false;

		//パネルを閉じる.
		ClosePopupPanel();
	}

	
	//ボムポジションボタンを押した時.
	public void TapPositionButton(){

		//ポジションの計算.
		BOMB_POS pos = BOMB_POS.BOTH;
		// Each tap moves LEFT to RIGHT, RIGHT to BOTH and BOTH to LEFT. Any other stored value
		// becomes BOTH.
		switch(GL_Prefs.GL_BombPosition){
			case BOMB_POS.LEFT:
				pos = BOMB_POS.RIGHT;
				break;

			case BOMB_POS.RIGHT:
				pos = BOMB_POS.BOTH;
				break;

			case BOMB_POS.BOTH:
				pos = BOMB_POS.LEFT;
				break;

		}

		// The new position is saved first, because SetBombPosition reads it back from the prefs.
		GL_Prefs.SetPrefsBombPosition(pos);
		SetBombPosition();
	}

	
	//ボムを買うボタンを押した時.
	public void TapPayButton(){

		// One bomb costs 5000 stars: with 7200 stars the total drops to 2200 and the stock rises
		// by one. With fewer than 5000 stars, only an alert plays.
		if(GI_GameMan.GI_TotalStar >= 5000){

			SoundPlayer.PlaySE(SOUND_TYPE.BonusPoint);

			GI_GameMan.GI_TotalStar -= 5000;
			// The stars are saved, and both labels are refilled from the saved total, so the panel
			// and the game header show the same number.
			GL_Prefs.SetTotalPoints(GI_GameMan.GI_TotalStar);
			GI_PointText.text = GL_Prefs.GL_TotalPoints.ToString();
			GI_GameMan.GI_StarText.text = GL_Prefs.GL_TotalPoints.ToString();

			GL_Prefs.SetPrefsBombCount(GL_Prefs.GL_BombCount + 1);
			GI_NumberText.text = "x " + GL_Prefs.GL_BombCount.ToString();

			GI_GameMan.SetBombButtonStatus(true, true);

			// Plays the glow effect on the buy button as purchase feedback.
			StartApplyAnimation(GI_PayButton, PV_Effect, false);

		}
		else{
			SoundPlayer.PlaySE(SOUND_TYPE.Alert);
		}
	}


	//ボタン押した時.
	private void TapMovieButton(){
		// Input stays blocked while the ad runs, until FinishMovieHandler or FailedMovieHandler
		// lifts the block.
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(true);

		CommonData.SendTrackEvent(TRACK_TYPE.VIEW_ADS_RELOAD_BOMB);
	}


	//動画見終わった時に呼ばれる.
	public void FinishMovieHandler(){

		//報酬反映.
		int add_bomb = 7;
		// The level-max purchase gives 8 bombs instead of 7, matching the label set in SetPanelContents.
		if(GL_Prefs.GL_PurchaseLevelMax == true){
			add_bomb = 8;
		}

		// The reward is added to the saved count, so for example 3 bombs become 10. The label and
		// the game's bomb buttons are then refreshed.
		GL_Prefs.SetPrefsBombCount(GL_Prefs.GL_BombCount + add_bomb);
		GI_NumberText.text = "x " + GL_Prefs.GL_BombCount.ToString();

		GI_GameMan.SetBombButtonStatus(true, true);

		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(false);
	}


	//動画見るの失敗した時に呼ばれる.
	public void FailedMovieHandler(){
		// A failed ad grants nothing and only lifts the input block.
		GL_PopupMan.GI_TapForeDisabler.gameObject.SetActive(false);
	}

	
	//==========================================================================
	//内部関数.

	//ボタンが押された時のエフェクト.
	public void StartApplyAnimation(Button target, Sequence effectseq, bool is_init){

		//通常の光.
		Transform tran01 = target.transform.Find("Effect");

		//多少大きい光.
		Transform tran02 = target.transform.Find("Effect2");

		//取得できてなかったらreturn.
		if(tran01 == null || tran02 == null){
			// A button without both the Effect and the Effect2 children gets no effect.
			return;
		}

		//初期化処理だったら.
		if(is_init == true){
			// The setup call only hides both glows and does not animate them.
			tran01.gameObject.SetActive(false);
			tran02.gameObject.SetActive(false);
			return;
		}

		//初期化処理でなければ.
		tran01.gameObject.SetActive(true);
		tran02.gameObject.SetActive(true);

		Image image01 = tran01.gameObject.GetComponent<Image>();
		Image image02 = tran02.gameObject.GetComponent<Image>();

		// Each run starts from scale 0.7 and full alpha, then grows to 1.4 while fading out over
		// 0.2 seconds.
		image01.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
		image02.rectTransform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

		Color col01 = image01.color;
		Color col02 = image02.color;
		col01.a = 1.0f;
		col02.a = 1.0f;

		image01.color = col01;
		image02.color = col02;

		//シーケンスが無ければ作成する.
		if(effectseq == null){
			// When no sequence is given, one is built so that both glows scale and fade together.
			effectseq = DOTween.Sequence();
			effectseq.Append(image01.rectTransform.DOScale(1.4f, 0.2f));
			effectseq.Join(image01.DOFade(0.0f, 0.2f)).SetEase(Ease.InQuad);
			effectseq.Join(image02.rectTransform.DOScale(1.4f, 0.2f));
			effectseq.Join(image02.DOFade(0.0f, 0.2f)).SetEase(Ease.InQuad);
		}

		//再生中だったら最初から再生し直す.
		if(effectseq.IsPlaying() == true){
			// A sequence that is still playing is started over rather than run a second time.
			effectseq.Restart(true, -1.0f);
		}

		//終わっていたら再生する.
		else{
			// Both glows are hidden again when the sequence finishes.
			effectseq.Play().OnComplete(() => {
				tran01.gameObject.SetActive(false);
				tran02.gameObject.SetActive(false);
			});
		}

	}

}
