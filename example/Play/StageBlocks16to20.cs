// The engine's part: the blocks of stages 16–20, the objects, fields and start state each stage's code reads.
// The leftover Stage16 copies of stages 17–20 (st16questitemssitem, ItemQuestItem, HeroRoomBox) are left out:
// nothing in their code leads there, and they would clear the stage at once.
using System.Linq;
using UnityEngine;
using static Scene;

public static partial class StageBlocks
{
    /// <summary>Stage16: the drug store's barrel (UpDragBarrel), split by the warrior; the box inside it
    /// (UpSt16IntoBarrelBox) answers five tilts, then its chest opens on the quest item. PlayerAction reads the
    /// accelerometer (swipe off). Picked here: the answer right, left, left, right, left (1 0 0 1 0), the order
    /// the hint memo's picture would show (its text holds none); the start room stays the back street.</summary>
    public static void St16(StageScene s)
    {
        Set(s.Player, "スワイプを使うか", PlayerAction.isUseSwipe.使用しない);
        Doors(s, "DragStore");
        var store = s.Rooms[5];
        Thing<SpriteRenderer>("Character_Elieza", store);
        Thing<SpriteRenderer>("Gimmic_UpDragBarrel", store);
        Thing<SpriteRenderer>("st16hitmemossitem", store);
        Set(s.Stage, "shin", new[] { Thing<tk2dSprite>("HintMemoMark", store, false) });
        s.Zoom(0, "st16ItemHintMemo", "ItemHintMemo");
        var barrel = s.UpView("UpDragBarrel");
        Thing<SpriteRenderer>("DragBarrel", barrel);
        Set(s.Stage, "splitBarrel", Thing<SpriteRenderer>("IntoBarrelBox", barrel, active: false));
        var box = s.UpView("UpSt16IntoBarrelBox");
        var seeSaw = Thing<SpriteRenderer>("SeeSawBar", box, false);
        Animated(seeSaw.gameObject, "st16LeftLeanSeeSaw", 0.3f);
        Animated(seeSaw.gameObject, "st16RightLeanSeeSaw", 0.3f);
        Set(s.Stage, "seeSawBar", seeSaw);
        Set(s.Stage, "heroRoomBox", new[] { Shut<tk2dSprite>("HeroRoomBox", box) });
        Set(s.Stage, "questItem", Thing<SpriteRenderer>("st16questitemssitem", box, active: false));
        Set(s.Stage, "answer", new[] { 1, 0, 0, 1, 0 });
        s.Zoom(1, "st16questitem", "ItemQuestItem");
    }

    /// <summary>Stage17: the stone man on the main street, then the druggist (drug store) and the priest
    /// (church), who gives the magic book; its 3-digit lock (hint behind the castle curtain) opens the cure
    /// the wizard casts on the stone man. Picked here: the answer 3 1 5; the start room stays the back street.</summary>
    public static void St17(StageScene s)
    {
        var street = s.Rooms[1];
        Doors(s, "DragStore", "Church", "Castle");
        var cured = Thing<SpriteRenderer>("CuredMan", street, false);
        cured.color = new Color(1, 1, 1, 0);
        Set(s.Stage, "bgCharacter", new[] { Thing<SpriteRenderer>("Character_RockMan", street), cured });
        Thing<SpriteRenderer>("Character_Elieza", s.Rooms[5]);
        Thing<SpriteRenderer>("Character_Father", s.Rooms[7]);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", street), Mark("EventMark1", s.Rooms[5], false), Mark("EventMark2", s.Rooms[7], false) });
        Set(s.Stage, "curtain", Thing<tk2dSprite>("CastleCurtain", s.Rooms[6]));
        Set(s.Stage, "wallHintMark", Mark("WallHintMark", s.Rooms[6], false));
        var book = s.ItemUp("st17itemBook");
        s.ItemSprite(0, "st17itemBook", book);
        Set(s.Stage, "magicBook", new[] { Thing<SpriteRenderer>("ItemMagicBook", book), Thing<SpriteRenderer>("MagicBookOpen", book, false, false) });
        var tenkey = Obj("BookTenkey", book, active: false);
        Set(s.Stage, "bookTenkey", tenkey);
        Set(s.Stage, "tenkeyNo", Enumerable.Range(0, 3).Select(i =>
        {
            var digit = Thing<tk2dSprite>("TenkeyNo" + i, book);
            digit.transform.SetParent(tenkey.transform);
            return digit;
        }).ToArray());
        Set(s.Stage, "answer", new[] { 3, 1, 5 });
        s.Zoom(1, "st17questitem");
    }

