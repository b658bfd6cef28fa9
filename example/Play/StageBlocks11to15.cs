// The engine's part: the blocks of stages 11–15, the objects, fields and start state each stage's code reads.
using System.Linq;
using EscapeGameData;
using UnityEngine;
using static Scene;

public static partial class StageBlocks
{
    /// <summary>Stage11: the town's treasure box on the main street, shut by a three-letter lock; the father's talk
    /// and the castle curtain hint at it. Picked here: the start room, the main street (1); the answer B-O-X (1, 5, 8 taps).</summary>
    public static void St11(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.大通り);
        Doors(s);
        Thing<SpriteRenderer>("Character_Father", s.Rooms[7]);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", s.Rooms[7]) });
        Thing<SpriteRenderer>("Gimmic_UpCastleCurtain", s.Rooms[6]);
        var curtain = s.UpView("UpCastleCurtain");
        Set(s.Stage, "curtain", Thing<tk2dSprite>("CastleCurtain", curtain));
        Set(s.Stage, "hitMarks", new[] { Thing<SpriteRenderer>("HitMark0", curtain, false).gameObject, Thing<SpriteRenderer>("HitMark1", curtain, false, false).gameObject });
        var bg = Thing<tk2dSprite>("Gimmic_UpSt11TownBox", s.Rooms[1]);
        var box = s.UpView("UpSt11TownBox");
        Set(s.Stage, "townBox", new[] { bg, Shut<tk2dSprite>("TownBox", box) });
        Set(s.Stage, "wordBtns", Enumerable.Range(0, 3).Select(i => Thing<SpriteRenderer>("WordBtn" + i, box)).ToArray());
        Set(s.Stage, "wordPlate", Enumerable.Range(0, 3).Select(i => Thing<tk2dSprite>("WordPlate" + i, box, false)).ToArray());
        Set(s.Stage, "answer", new[] { 1, 5, 8 });
        Set(s.Stage, "questItem", Thing<SpriteRenderer>("st11questitemssitem", box, true, false));
        s.Zoom(0, "st11questitem", "ItemQuestItem");
    }

    /// <summary>Stage12: the tool shop's box, shut by a four-colour lock; the drug store's bottle, filled at its barrel,
    /// brings back the colours of the account book's ink. Picked here: the start room, the tool shop (4);
    /// the answer the ink shows, colours 6-4-6-1.</summary>
    public static void St12(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.道具屋);
        Doors(s);
        var shop = s.Rooms[4];
        var bg = Thing<tk2dSprite>("Gimmic_UpToolBox", shop);
        Thing<SpriteRenderer>("Gimmic_UpAccountBook", shop);
        var box = s.UpView("UpToolBox");
        Set(s.Stage, "toolbox", new[] { bg, Shut<tk2dSprite>("ToolBox", box) });
        Set(s.Stage, "colorBtn", Enumerable.Range(0, 4).Select(i => Thing<SpriteRenderer>("ColorBtn" + i, box)).ToArray());
        Set(s.Stage, "answer", new[] { 6, 4, 6, 1 });
        Set(s.Stage, "questItem", Thing<SpriteRenderer>("st12questitemssitem", box, true, false));
        var book = s.UpView("UpAccountBook");
        Set(s.Stage, "hintInks", Enumerable.Range(0, 4).Select(i => Thing<SpriteRenderer>("HintInk" + i, book)).ToArray());
        var drugStore = s.Rooms[5];
        Thing<SpriteRenderer>("st12bottle0ssitem", drugStore);
        Thing<SpriteRenderer>("Gimmic_UpDragBarrel", drugStore);
        var barrel = s.UpView("UpDragBarrel");
        Thing<SpriteRenderer>("BarrelLiquid", barrel);
        Set(s.Stage, "shin", new[] { Thing<tk2dSprite>("Shin0", drugStore, false), Thing<tk2dSprite>("Shin1", barrel, false) });
        s.Zoom(0, "st12bottle0", "ItemBottle0");
        s.ItemUp("st12bottle1");
        s.Zoom(2, "st12questitem", "ItemQuestItem");
    }

    /// <summary>Stage13: the hero's clock, whose three hands open it; the king sends to the master, whose cocktail glass
    /// shows the time; the quest item comes to the box and closing its zoom clears. Picked here: the start room, the hero's
    /// room (2); the answer 3, 10, 6 taps (hands at 3, 10 and 6); no ItemQuestItem in the zoom, where its tap would clear twice.</summary>
    public static void St13(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.自分の部屋);
        Doors(s);
        Thing<SpriteRenderer>("Character_King", s.Rooms[6]);
        Thing<SpriteRenderer>("Character_Master", s.Rooms[3]);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", s.Rooms[6]), Mark("EventMark1", s.Rooms[3], false) });
        Thing<SpriteRenderer>("Gimmic_UpHeroClock", s.Rooms[2]);
        var clock = s.UpView("UpHeroClock");
        Set(s.Stage, "clockPin", Enumerable.Range(0, 3).Select(i => Thing<SpriteRenderer>("ClockPin" + i, clock, false)).ToArray());
        Set(s.Stage, "clockPinBtn", Enumerable.Range(0, 3).Select(i => Thing<SpriteRenderer>("ClockPinBtn" + i, clock)).ToArray());
        Set(s.Stage, "answer", new[] { 3, 10, 6 });
        var glass = s.ItemUp("st13itemGlass");
        Thing<SpriteRenderer>("GloassTopUp", glass);
        Thing<SpriteRenderer>("GlassBottomUp", glass);
        s.ItemSprite(0, "st13itemGlass", glass);
        Thing<SpriteRenderer>("ItemGlassTop", s.ItemUp("st13itemGlassTop"));
        Thing<SpriteRenderer>("ItemGlassBottom", s.ItemUp("st13itemGlassBottom"));
        s.Zoom(1, "st13questitem");
    }

    /// <summary>Stage14: the bar's wood box, shut by a four-letter lock; the king's cheese, cut loose by the hero,
    /// shows the letters on its sides. Picked here: the start room, the bar (3); the answer C-I-A-O (2, 4, 0, 5 taps).</summary>
    public static void St14(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.酒場);
        Doors(s);
        Thing<SpriteRenderer>("Character_King", s.Rooms[6]);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", s.Rooms[6]) });
        var bar = s.Rooms[3];
        Thing<SpriteRenderer>("Gimmic_UpWoodBox", bar);
        Thing<SpriteRenderer>("Gimmic_UpNoticeBoard", bar);
        s.UpView("UpNoticeBoard");
        var box = s.UpView("UpWoodBox");
        Set(s.Stage, "woodBox", new[] { Shut<tk2dSprite>("WoodBox", box) });
        Set(s.Stage, "wordBtns", Enumerable.Range(0, 4).Select(i => Thing<SpriteRenderer>("WordBtn" + i, box)).ToArray());
        Set(s.Stage, "wordPlate", Enumerable.Range(0, 4).Select(i => Thing<tk2dSprite>("WordPlate" + i, box, false)).ToArray());
        Set(s.Stage, "answer", new[] { 2, 4, 0, 5 });
        Set(s.Stage, "questItem", Thing<SpriteRenderer>("st14questitemssitem", box, true, false));
        s.Zoom(0, "st14itemprotectcheese", "ItemProtectCheese");
        var back = s.ItemUp("st14itemcheese_B");
        Thing<SpriteRenderer>("ShowLeft", back);
        Thing<SpriteRenderer>("ShowRight", back);
        Thing<SpriteRenderer>("ShowBackFromLeft", s.ItemUp("st14itemcheese_L"));
        Thing<SpriteRenderer>("ShowBackFromRight", s.ItemUp("st14itemcheese_R"));
        s.Zoom(1, "st14questitem", "ItemQuestItem");
    }

    /// <summary>Stage15: the hero's box, shut by a lock of nine phone buttons pressed three times; the unknown man's phone,
    /// its keys in another order, is the hint. Picked here: the start room, the hero's room (2); the unknown man on the
    /// back street; the answer buttons 2, 7, 4 (indices 1, 6, 3).</summary>
    public static void St15(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.自分の部屋);
        Doors(s);
        Thing<SpriteRenderer>("Character_Unknown", s.Rooms[0]);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", s.Rooms[0]) });
        var bg = Thing<tk2dSprite>("Gimmic_UpSt15HeroRoomBox", s.Rooms[2]);
        var box = s.UpView("UpSt15HeroRoomBox");
        Set(s.Stage, "heroRoomBox", new[] { bg, Shut<tk2dSprite>("HeroRoomBox", box) });
        Set(s.Stage, "onBoxTenkey", Thing<SpriteRenderer>("OnBoxTenkey", box).gameObject);
        Set(s.Stage, "onBoxHint", Thing<SpriteRenderer>("OnBoxHint", box, false));
        Set(s.Stage, "phoneTypeBtn", Enumerable.Range(1, 9).Select(i => Thing<tk2dSprite>("PhoneTypeBtn" + i, box)).ToArray());
        Set(s.Stage, "answer", new[] { 1, 6, 3 });
        Set(s.Stage, "questItem", Thing<SpriteRenderer>("st15questitemssitem", box, true, false));
        var phone = s.ItemUp("st15itemPhone");
        Set(s.Stage, "phoneKey", Enumerable.Range(1, 9).Select(n => Thing<tk2dSprite>("PhoneKey" + n, phone)).ToArray());
        s.ItemSprite(0, "st15itemPhone", phone);
        s.Zoom(1, "st15questitem", "ItemQuestItem");
    }
}
