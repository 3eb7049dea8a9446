using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Localized texts from Resources/Localize.txt: one row per text with its id, category, optional
/// figure macro and a column per language (0 Japanese, 1 English, 2 Traditional Chinese,
/// 3 Simplified Chinese). Rows sharing an id and category are its pages, in file order.
/// </summary>
public static class CommonLocalizer
{
	//================================================
	//定数宣言部
	//================================================
	private const string	DEF_TABLE_NAME		= "Localize";	// Resources/Localize.txt
	private const int		DEF_COL_MACRO		= 2;			// 列: ID, CATEGORY, MACRO, 各言語
	private const int		DEF_COL_TEXT		= 3;

	//================================================
	//静的変数宣言部
	//================================================
	private static Dictionary<string, List<string[]>>	PV_Table;						// ID+CATEGORY毎の行
	private static List<TextLocalizer>					PV_Localizers = new List<TextLocalizer>();	// 言語切替で更新するテキスト
	private static int									PV_Index;						// 言語インデックス

	//============================================================
	//初期化: reads the table (again after a scene rebuild)
	//============================================================
	public static void Init()
	{
		PV_Table = new Dictionary<string, List<string[]>>();
		string[] lines = Resources.Load<TextAsset>(DEF_TABLE_NAME).text.Split('\n');
		for (int i = 0; i < lines.Length; ++i)
		{
			string line = lines[i].TrimEnd('\r');
			if (line.Length == 0 || line[0] == '#')
				continue;
			string[] cols = line.Replace("\\n", "\n").Split('\t');
			string key = cols[0] + "\t" + cols[1];
			if (PV_Table.ContainsKey(key) == false)
				PV_Table.Add(key, new List<string[]>());
			PV_Table[key].Add(cols);
		}
	}

	//============================================================
	//端末言語から言語を選ぶ (first start)
	//============================================================
	public static void ChoiceLocalize()
	{
		switch (Application.systemLanguage)
		{
		case SystemLanguage.Japanese:
			PV_Index = 0;
			break;
		case SystemLanguage.ChineseTraditional:
			PV_Index = 2;
			break;
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
			PV_Index = 3;
			break;
		default:
			PV_Index = 1;
			break;
		}
	}

	public static int GetLocalizeIndex()
	{
		return PV_Index;
	}

	//言語切替: every live TextLocalizer re-reads its text
	public static void SetLocalizeIndex(int index)
	{
		PV_Index = index;
		PV_Localizers.RemoveAll(loc => loc == null);
		for (int i = 0; i < PV_Localizers.Count; ++i)
		{
			PV_Localizers[i].SetLocalizeText();
		}
	}

	//TextLocalizerの登録
	public static void EntryLocalizer(TextLocalizer localizer)
	{
		PV_Localizers.Add(localizer);
	}

	//============================================================
	//テキスト取得: page index of id/category; macro gets the figure name (or empty)
	//============================================================
	public static string GetText(string id, string category, int index, ref string macro)
	{
		List<string[]> rows;
		if (PV_Table == null || PV_Table.TryGetValue(id + "\t" + category, out rows) == false || index >= rows.Count)
			return string.Empty;
		macro = rows[index][DEF_COL_MACRO];
		return rows[index][DEF_COL_TEXT + PV_Index];
	}

	//ページ数
	public static int GetCategoryItemCount(string id, string category)
	{
		List<string[]> rows;
		if (PV_Table == null || PV_Table.TryGetValue(id + "\t" + category, out rows) == false)
			return 0;
		return rows.Count;
	}
}
