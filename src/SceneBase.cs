/*
 * Shared base for scene controllers. InitSceneCommon applies app-wide frame rate, orientation and
 * touch settings. The virtual methods are empty hooks that do nothing unless a scene subclass
 * overrides them, so callers can invoke them on any scene through a SceneBase reference.
 */
using UnityEngine;

/// <summary>
/// The hooks cover title panels, chapter flow, purchase completion, ads, ranking and audio
/// settings; a scene must override a hook for it to have any effect there.
/// </summary>
public class SceneBase : MonoBehaviour {

   /// <summary>
   /// The constructor is empty because Unity creates MonoBehaviour instances itself, so setup
   /// belongs in InitSceneCommon or the lifecycle methods.
   /// </summary>
   public SceneBase()
   {
   }
   /// <summary>
   /// Start does nothing and does not call InitSceneCommon, so each scene must call that method
   /// itself.
   /// </summary>
   void Start () {
	   
	}
	
	/// <summary>
	/// These are global settings, so they stay in effect across scene loads until something changes
	/// them again.
	/// </summary>
	public void InitSceneCommon()
	{
	   // フレームレート固定
	   Application.targetFrameRate = 60;
	   // 画面回転の設定（縦のみ）
	   Screen.autorotateToPortrait = true;
	   // Upside-down portrait stays enabled, so the screen can flip by 180 degrees while staying
	   // vertical.
	   Screen.autorotateToPortraitUpsideDown = true;
	   // Both landscape directions are turned off, so the screen never auto-rotates sideways.
	   Screen.autorotateToLandscapeLeft = false;
	   Screen.autorotateToLandscapeRight = false;
	   // マルチタッチ
	   Input.multiTouchEnabled = true;
	}
   //-----------------------------
   // 右パネルのルート用タイトル表示用（継承して使う）
   //-----------------------------
   public virtual void InitAndAppearTitle( bool anime )
   {
   }

   //-----------------------------
   // ゲーム中：ビット管理用リスト入替（継承して使う）
   //-----------------------------
   public virtual void ChangeBitPanel()
   {
   }

   //-----------------------------
   // ビットロックオン
   //-----------------------------
   public virtual void CheckAutoLockOn( BitBallController target )
   {
   }


   //-----------------------------
   // タイトル画面：操作説明パネルを開く
   //-----------------------------
   public virtual void OpenInfoPanel()
   {
   }
   //-----------------------------
   // タイトル画面：操作説明パネルを閉じる
   //-----------------------------
   public virtual void CloseInfoPanel()
   {
   }
   //-----------------------------
   // タイトル画面：設定パネルを開く
   //-----------------------------
   public virtual void OpenConfigPanel()
   {
   }
   //-----------------------------
   // タイトル画面：広告削除完了
   //-----------------------------
   public virtual void RemoveAdsComplete()
   {
   }
   //-----------------------------
   // タイトル画面：レベル最強化完了
   //-----------------------------
   public virtual void PurchaseMaximumComplete()
   {
   }
   //-----------------------------
   // タイトル画面：広告削除パネルを閉じる
   //-----------------------------
   public virtual void CloseRemoveAdsPanel()
   {
   }
   //-----------------------------
   // タイトル画面：チャプターセレクトをひらく
   //-----------------------------
   public virtual void OpenChapterSelectPanel()
   {
   }
   //-----------------------------
   // タイトル画面：チャプタースタート
   //-----------------------------
   public virtual void StartChapter()
   {
   }
   //-----------------------------
   // タイトル画面：導入DEMO再生
   //-----------------------------
   public virtual void ReplayIntroduction()
   {
   }
   //-----------------------------
   // タイトル画面：EasyTutor最終再生
   //-----------------------------
   public virtual void ReplayTutorFinish()
   {
   }
   //-----------------------------
   // タイトル画面：チャプターセレクトをとじる
   //-----------------------------
   public virtual void CloseChapterSelectPanel()
   {
   }
   //-----------------------------
   // タイトル画面：ゲームオーバーをとじる
   //-----------------------------
   public virtual void CloseGameOverPanel( bool is_continue, bool is_viewads )
   {
   }
   //-----------------------------
   // タイトル画面：Admob広告のRectを表示or非表示
   //-----------------------------
   public virtual void CloseAdmobRectPanel( bool is_view )
   {
   }
   //-----------------------------
   // タイトル画面：遊びかたの説明をとじる
   //-----------------------------
   public virtual void CloseHowToPanel()
   {
   }
   //-----------------------------
   // タイトル画面：チュートリアルゲーム開始
   //-----------------------------
   public virtual void StartTutorialGame()
   {
   }
   //-----------------------------
   // タイトル画面：移動説明の説明をとじる
   //-----------------------------
   public virtual void CloseEasyTutorPanel()
   {
   }
   //-----------------------------
   // タイトル画面：チャプタークリア終了
   //-----------------------------
   public virtual void CloseClearPanel()
   {
   }
   //-----------------------------
   // タイトル画面：次のチャプターへ
   //-----------------------------
   public virtual void GotoNextChapter()
   {
   }
   //-----------------------------
   // スコア登録
   //-----------------------------
   public virtual void  SaveChapter()
   {
   }
   //-----------------------------
   // スコアボード表示
   //-----------------------------
   public virtual void  ShowRanking()
   {
   }
   //-----------------------------
   // アプリケーション終了：デバッグ
   //-----------------------------
   public virtual void ExitApplication()
   {
   }
   //-----------------------------
   // 設定：ＢＧＭ
   //-----------------------------
   public virtual void SetMusicVolume()
   {
   }
   //-----------------------------
   // 設定：ＳＥ
   //-----------------------------
   public virtual void SetSoundVolume()
   {
   }
}
