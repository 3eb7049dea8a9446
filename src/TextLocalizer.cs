using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the localized item GI_Item (category "ITEM" of Localize.txt) on the Text of this object
/// and follows language changes.
/// </summary>
public class TextLocalizer : MonoBehaviour
{
	public string	GI_Item;				// 表示する項目ID
	public bool		GI_FileByPlatform;		// TRUEならプラットフォーム別の項目 (ID_ANDROID / ID_IOS)

	void Awake()
	{
		CommonLocalizer.EntryLocalizer(this);
		SetLocalizeText();
	}

	//テキストを読み直す
	public void SetLocalizeText()
	{
		string item = GI_Item;
		if (GI_FileByPlatform)
		{
#if UNITY_IOS
			item += "_IOS";
#else
			item += "_ANDROID";
#endif
		}
		string macro = string.Empty;
		GetComponent<Text>().text = CommonLocalizer.GetText(item, "ITEM", 0, ref macro);
	}
}
