using Xunit;

public class OwnCodeTests
{
    [Fact]
    public void CharacterNumbersIndexTheDialogueList()
    {
        Assert.Equal(4, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.村人B));
        Assert.Equal(5, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.町娘のエリーナst8));
        Assert.Equal(7, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.道具屋_病気));
        Assert.Equal(13, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.石の人));
    }
}
