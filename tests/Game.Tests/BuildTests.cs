using UnityEngine;
using Xunit;

public class OwnCodeTests
{
    [Fact]
    public void CharacterNumbersIndexTheDialogueList()
    {
        Assert.Equal(2, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.魔法使い));
        Assert.Equal(4, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.村人B));
        Assert.Equal(5, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.町娘のエリーナst8));
        Assert.Equal(7, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.道具屋_病気));
        Assert.Equal(13, EscapeGameData.EscapeGame.GetCharacterNo(GameTextData.CharaName.石の人));
    }

    [Fact]
    public void ExtentionsSwitchCollidersAndDrawing()
    {
        var button = new GameObject("button");
        var sprite = button.AddComponent<SpriteRenderer>();
        var collider = button.AddComponent<BoxCollider>();
        var collider2D = button.AddComponent<BoxCollider2D>();
        sprite.Invaild();
        Assert.False(collider.enabled || collider2D.enabled);
        Assert.Equal(0.5f, sprite.color.r, 2);
        sprite.Vaild();
        Assert.True(collider.enabled && collider2D.enabled);
        Assert.Equal(1f, sprite.color.r);
        sprite.Hide();
        Assert.False(sprite.isRenderer());
        var widget = new GameObject("widget").AddComponent<UISprite>();
        widget.Hide();
        Assert.False(widget.enabled);
        widget.SetColor(255, 0, 0);
        widget.InVisible();
        Assert.Equal(new Color(1, 0, 0, 0), widget.color);
        Object.Destroy(button);
        Object.Destroy(widget.gameObject);
    }

    [Fact]
    public void StringsAreJoinedAndEscaped()
    {
        Assert.Equal("ClearStage12", PublicMethod.StringBuild("ClearStage", 12));
        Assert.Equal("%E8%84%B1%E5%87%BA%20RPGver", PublicMethod.StringBuild(PublicMethod.MyEscapeURL("脱出 RPG"), "ver"));
    }
}
