namespace EscapeGameData
{
    /// <summary> 部屋（BG0〜BG7の番号） </summary>
    public enum RoomName
    {
        路地裏,
        大通り,
        自分の部屋,
        酒場,
        道具屋,
        薬屋,
        城,
        教会,
    }

    /// <summary> クリア演出の種類 </summary>
    public enum ClearPhaseType
    {
        popUp,
        fade,
    }
}
