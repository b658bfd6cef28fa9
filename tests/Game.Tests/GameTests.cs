using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EscapeGameTests
{
    [Fact]
    public void CharacterNumberFollowsTheDialogueList()
    {
        Assert.Equal(2, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.魔法使い));
        Assert.Equal(5, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.町娘のエリーナst8));
    }
}
