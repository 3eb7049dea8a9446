/*
 * Runs a full-screen paged intro over the game. StartIntroTutorial picks the text category from
 * the TUTOR_TYPE. It builds one IntroBlockController page per TEXT entry, or reuses the pages if
 * they are still there. It parks them off-screen to the right, blocks taps and makes the panel
 * transparent. OpenCanvas then fades the panel in, slides page 0 to the centre and unblocks taps.
 * Each page button calls TapNextButton, which slides the current page out left and the next one
 * in. The last page's button calls TapCloseButton instead, which fades everything out, destroys
 * the pages and saves the first-login flag. GI_ForeTapDisabler is switched on for every transition
 * so that taps cannot overlap running tweens.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class IntroManager : MonoBehaviour
{
	//============================================================
	//定数宣言部
	//============================================================
    private const float							DEF_PAGE_SCROLL_WIDTH	= 1200.0f;		//ページスクロールの一回の移動幅

    private	const float							DEF_FADE_DURATION		= 0.3f;			//出現消失演出時間
    private	const float							DEF_SCROLL_DURATION		= 0.2f;			//ステージ移動演出時間

	//============================================================
	//変数宣言部
	//============================================================

	public GameObject							GI_BitRobo;						// ビットロボ.インスペクターよりAssign
	public RectTransform						GI_TutorTop;					// 説明ブロックの親オブジェクト.
	public Image								GI_BackTapDisabler;				// 背景パネルタップ禁止オブジェクト.
	public Image								GI_ForeTapDisabler;				// 前景パネルタップ禁止オブジェクト.演出中はタップされないように制御する.
	public	GameObject							GI_IntroBlockPrefab;			// ブロックプレハブ参照.インスペクターよりAssign
	public	PlayerPrefsManager					GI_PlayerPrefsManager;			// プレーヤーデータ接続クラス

	//============================================================
	//静的変数宣言部（outer参照）
	//============================================================
	[HideInInspector]
	public	GameManager							GL_GameMan;						// ゲームマネージャ
	[HideInInspector]
	public	Canvas								GL_OverRay;						// 上位ディスパッチオブジェクトレイヤー参照
	[HideInInspector]
	public MusicManager							GL_MusicMan;					// BGM管理.BGM再生を止めたりするのに使う
	[HideInInspector]
	public StarController						GL_StarController;				// 子のスター.ページ送り時に削除する

	//============================================================
	//プライベート変数宣言部
	//============================================================
	private TUTOR_TYPE							PV_Type					= TUTOR_TYPE.NONE;
	/// <summary>
	/// This is the CanvasGroup on this object. Its alpha fades the whole intro panel in and out.
	/// </summary>
	private CanvasGroup							PV_CanvasGroup;									//アルファ制御
	private CanvasGroup							PV_OverRayGroup;								//オーバーレイ解除用

	private BitRoboAnimeController				PV_RoboCon;										// アニメーター
	private SpriteRenderer						PV_RoboRender;									// 色制御

	/// <summary>
	/// A null list means the pages must be built again. The list is reused when the same TUTOR_TYPE
	/// starts again, dropped when the type changes, and destroyed and nulled when the panel closes.
	/// </summary>
	private List<RectTransform>					PV_ArrPage;										// ページ格納配列
	/// <summary>
	/// Index of the page now at the centre. OpenCanvas resets it to 0 and TapNextButton adds one to
	/// it.
	/// </summary>
	private int									PV_Page;										// 現在ページ
	private string								PV_TutorID;
    //============================================================
    //共通初期化
    //============================================================
    void Start ()
	{

	}
	//============================================================
	//説明開始
	//============================================================
	public void StartIntroTutorial(TUTOR_TYPE tutor_id,Canvas overray,GameManager gman,MusicManager musicman)
	{
		// The components are looked up on every start, so StartIntroTutorial must run before any
		// other method here.
		PV_RoboCon			= GI_BitRobo.GetComponent<BitRoboAnimeController>();
		PV_RoboRender		= GI_BitRobo.GetComponent<SpriteRenderer>();
		PV_CanvasGroup		= gameObject.GetComponent<CanvasGroup>();
		GL_GameMan			= gman;
		GL_MusicMan			= musicman;

		//オーバーレイ領域
		GL_OverRay			= overray;
		PV_OverRayGroup		= GL_OverRay.GetComponent<CanvasGroup>();
		// The overlay is made fully opaque here so that OpenCanvas can fade it from 1 down to 0.
		PV_OverRayGroup.alpha = 1.0f;

		//ビットロボの開始フレームはデフォ
		PV_RoboCon.InitBitRobo(null);

		//前回のページ送りを初期化
		if (PV_Type != tutor_id)
		{
			// When the type changes the list is dropped. This forces the build branch below to
			// make pages for the new category.
			if (PV_ArrPage != null)
			{
				PV_ArrPage.Clear();
				PV_ArrPage	= null;
			}
		}

		// Any TUTOR_TYPE other than these two leaves PV_TutorID as it was.
		switch(tutor_id)
		{
		case TUTOR_TYPE.INTRODUCTION:
			PV_TutorID	= "INTRO";
			break;
		case TUTOR_TYPE.TUTOR_FINISH:
			PV_TutorID	= "TUTOR_FINISH";
			break;
		}

		if (PV_ArrPage == null)
		{
			//ページ格納リスト生成
			PV_ArrPage				= new List<RectTransform>();

			//テキスト総量調べてページを並べる
			int		page_tot		= CommonLocalizer.GetCategoryItemCount(PV_TutorID,"TEXT");
			for(int i = 0;i < page_tot;++i)
			{
				//親の子オブジェクトとしてプレハブからページを作る
				GameObject		page= Instantiate(GI_IntroBlockPrefab);
				page.transform.SetParent(GI_TutorTop.transform,false);
				//X=1200に置くと右のパネルが並ぶ（初期化では見えないようにそう置く）
				page.transform.localPosition	= new Vector3(DEF_PAGE_SCROLL_WIDTH,0.0f,0.0f);

				//ページのコンポーネント
				IntroBlockController	ibc	= page.GetComponent<IntroBlockController>();

				//最終ページなら閉じるボタンに
				if(i + 1 == page_tot)
				{
					// Only the final page gets TapCloseButton. Every earlier page advances with
					// TapNextButton.
					ibc.InitPage(i,PV_TutorID,TapCloseButton);
				}
				else
				{
					ibc.InitPage(i,PV_TutorID,TapNextButton);
				}
				//ページ格納配列
				RectTransform		rect = page.GetComponent<RectTransform>();
				// The list index matches the page index i. PV_Page relies on this when it indexes
				// pages.
				PV_ArrPage.Add(rect);

				//右端に繰り越す予定のページは非アクティブでいい
				if(i > 0)
					PV_ArrPage[i].gameObject.SetActive(false);
			}
		}
		else
		{
			//初期化
			for(int i = 0;i < PV_ArrPage.Count;++i)
			{
				//X=1200に置くと右のパネルが並ぶ（初期化では見えないようにそう置く）
				PV_ArrPage[i].localPosition		= new Vector3(DEF_PAGE_SCROLL_WIDTH,0.0f,0.0f);
			}
		}

		//全画面タップ禁止を有効化
		GI_BackTapDisabler.gameObject.SetActive(true);
		// Both blockers go on for the opening animation. Later steps switch only the fore blocker
		// off again.
		GI_ForeTapDisabler.gameObject.SetActive(true);

		//自身有効化
		gameObject.SetActive(true);

		//透明化
		PV_CanvasGroup.alpha			= 0;
		// SpriteRenderer.color returns a Color struct by value. The copy is changed and then
		// assigned back, because setting .a on the property directly would not compile.
		Color	rbc = PV_RoboRender.color;
		rbc.a						= 0.0f;
		PV_RoboRender.color			= rbc;

		// The coroutine runs over the following frames, so this method returns before the panel is
		// visible.
		StartCoroutine(OpenCanvas());

	}

	//============================================================
	//Canvasを開く演出
	//============================================================
	IEnumerator OpenCanvas()
	{
		//説明用の音楽を再生
		GL_MusicMan.PlayMusic(MUSIC_TYPE.INTRO);

		//OverRayを解除する
		PV_OverRayGroup.DOFade(0.0f,DEF_FADE_DURATION);

		//ビットロボ出現
		PV_RoboRender.DOFade(1.0f,DEF_FADE_DURATION);

		//全体CanvasGroup出現
		PV_CanvasGroup.DOFade(1.0f,DEF_FADE_DURATION);

		//出終わってから次に行く
		yield return new WaitForSeconds(DEF_SCROLL_DURATION);

		//ページ初期化
		PV_Page							= 0;
		// The wait above lasts 0.2 s while the fades last 0.3 s, so this slide from x = 1200 to 0
		// starts before the fades end.
		PV_ArrPage[PV_Page].DOLocalMoveX(0.0f,DEF_SCROLL_DURATION).SetEase(Ease.OutQuad);

		//ページ移動演出終了まで待つ
		yield return new WaitForSeconds(DEF_SCROLL_DURATION);

		// The robot gets its first random action once page 0 has settled. The overlay is then
		// switched off and taps are allowed again.
		SetBitroboTrigger();

		//オーバーレイは無効化
		GL_OverRay.gameObject.SetActive(false);

		//演出中画面タップ禁止無効化
		GI_ForeTapDisabler.gameObject.SetActive(false);
	}

	//============================================================
	//次へボタンを押した後
	//============================================================
	public void TapNextButton()
	{
		//演出中画面タップ禁止有効化
		GI_ForeTapDisabler.gameObject.SetActive(true);

		// When leaving page index 1, any StarController under this object is found and its star
		// destroyed. The result is kept in GL_StarController.
		if(PV_Page == 1)
		{
			//ページ内のスターを削除
			GL_StarController		= GetComponentInChildren<StarController>();
			if(GL_StarController != null)
			{
				GL_StarController.DestroyStar();
			}
		}

		//左に消えるページをスライドアウトさせる
		PV_ArrPage[PV_Page].DOLocalMoveX(-1.0f * DEF_PAGE_SCROLL_WIDTH,DEF_SCROLL_DURATION).SetEase(Ease.OutQuad);

		//次ページに移項
		PV_Page							+= 1;
		// Pages after the first were left inactive when they were built, so this page must be
		// activated before it can slide in from x = 1200.
		PV_ArrPage[PV_Page].gameObject.SetActive(true);
		PV_ArrPage[PV_Page].DOLocalMoveX(0.0f,DEF_SCROLL_DURATION).SetEase(Ease.OutQuad).OnComplete(()=>
		{
			// When the slide ends, taps are allowed again and the page that just left is hidden.
			// PV_Page - 1 is read when the callback runs. The fore blocker stops any further tap
			// until then, so PV_Page has not changed in the meantime.
			GI_ForeTapDisabler.gameObject.SetActive(false);
			PV_ArrPage[PV_Page-1].gameObject.SetActive(false);
		});

		//ビットロボのアクション変更
		SetBitroboTrigger();
	}

	//============================================================
	//閉じるボタンを押した後
	//============================================================
	public void TapCloseButton()
	{
		//タイトル表示演出実行
		GL_GameMan.InitAndAppearTitle(false);

		//音楽停止と演出中画面タップ禁止有効化
		GL_MusicMan.StopMusic(true,DEF_FADE_DURATION);
		// The title appears and the music fades first. The blocker then stops further taps during
		// the 0.3 s close.
		GI_ForeTapDisabler.gameObject.SetActive(true);

		//OverRay制御
		GL_OverRay.gameObject.SetActive(true);
		// The overlay object is turned back on before it fades to opaque, because OpenCanvas
		// switched it off.
		PV_OverRayGroup.DOFade(1.0f,DEF_FADE_DURATION);
		PV_RoboRender.DOFade(0.0f,DEF_FADE_DURATION);

		//全体をフェードアウト
		PV_CanvasGroup.DOFade(0.0f,DEF_FADE_DURATION).OnComplete(()=>
		{
			//終了時にページ初期化
			for(int i = 0; i < PV_ArrPage.Count; ++i)
			{
				// Every page is destroyed and the list is set to null. The next StartIntroTutorial
				// therefore builds fresh pages whatever the type.
				Destroy(PV_ArrPage[i].gameObject);
			}
			PV_ArrPage.Clear();
			PV_ArrPage		= null;

			//自身を非表示
			gameObject.SetActive(false);
		});

		//初回ブートフラグを保存
		GI_PlayerPrefsManager.SetPrefsFirstLogin();
	}

	//============================================================
	//ビットロボのアクションをその時々で変更
	//============================================================
	void SetBitroboTrigger()
	{
		//アクションをランダムに選ぶ
		switch( UnityEngine.Random.Range(0,5))
		{
		// The integer form of Random.Range excludes its upper bound, so this draws 0 to 4. Case 4
		// and default share the last action.
		case 0:
			PV_RoboCon.SetTrigger(BitRoboAnimTrigger.ArmShakeHigh);
			break;
		case 1:
			PV_RoboCon.SetTrigger(BitRoboAnimTrigger.ArmShakeLow);
			break;
		case 2:
			PV_RoboCon.SetTrigger(BitRoboAnimTrigger.Blink);
			break;
		case 3:
			PV_RoboCon.SetTrigger(BitRoboAnimTrigger.RightArmShake);
			break;
		case 4:
		default:
			PV_RoboCon.SetTrigger(BitRoboAnimTrigger.RightArmUp);
			break;
		}
	}
}
