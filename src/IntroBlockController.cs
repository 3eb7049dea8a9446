/*
 * Builds one page of a paged tutorial panel. InitPage asks CommonLocalizer for the page's text in
 * the tutor id's TEXT category, and it may also get a macro name back through a ref parameter. A
 * known macro name clones the matching figure prefab into the figure area. On the last page the
 * button shows the close sprite instead. The button is wired to TapNextButton, which forwards the
 * tap to whatever delegate the owner passed in, so InitPage must run before the button can be
 * used.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroBlockController : MonoBehaviour
{
	//============================================================
	//定数宣言部
	//============================================================
	private	const string	DEF_MACRO_BITBALL		= "BITBALL";
	private	const string	DEF_MACRO_BITROBO		= "BITROBO";
	private	const string	DEF_MACRO_LOCKON		= "LOCKON";
	private	const string	DEF_MACRO_BINARY		= "BINARY";
	private	const string	DEF_MACRO_HEXA			= "HEXA";

	//============================================================
	//変数宣言部
	//============================================================

	public Text				GI_TutorText;							// 本文キャプションテキスト.Public.InspectorよりAssign
	public RectTransform	GI_FigureArea;							// 図解キャプションパネル.Public.InspectorよりAssign
	public Button			GI_NextButton;							// 次へボタン.Public.InspectorよりAssign
	public Sprite			GI_NextSprite;							// ページが続く場合の画像.Public.InspectorよりAssign
	public Sprite			GI_CloseSprite;							// ページが最後の場合の画像.Public.InspectorよりAssign

	/// <summary>
	/// These five fields are templates that are cloned, never shown directly. InitPage activates
	/// each clone itself, so a template can stay inactive in the scene.
	/// </summary>
	public GameObject		GI_MacroBitBall;						// 図解でビットボールのマクロプレハブを埋め込んで使う場合用
	public GameObject		GI_MacroBitRobo;						// 図解でビットロボのマクロプレハブを埋め込んで使う場合用
	public GameObject		GI_MacroLockon;							// 図解でロックオンのマクロプレハブを埋め込んで使う場合用
	public GameObject		GI_MacroBinary;							// 図解でバイナリーのマクロプレハブを埋め込んで使う場合用
	public GameObject		GI_MacroHexa;							// 図解でヘキサダッシュのマクロプレハブを埋め込んで使う場合用

	[HideInInspector]
	public int				GL_Page;								// ページ番号
	[HideInInspector]
	public Delegater		GL_Delegate;							// 次へ閉じるボタン押下時の処理


	//============================================================
    //共通初期化
    //============================================================
    void Start ()
	{

	}
	//============================================================
	//ページ初期化
	//============================================================
	public void InitPage(int page,string tutor_id,Delegater func)
	{
		//delegate初期化
		GL_Page					= page;
		// The delegate is stored so that TapNextButton can call it later. The owner decides
		// whether a tap moves to the next page or closes the panel.
		GL_Delegate				= func;

		GameObject	figure		= null;

		//キャプションテキスト初期化
		string	macro			=string.Empty;
		// macro starts out empty and GetText may write a name into it through ref. If it stays
		// empty or holds a name not listed above, the switch takes the default branch and no
		// figure is added.
		string text				= CommonLocalizer.GetText(tutor_id, "TEXT", page, ref macro);
		GI_TutorText.text		= text;


		//マクロ名が明記してあったら、その名前に合致する図解プレハブを設置
		switch(macro)
		{
		case DEF_MACRO_BITBALL:
			figure				= GI_MacroBitBall;
			break;
		case DEF_MACRO_BITROBO:
			figure				= GI_MacroBitRobo;
			break;
		case DEF_MACRO_LOCKON:
			figure				= GI_MacroLockon;
			break;
		case DEF_MACRO_BINARY:
			figure				= GI_MacroBinary;
			break;
		case DEF_MACRO_HEXA:
			figure				= GI_MacroHexa;
			break;
		default:
			{
				break;
			}
		}

		if(figure != null)
		{
			GameObject				mac	= Instantiate(figure);
			mac.SetActive(true);
			// Passing false to SetParent keeps the clone's prefab-local position and scale
			// relative to GI_FigureArea, instead of keeping its world pose.
			mac.transform.SetParent(GI_FigureArea,false);
		}

		int				page_tot	= CommonLocalizer.GetCategoryItemCount(tutor_id,"TEXT");
		// page is zero-based. With 3 pages, page 2 gives 2 + 1 >= 3, so it gets the close sprite.
		// The other pages keep whatever sprite the prefab's Image already has.
		if(page + 1 >= page_tot)
		{
			//最終ページの場合は次へではなく閉じるボタンに変更
			Image			icon	= GI_NextButton.GetComponent<Image>();
			icon.sprite				= GI_CloseSprite;
		}

		//次へ閉じるボタンを登録
		GI_NextButton.onClick.AddListener(TapNextButton);
	}
	private void TapNextButton()
	{
		// This calls the delegate stored by InitPage with no null check, so a tap before InitPage
		// has run would fail.
		GL_Delegate();
	}
}
