// The engine's part: the blocks of stages 1–5, the objects, fields and start state each stage's code reads.
using System.Linq;
using EscapeGameData;
using UnityEngine;
using static Scene;

public static partial class StageBlocks
{
    /// <summary>Stage1: the ivy over the drug store's door on the main street.
    /// The start room is picked here: the hero's room (2), which the code's arrow hint points out of.</summary>
    public static void St1(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.自分の部屋);
        var street = s.Rooms[1];
        Thing<SpriteRenderer>("DrugStoreDoor", street);
        foreach (var name in new[] { "GoToBar", "GoToToolShop", "GoToChurch", "GoToCastle", "GoToHeroRoom" }) Thing<SpriteRenderer>(name, street);
        Set(s.Stage, "announsArrow", Thing<SpriteRenderer>("AnnounsArrow", street, false));
        var view = s.UpView("UpDrugStoreDoor");
        Set(s.Stage, "ivy", new[] { Thing<SpriteRenderer>("ivy0", view), Thing<SpriteRenderer>("ivy1", view, false) });
        Set(s.Stage, "door", Shut<SpriteRenderer>("GoToDragStore", view).gameObject);
    }

    /// <summary>The street doors "GoTo" + name (with no names, all six): the bar's, tool shop's and castle's off the back
    /// street (0), where the return button leads back from them; the others off the main street (1).</summary>
    static void Doors(StageScene s, params string[] names)
    {
        if (names.Length == 0) names = new[] { "Bar", "ToolShop", "Castle", "HeroRoom", "DragStore", "Church" };
        foreach (var name in names) Thing<SpriteRenderer>("GoTo" + name, s.Rooms[name == "ToolShop" || name == "Bar" || name == "Castle" ? 0 : 1]);
    }

    /// <summary>A sprite with no collider (an event mark, a hint, a gauge), shown or hidden at the start.</summary>
    static SpriteRenderer Mark(string name, Transform room, bool shown = true)
    {
        var mark = Thing<SpriteRenderer>(name, room, false);
        mark.enabled = shown;
        return mark;
    }

    /// <summary>A lid, a box or a door whose collider the code turns on later.</summary>
    static T Shut<T>(string name, Transform view) where T : Component
    {
        var lid = Thing<T>(name, view);
        lid.collider.enabled = false;
        return lid;
    }

    /// <summary>Stage2: the wizard and Elieza at the drug store; the branch under the cloth in its drawer.
    /// Picked here: the start room, the main street (1); the drawer as the up-view UpDragDrawer, the cloth lying over the branch.</summary>
    public static void St2(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.大通り);
        Doors(s);
        var shop = s.Rooms[5];
        Thing<SpriteRenderer>("Character_Wizard", shop);
        Thing<SpriteRenderer>("Character_Elieza", shop);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", shop, true), Mark("EventMark1", shop, false) });
        Thing<SpriteRenderer>("Gimmic_UpDragDrawer", shop);
        var drawer = s.UpView("UpDragDrawer");
        var branch = Thing<SpriteRenderer>("ItemBranch", drawer);
        Thing<SpriteRenderer>("InDrawerCloth", drawer).transform.localPosition = branch.transform.localPosition + new Vector3(0, 0, -0.1f);
    }

    /// <summary>Stage3: the box in the hero's room, opened by its tenkey, holds the red material; the rosary and the old letter lie in the room.
    /// Picked here: the start room, the hero's room (2); three digits, answer 3-1-5.</summary>
    public static void St3(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.自分の部屋);
        Doors(s);
        var room = s.Rooms[2];
        Set(s.Stage, "bgItembox", new[] { Thing<tk2dSprite>("Gimmic_UpItemBox", room) });
        var box = s.UpView("UpItemBox");
        Set(s.Stage, "itemBox", Thing<tk2dSprite>("ItemBox", box));
        Set(s.Stage, "rosaryMarkOnBox", Thing<SpriteRenderer>("RosaryMarkOnBox", box, false));
        Set(s.Stage, "getMaterial", Thing<SpriteRenderer>("GetMaterial", box, true, false));
        Set(s.Stage, "tenkeyUpBtn", Enumerable.Range(0, 3).Select(i => Thing<SpriteRenderer>("TenkeyBtnUp" + i, box)).ToArray());
        Set(s.Stage, "tenkeyDownBtn", Enumerable.Range(0, 3).Select(i => Thing<tk2dSprite>("TenkeyBtnDown" + i, box)).ToArray());
        Set(s.Stage, "tenkeyNumber", Enumerable.Range(0, 3).Select(i => Thing<tk2dSprite>("Joint＿0", box, false)).ToArray());
        Set(s.Stage, "tnkeyOkBtn", Thing<SpriteRenderer>("TenkeyOkBtn", box));
        Set(s.Stage, "tapTenkeyCount", new int[3]);
        Set(s.Stage, "tenkeyAnswer", new[] { 3, 1, 5 });
        Set(s.Stage, "shine", Thing<SpriteRenderer>("Shine", room, false).gameObject);
        Thing<SpriteRenderer>("ZoomRosaryssitem", room);
        s.Zoom(0, "st3item_rosary", "ItemRosary");
        Thing<SpriteRenderer>("st3itemLeterssitem", room);
        s.Zoom(1, "st3itemLeter", "ItemLeter");
    }

    /// <summary>Stage4: villager B's cloth cleans the hero's desk; the pattern on the drawer opens it to the pegasus feather.
    /// Picked here: the start room, the hero's room (2); villager B on the main street; four buttons, answer 0-2-1-3-2.</summary>
    public static void St4(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.自分の部屋);
        Doors(s);
        Thing<SpriteRenderer>("Character_VillagerB", s.Rooms[1]);
        Thing<SpriteRenderer>("Character_Father", s.Rooms[7]);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", s.Rooms[1], true), Mark("EventMark1", s.Rooms[7], true) });
        s.Zoom(0, "st4item_Cloth");
        var room = s.Rooms[2];
        Thing<SpriteRenderer>("Gimmic_UpHeroDesk", room);
        Thing<SpriteRenderer>("Gimmic_UpHeroDrawer", room);
        Set(s.Stage, "darty", new[] { Thing<SpriteRenderer>("Darty", s.UpView("UpHeroDesk")) });
        var drawer = s.UpView("UpHeroDrawer");
        Set(s.Stage, "patternBtn", Enumerable.Range(0, 4).Select(i => Thing<SpriteRenderer>("PatternBtn" + i, drawer)).ToArray());
        Set(s.Stage, "answerPattern", new[] { 0, 2, 1, 3, 2 });
        var closed = Shut<SpriteRenderer>("CloseHeroDrawer0", drawer);
        var open = Thing<SpriteRenderer>("OpenHeroDrawer0", drawer, true, false);
        Thing<SpriteRenderer>("ZoomPegasusssitem", drawer).transform.parent = open.transform;
        Set(s.Stage, "closeHeroDrawer", new[] { closed });
        Set(s.Stage, "openHeroDrawer", new[] { open });
        s.Zoom(1, "st4itemPegasus", "ItemPegasus");
    }

    /// <summary>Stage5: villager A, the father and villager B lead to the father's word tenkey; the word gives the jewel and frees the wizard.
    /// Picked here: the start room, the main street (1) with both villagers; three word buttons, answer ユ-ウ-キ.</summary>
    public static void St5(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.大通り);
        Doors(s);
        var street = s.Rooms[1];
        var church = s.Rooms[7];
        Thing<SpriteRenderer>("Character_VillagerA", street);
        Thing<SpriteRenderer>("Character_VillagerB", street);
        Thing<SpriteRenderer>("Character_Father", church);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", street, true), Mark("EventMark1", church, false), Mark("EventMark2", street, false) });
        var tenkey = s.UpView("UpWordTenkey");
        Set(s.Stage, "tenkeyUpBtn", Enumerable.Range(0, 3).Select(i => Thing<SpriteRenderer>("WordBtn" + i, tenkey)).ToArray());
        Set(s.Stage, "tenkeyNumber", Enumerable.Range(0, 3).Select(i => Thing<tk2dSprite>("入力カタカナのト", tenkey, false)).ToArray());
        Set(s.Stage, "tenkeyDownBtn", new tk2dSprite[3]);
        Set(s.Stage, "tapTenkeyCount", new int[3]);
        Set(s.Stage, "answer", new[] { 8, 1, 2 });
        s.Zoom(0, "st5itemjewel", "ItemJewel");
    }
}
