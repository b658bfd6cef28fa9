/*
 * Enumerations for the game's text data: who speaks, with which face, whether a sound plays, how a
 * line is shown, and where 村人A is.
 */
namespace GameTextData
{
    /// <summary> 登場キャラクター（値がキャラクター別台詞の番号。町娘のエリーナst8・道具屋_病気は元のキャラの番号を使う） </summary>
    public enum CharaName
    {
        勇者,
        戦士,
        魔法使い,
        村人A,
        村人B,
        町娘のエリーナ,
        酒場のマスター,
        道具屋,
        薬屋,
        神父,
        王家の騎士,
        王様,
        謎の男,
        石の人,
        /// <summary>
        /// Implicit value 14, yet the tests expect its dialogue number to be 5, that of 町娘のエリーナ;
        /// likewise 道具屋_病気 (15) gives 7.
        /// </summary>
        町娘のエリーナst8,
        道具屋_病気,
        none,
    }

    /// <summary> キャラクターの表情 </summary>
    public enum CharaFaceType
    {
        通常,
        困り,
        none,
    }

    /// <summary> 効果音を鳴らすか </summary>
    public enum SoundSwitch
    {
        ON,
        OFF,
    }

    /// <summary> 台詞の表示方法 </summary>
    public enum TextDispMode
    {
        文字送り表示,
        一括表示,
    }

    /// <summary> 村人Aの居場所 </summary>
    public enum PlaceVillagerA
    {
        自宅,
        酒場,
        教会,
    }
}
