/*
 * Checks two lookups of the game. GetCharacterNo gives a character's index in the dialogue list,
 * with 町娘のエリーナst8 and 道具屋_病気 mapped to 5 and 7. AnswerChecker passes on {3, "key"} against 3 and
 * "key", and fails when the number is 4.
 */
using Xunit;

public class EscapeGameTests
{
    [Fact]
    public void CharacterNumbersIndexTheDialogueList()
    {
        Assert.Equal(4, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.村人B));
        Assert.Equal(5, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.町娘のエリーナst8));
        Assert.Equal(7, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.道具屋_病気));
        Assert.Equal(13, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.石の人));
    }

    [Fact]
    public void EscapeGameMethod_AnswerCheckerComparesWithTheAnswerItIsGiven()
    {
        Assert.True(EscapeGameMethod.AnswerChecker(new object[] { 3, "key" }, 3, "key"));
        Assert.False(EscapeGameMethod.AnswerChecker(new object[] { 3, "key" }, 4, "key"));
    }
}
