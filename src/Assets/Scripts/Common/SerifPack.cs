/// <summary> 共通の短文台詞の番号 </summary>
public static class CommonCharaSerifPack {
	/// <summary>
	/// Index numbers into the loaded short-line data. They must match that data's order.
	/// </summary>
	public const int GoTo_NoBusiness = 17;
	public const int Tenkey_Match = 18;
	public const int Stage20_Match = 20;
	public const int ToolStore_TapBox = 21;
}

/// <summary> ステージ別の短文台詞の番号 </summary>
public static class StageCharaSerifPack {
	public const int BarBook = 2;
	public const int ToolStoreBook = 3;
}

/// <summary> 王家の騎士の短文台詞の番号 </summary>
public static class KightCharaSerifPack {
	public const int Stage19_Hint = 3;
}

/// <summary> 村人Aの短文台詞の番号 </summary>
public static class VillagerACharaSerifPack {
	public const int Stage20_Armor = 9;
}
