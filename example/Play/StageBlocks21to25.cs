// The engine's part: the blocks of stages 21–25, the objects, fields and start state each stage's code reads.
using System.Linq;
using EscapeGameData;
using UnityEngine;
using static Scene;

public static partial class StageBlocks
{
    /// <summary>Stage21: the cursed box on the tool shop's shelf, its red and blue gauges, the magic key and the protected box.
    /// Picked here: the start room, the tool shop (4) whose owner the opening sends the hero to, its door in the back street (0);
    /// a gauge lights every second tap of its button (showGaugeCount 1); each colour drains a step every 5 seconds (disableTime).</summary>
    public static void St21(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.道具屋);
        Doors(s, "ToolShop");
        var shop = s.Rooms[4];
        Thing<SpriteRenderer>("Character_Alon", shop);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", shop) });
        Set(s.Stage, "onShelfBox", new[] { Thing<SpriteRenderer>("CurseBox", shop), Thing<SpriteRenderer>("GaugeBox", shop, active: false) });
        Set(s.Stage, "shin", new[] { Thing<tk2dSprite>("Shin0", shop, false) });
        var curse = s.UpView("UpCurseBox");
        Set(s.Stage, "curseBox", new[] { Thing<SpriteRenderer>("CurseBox0", curse), Thing<SpriteRenderer>("CurseBox1", curse, false, false) });
        Set(s.Stage, "beetBtn", new[] { Thing<SpriteRenderer>("BeetBtn0", curse), Thing<SpriteRenderer>("BeetBtn1", curse) });
        foreach (var colour in new[] { "red", "blue" })
            Set(s.Stage, colour + "Gauge", Enumerable.Range(0, 7).Select(i => Mark(colour + "Gauge" + i, curse, false)).ToArray());
        Set(s.Stage, "showGaugeCount", 1);
        Set(s.Stage, "disableTime", 5f);
        var box = s.UpView("UpSt21ProtectedBox");
        Thing<SpriteRenderer>("KeyHole", box);
        Set(s.Stage, "protectedBox", Shut<tk2dSprite>("St21ProtectedBox", box));
        Set(s.Stage, "InToBoxItem", Thing<SpriteRenderer>("st21questitemssitem", box, active: false));
        s.Zoom(0, "st21itemKey");
        Thing<SpriteRenderer>("ItemQuestItem", s.ItemUp("st21questitem"));
    }

    /// <summary>Stage22: the king's four-digit riddle in the castle, the star key, 村人B's box with the bone, the torn carpet.
    /// Picked here: the start room, the castle (6) where the king calls the hero; 村人B and the castle's door are in the back street (0);
    /// the answer 2015 (tenkeyAnswer).</summary>
    public static void St22(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.城);
        var castle = s.Rooms[6];
        Thing<SpriteRenderer>("Character_King", castle);
        Thing<SpriteRenderer>("Gimmic_UpCastleCarpet", castle);
        Thing<SpriteRenderer>("Character_VillagerB", s.Rooms[0]);
        Doors(s, "Castle");
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", castle), Mark("EventMark1", castle, false) });
        var carpet = s.UpView("UpCastleCarpet");
        Thing<SpriteRenderer>("SetKey", carpet);
        Thing<SpriteRenderer>("SetBone", carpet);
        Set(s.Stage, "onFloorItem", new[] { Mark("OnFloorBone", carpet, false), Mark("OnFloorKey", carpet, false) });
        var tenkey = s.UpView("UpWordTenkey");
        Set(s.Stage, "tenkeyUpBtn", Enumerable.Range(0, 4).Select(i => Thing<SpriteRenderer>("TenkeyBtnUp" + i, tenkey)).ToArray());
        Set(s.Stage, "tenkeyNumber", Enumerable.Range(0, 4).Select(i => Thing<tk2dSprite>("TenkeyNumber" + i, tenkey, false)).ToArray());
        Set(s.Stage, "tenkeyDownBtn", Enumerable.Range(0, 4).Select(i => Thing<tk2dSprite>("TenkeyBtnDown" + i, tenkey)).ToArray());
        Set(s.Stage, "tnkeyOkBtn", Thing<SpriteRenderer>("TenkeyOkBtn", tenkey));
        Set(s.Stage, "tapTenkeyCount", new int[4]);
        Set(s.Stage, "tenkeyAnswer", new[] { 2, 0, 1, 5 });
        s.Zoom(0, "st22itemKey");
        var box = s.Zoom(3, "st22itemBox", "KeyHole");
        Set(s.Stage, "protectedBox", Shut<tk2dSprite>("st22itemBox", box));
        Set(s.Stage, "InToBoxItem", Thing<SpriteRenderer>("st22Bonessitem", box, active: false));
        s.Zoom(1, "st22itemBone", "ItemBone");
        s.Zoom(2, "st22questitem");
    }

    /// <summary>Stage23: the holy water on the tool shop's account book, the word lock of the tool box, the accessory for エリーナ.
    /// Picked here: the start room, the back street (0), with doors to the tool shop and to the bar where エリーナ is;
    /// the holy water stands in the tool shop; the word ホウキ (tenkeyAnswer 1, 3, 4).</summary>
    public static void St23(StageScene s)
    {
        Doors(s, "ToolShop", "Bar");
        Thing<SpriteRenderer>("Character_Eliena", s.Rooms[3]);
        var shop = s.Rooms[4];
        Thing<SpriteRenderer>("holybottlessitem", shop);
        Thing<SpriteRenderer>("Gimmic_UpAccountBook", shop);
        var book = s.UpView("UpAccountBook");
        Thing<SpriteRenderer>("st23HintWaterMark", book);
        var hint = new[] { Thing<SpriteRenderer>("HintOnBook0", book, false), Thing<SpriteRenderer>("HintOnBook1", book, false) };
        hint[1].color = new Color(1, 1, 1, 0);
        Set(s.Stage, "hitnOnBook", hint);
        var toolBox = ToolBoxLock(s, shop, "st23accessoryssitem", 1, 3, 4);
        Set(s.Stage, "shin", new[] { Thing<tk2dSprite>("Shin0", shop, false), Thing<tk2dSprite>("Shin1", book, false), Thing<tk2dSprite>("Shin2", toolBox, false) });
        s.Zoom(0, "st12bottle1", "ItemHolyWather");
        s.Zoom(1, "st23itemAccessory", "ItemAccessory");
        s.Zoom(2, "st23questitem");
    }

    /// <summary>Stage24: the arrow in the back street, the word lock of the tool box with the bow inside, the bow and arrow for 村人A.
    /// Picked here: the start room, the back street (0), where 村人A and the arrow are, with a door to the tool shop;
    /// the word ハクシ (tenkeyAnswer 5, 1, 8).</summary>
    public static void St24(StageScene s)
    {
        var street = s.Rooms[0];
        Thing<SpriteRenderer>("Character_VillagerA", street);
        Doors(s, "ToolShop");
        Set(s.Stage, "bgItemArrow", Thing<SpriteRenderer>("st24itemArrowssitem", street));
        var shop = s.Rooms[4];
        Thing<SpriteRenderer>("Gimmic_UpAccountBook", shop);
        s.UpView("UpAccountBook");
        ToolBoxLock(s, shop, "st24itemBowssitem", 5, 1, 8);
        s.Zoom(0, "st24itemArrow", "ItemArrow");
        s.Zoom(1, "st24itemBow", "ItemBow");
        s.Zoom(2, "st24itemBowAndArrow");
        s.Zoom(3, "st24questitem");
    }

    /// <summary>Stage25: the king's frozen box, opened by the wizard, the warrior and the hero in turn, and the five-letter word lock.
    /// Picked here: the start room, the castle (6) where the king waits, its door in the back street (0);
    /// the word ケンバン (tenkeyAnswer 2, 7, 5, 6, 7).</summary>
    public static void St25(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.城);
        var castle = s.Rooms[6];
        Thing<SpriteRenderer>("Character_King", castle);
        Doors(s, "Castle");
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", castle) });
        Thing<SpriteRenderer>("Gimmic_UpGame", castle);
        WordLock(s, s.UpView("UpGame"), null, 2, 7, 5, 6, 7);
        var names = new[] { "ProtectIce", "ProtectBox", "ProtectMemo" };
        for (int i = 0; i < 3; i++)
        {
            var up = s.ItemUp("st25item" + names[i]);
            s.ItemSprite(i, "st25item" + names[i], up);
            Thing<SpriteRenderer>("Item" + names[i], up);
        }
        s.Zoom(3, "st25itemmemo");
    }

    /// <summary>The tool shop's box (Gimmic_UpToolBox, toolBox[0]) and its up-view: the box that opens once the word is right,
    /// the hint on it, the thing inside, and the word lock.</summary>
    static Transform ToolBoxLock(StageScene s, Transform shop, string inBox, params int[] answer)
    {
        var view = s.UpView("UpToolBox");
        Set(s.Stage, "toolBox", new[] { Thing<tk2dSprite>("Gimmic_UpToolBox", shop), Shut<tk2dSprite>("ToolBox", view) });
        Set(s.Stage, "hintOnBox", Thing<SpriteRenderer>("HintOnBox", view, false));
        Set(s.Stage, "InToBoxItem", Thing<SpriteRenderer>(inBox, view, active: false));
        WordLock(s, view, "WordBtn", answer);
        return view;
    }

    /// <summary>A word lock: its buttons (none where the panels take the taps), its panels and the answer, one letter a panel.</summary>
    static void WordLock(StageScene s, Transform view, string button, params int[] answer)
    {
        if (button != null) Set(s.Stage, "wordBtn", answer.Select((_, i) => Thing<SpriteRenderer>(button + i, view)).ToArray());
        Set(s.Stage, "wordPanel", answer.Select((_, i) => Thing<tk2dSprite>("WordPanel" + i, view, button == null)).ToArray());
        Set(s.Stage, "tenkeyAnswer", answer);
    }
}
