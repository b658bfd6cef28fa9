/// <summary> ステージ13〜22で使う共通の短文台詞の番号 </summary>
public enum Stage_13_22_Common
{
	箱の錠前開いた = 18,
	箱の錠前出現 = 22,
}

/// <summary> ステージ15で使う共通の短文台詞の番号 </summary>
public enum Stage_15_Common
{
	宝箱が空いたー = 20,
	箱の錠前出現 = 22,
}
