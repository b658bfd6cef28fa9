// The engine's part: the blocks of stages 6–10, the objects, fields and start state each stage's code reads.
using System.Linq;
using EscapeGameData;
using UnityEngine;
using static Scene;

public static partial class StageBlocks
{
    /// <summary>Stage6: Robin the warrior has a cold at the bar; the wizard lights the master's pot for hot milk, then
    /// the drug store's drawer opens to four colour buttons and gives the medicine book.
    /// Picked here: the start room is the back street (0, the default); the colour answer is red, green, navy,
    /// yellow (4, 1, 5, 3 taps).</summary>
    public static void St6(StageScene s)
    {
        // Room indexes used below: 0 back street, 2 hero's room, 3 bar, 4 tool shop, 5 drug store,
        // 6 castle.
        Doors(s, "ToolShop", "Bar", "DragStore", "HeroRoom");
        Transform bar = s.Rooms[3], store = s.Rooms[5];
        var warrior = Thing<SpriteRenderer>("Character_Warrior", bar);
        Set(s.Stage, "bgWarrior", warrior);
        Thing<SpriteRenderer>("Character_Master", bar);
        Thing<SpriteRenderer>("st6Pot", bar);
        var fire = Thing<SpriteRenderer>("PotFire", bar, false);
        fire.InVisible();
        Set(s.Stage, "potFire", fire);
        Thing<SpriteRenderer>("Character_Elieza", store);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", bar), Mark("EventMark1", bar, false), Mark("EventMark2", store, false) });
        // The number given to Zoom becomes the sprite name "Item" + number, which
        // ItemManager.ItemGet finds with GameObject.Find. Two live sprites with the same number in
        // one scene would leave it to pick either one.
        s.Zoom(0, "st6itemCup");
        Thing<SpriteRenderer>("Gimmic_UpDragBarrel", store);
        s.UpView("UpDragBarrel");
        Thing<SpriteRenderer>("Gimmic_UpDragDrawerst6", store);
        var drawer = s.UpView("UpDragDrawerst6");
        // Four buttons, ColorBtn0…3, children of the drawer's up-view; the stage code reads them
        // as colorBtn.
        Set(s.Stage, "colorBtn", Enumerable.Range(0, 4).Select(i => Thing<SpriteRenderer>("ColorBtn" + i, drawer)).ToArray());
        // One tap count per colour, in the order the summary gives.
        Set(s.Stage, "answer", new[] { 4, 1, 5, 3 });
        var book = Shut<SpriteRenderer>("itemBookssitem", drawer);
        // Starts hidden; the stage code reaches it through magicBook.
        book.InVisible();
        Set(s.Stage, "magicBook", book);
        Thing<SpriteRenderer>("ItemBook", s.ItemUp("st6itemBook"));
    }

    /// <summary>Stage7: the tool shop's box opens to a six-press pattern; its cloth goes to the bar's master, who gives the leaf.
    /// Picked here: the start room is the back street (0, the default); four pattern buttons, the answer 2, 0, 3, 1, 1, 2.</summary>
    public static void St7(StageScene s)
    {
        Doors(s, "ToolShop", "Bar");
        Thing<SpriteRenderer>("Character_Master", s.Rooms[3]);
        var view = s.UpView("UpToolBox");
        // The room's gimmick first, then the up-view's sprite; the stage code reads this array by
        // position.
        Set(s.Stage, "toolBox", new[] { Thing<tk2dSprite>("Gimmic_UpToolBox", s.Rooms[4]), Thing<tk2dSprite>("ToolBoxUp", view, false) });
        Set(s.Stage, "patternBtn", Enumerable.Range(0, 4).Select(i => Thing<SpriteRenderer>("PatternBtn" + i, view)).ToArray());
        // Six presses, each an index into the four PatternBtn entries (0…3).
        Set(s.Stage, "answer", new[] { 2, 0, 3, 1, 1, 2 });
        Set(s.Stage, "hintArrow", new[] { Thing<SpriteRenderer>("HintArrow", view, false) });
        Set(s.Stage, "bgCloth", Thing<SpriteRenderer>("st4item_Clothssitem", view, true, false));
        // The item name comes from the sprite, so this cloth enters the item box as
        // "st4item_Cloth", the stage 4 name.
        s.Zoom(0, "st4item_Cloth", "ItemCloth");
        s.Zoom(1, "st7itemLeaf");
    }