    /// <summary>Stage18: villager A gives the corded box; the hero cuts the cord; the box's three slide bars
    /// (DrugAction; PlayerAction's swipe, off at the start, is switched on by the stage) are set to the middle.
    /// Picked here: villager A in the bar; the bars start at local y 0.5, -0.4, 0.6 and count within 0.1 of 0;
    /// the start room stays the back street.</summary>
    public static void St18(StageScene s)
    {
        Set(s.Player, "スワイプを使うか", PlayerAction.isUseSwipe.使用しない);
        Doors(s, "Bar");
        Set(s.Stage, "placeVillagerA", GameTextData.PlaceVillagerA.酒場);
        Set(s.Stage, "bgVillageA", Thing<SpriteRenderer>("Character_VillagerA", s.Rooms[3]));
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", s.Rooms[3]) });
        s.Zoom(0, "st14itemprotectcheese", "ItemProtectBox");
        var box = s.ItemUp("st18ItemBox");
        Set(s.Stage, "slideBar", new[] { 0.5f, -0.4f, 0.6f }.Select((y, i) =>
        {
            var bar = Thing<SpriteRenderer>("SlideBar" + i, box);
            bar.transform.localPosition = new Vector3(i - 1, y, -0.1f);
            Add<DrugAction>(bar.gameObject);
            return bar;
        }).ToArray());
        Set(s.Stage, "誤差許容範囲", 0.1f);
        s.Zoom(1, "st18questitem");
    }

    /// <summary>Stage19: the knight (castle) wants the drug stone; the druggist (drug store) tells of the stone box
    /// there, which the warrior lifts; the bag under it has a 3-letter katakana lock (hint: the bar's notice board).
    /// Picked here: the word ホウキ (2 7 5 in the code's letters); the start room stays the back street.</summary>
    public static void St19(StageScene s)
    {
        Doors(s, "Castle", "Bar", "DragStore");
        var store = s.Rooms[5];
        Thing<SpriteRenderer>("Character_Kight", s.Rooms[6]);
        Thing<SpriteRenderer>("Character_Elieza", store);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", s.Rooms[6]), Mark("EventMark1", store, false) });
        Thing<SpriteRenderer>("BgUpStoneBox", store);
        var shine = Thing<tk2dSprite>("StoneBoxMark", store, false);
        shine.Hide();
        Set(s.Stage, "shin", new[] { null, shine });
        Thing<SpriteRenderer>("StoneBox", s.UpView("UpStoneBox"));
        Thing<SpriteRenderer>("ProtectedBag", s.UpView("UpProtectedBag"));
        var tenkey = s.UpView("UpBagTenkey");
        Set(s.Stage, "wordBtn", Enumerable.Range(0, 3).Select(i => Thing<SpriteRenderer>("WordBtn" + i, tenkey)).ToArray());
        Set(s.Stage, "wordPanel", Enumerable.Range(0, 3).Select(i => Thing<tk2dSprite>("WordPanel" + i, tenkey, false)).ToArray());
        Set(s.Stage, "answer", new[] { 2, 7, 5 });
        s.Zoom(0, "st19itemDragStone", "ItemDrag");
        s.Zoom(1, "st19questitem");
        Thing<SpriteRenderer>("Gimmic_UpNoticeBoard", s.Rooms[3]);
        s.UpView("UpNoticeBoard");
    }

    /// <summary>Stage20: villager A (back street) wants armour; the tool shop's chest (UpToolBox) has a 3-digit
    /// lock (hint: the account book, UpAccountBook); the armour inside goes to villager A. Picked here: the answer
    /// 7 2 4; villager A in the back street, the start room.</summary>
    public static void St20(StageScene s)
    {
        var street = s.Rooms[0];
        var shop = s.Rooms[4];
        Thing<SpriteRenderer>("Character_VillagerA", street);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", street) });
        Doors(s, "ToolShop");
        var bgChest = Thing<tk2dSprite>("Gimmic_UpToolBox", shop);
        Set(s.Stage, "shin", new[] { Thing<tk2dSprite>("ToolBoxMark", shop, false) });
        Thing<SpriteRenderer>("Gimmic_UpAccountBook", shop);
        s.UpView("UpAccountBook");
        var view = s.UpView("UpToolBox");
        Set(s.Stage, "toolBox", new[] { bgChest, Shut<tk2dSprite>("ToolBox", view) });
        Set(s.Stage, "hintWordOnBox", Thing<SpriteRenderer>("HintWordOnBox", view, false));
        Set(s.Stage, "InToBoxItem", Thing<SpriteRenderer>("st20armorssitem", view, active: false));
        Set(s.Stage, "wordBtn", Enumerable.Range(0, 3).Select(i => Thing<SpriteRenderer>("WordBtn" + i, view)).ToArray());
        Set(s.Stage, "wordPanel", Enumerable.Range(0, 3).Select(i => Thing<tk2dSprite>("WordPanel" + i, view, false)).ToArray());
        Set(s.Stage, "answer", new[] { 7, 2, 4 });
        s.Zoom(0, "st20itemarmor", "ItemArmor");
        s.Zoom(1, "st20questitem");
    }
}