    /// <summary>Stage8: the hero's clock hides the leaf. The key on the bar's notice board opens the hero's drawer with a
    /// cloth; the hand lens shows the clock drawn on it.
    /// Picked here: the start room is the hero's room (2), which holds the lens; the clock answer is 3, 6, 9 taps (the
    /// three hands at 3, 6 and 9 o'clock).</summary>
    public static void St8(StageScene s)
    {
        // Overrides the back-street default that Shared sets; Build runs Shared before the stage
        // block, so this value is the one that stays.
        Set(s.Stage, "startRoomName", RoomName.自分の部屋);
        Doors(s, "Bar", "HeroRoom");
        Thing<SpriteRenderer>("Gimmic_UpNoticeBoard", s.Rooms[3]);
        var board = s.UpView("UpNoticeBoard");
        Thing<SpriteRenderer>("st8itemKeyssitem", board);
        Set(s.Stage, "shine", new[] { Thing<tk2dSprite>("Shine0", board, false) });
        var room = s.Rooms[2];
        Thing<SpriteRenderer>("KeyHole", room);
        var close = Shut<SpriteRenderer>("CloseHeroDrawer0", room);
        var open = Thing<SpriteRenderer>("OpenHeroDrawer0", room, true, false);
        Set(s.Stage, "closeHeroDrawer", new[] { close });
        Set(s.Stage, "openHeroDrawer", new[] { open });
        var bgCloth = Thing<SpriteRenderer>("st8itemClothssitem", room);
        // The cloth moves under the open drawer, so it is inactive whenever that drawer is; in
        // Unity a child is never active under an inactive parent.
        bgCloth.transform.parent = open.transform;
        Set(s.Stage, "bgCloth", bgCloth);
        Thing<SpriteRenderer>("HandLensssitem", room);
        Thing<SpriteRenderer>("Gimmic_UpHeroClock", room);
        var clock = s.UpView("UpHeroClock");
        Set(s.Stage, "clockPin", Enumerable.Range(0, 3).Select(i => Thing<SpriteRenderer>("ClockPin" + i, clock, false)).ToArray());
        Set(s.Stage, "clockPinBtn", Enumerable.Range(0, 3).Select(i => Thing<SpriteRenderer>("ClockPinBtn" + i, clock)).ToArray());
        // One value per ClockPinBtn, in index order.
        Set(s.Stage, "answer", new[] { 3, 6, 9 });
        // Numbers 0…3 give the sprites Item0…Item3. The leaf has no thing in its view. The sprite
        // names are copied into ItemName as written, so any comparison against them must use the
        // same spelling.
        foreach (var (no, spriteName, item) in new[] { (0, "st8itemHnadLens", "ItemHandLens"), (1, "st8itemCloth", "ItemCloth"), (2, "st8itemKey", "ItemKey"), (3, "st8itemLeaf", null) })
        {
            var view = s.ItemUp(spriteName);
            s.ItemSprite(no, spriteName, view);
            if (item != null) Thing<SpriteRenderer>(item, view);
        }
        // A view with no Item sprite, so ItemGet has nothing to take from it.
        s.ItemUp("st8clothClock");
    }

    /// <summary>Stage9: villager B sends the hero to Eliena at the bar, who gives up her seat for a strong wine; the box
    /// there opens to four gauges and holds the leaf.
    /// Picked here: the start room is the back street (0, the default), where villager B stands; the gauge answer is
    /// 2, 4, 1, 3 marks lit.</summary>
    public static void St9(StageScene s)
    {
        Doors(s, "Bar");
        Transform street = s.Rooms[0], bar = s.Rooms[3];
        Thing<SpriteRenderer>("Character_VillagerB", street);
        Set(s.Stage, "bgEliena", Thing<SpriteRenderer>("Character_Eliena", bar));
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", street), Mark("EventMark1", bar, false) });
        Set(s.Stage, "bgRedWind", Thing<SpriteRenderer>("st9itemWinessitem", bar));
        var view = s.UpView("Upst9BarBox");
        var box = Shut<tk2dSprite>("BarBox", view);
        // The bar's gimmick first, then the box in the up-view, in the order the stage code reads.
        Set(s.Stage, "barBox", new[] { Thing<tk2dSprite>("Gimmic_Upst9BarBox", bar, true, false), box });
        var gauge = Obj("OnBoxGauge", view);
        Set(s.Stage, "onBoxGauge", gauge);
        // Each gauge part is made in the view, then moved under OnBoxGauge. SetParent keeps world
        // position by default, so parts stay where they were placed, and showing or hiding the
        // gauge object carries them all.
        SpriteRenderer OnGauge(string name, bool collider)
        {
            var made = Thing<SpriteRenderer>(name, view, collider);
            made.transform.SetParent(gauge.transform);
            return made;
        }
        Set(s.Stage, "gaugeBtns", Enumerable.Range(0, 4).Select(i => OnGauge("GaugeBase" + i, true)).ToArray());
        // Four gauges of four marks, Gauge0_0…Gauge3_3, all hidden at the start. Each answer value
        // below is a count of lit marks, so it must lie between 0 and 4.
        for (int i = 0; i < 4; i++)
        {
            var marks = Enumerable.Range(0, 4).Select(j => OnGauge("Gauge" + i + "_" + j, false)).ToArray();
            foreach (var mark in marks) mark.Hide();
            Set(s.Stage, "gauge" + i, marks);
        }
        Set(s.Stage, "answer", new[] { 2, 4, 1, 3 });
        Set(s.Stage, "itemLeaf", Thing<SpriteRenderer>("st9itemLeafssitem", view, true, false));
        s.Zoom(0, "st9itemWine", "ItemWine");
        s.Zoom(1, "st9itemLeaf", "ItemLeaf");
    }

    /// <summary>Stage10: the king gives an invisible box; after the castle's magic book the wizard shows it, and the 4×4
    /// lights-out inside (all 16 lit, the answer the code holds) gives the leaf and frees the warrior.
    /// Picked here: the start room, the castle (6) where the king has called the hero, its door in the back street (0).</summary>
    public static void St10(StageScene s)
    {
        Set(s.Stage, "startRoomName", RoomName.城);
        Doors(s, "Castle");
        var castle = s.Rooms[6];
        Thing<SpriteRenderer>("Character_King", castle);
        Set(s.Stage, "eventMarkPar", new[] { Mark("EventMark0", castle) });
        Set(s.Stage, "bgMagicBook", Thing<SpriteRenderer>("BgMagicBook", castle));
        Set(s.Stage, "shin", new[] { Thing<tk2dSprite>("Shin0", castle, false) });
        s.UpView("UpMagicBook");
        s.Zoom(0, "st10itemInvisiblebox0", "ItemInVisibleBox");
        var grid = s.ItemUp("st10itemInvisiblebox1");
        // Sixteen cells, LightGrid0…15, for the 4×4 grid.
        Set(s.Stage, "grid", Enumerable.Range(0, 16).Select(i => Thing<SpriteRenderer>("LightGrid" + i, grid)).ToArray());
        // Item numbers need not run in sequence. ItemGet finds a sprite by its name, and number 1
        // is never made in this stage.
        s.Zoom(2, "st10itemLeaf", "ItemLeaf");
    }
}
