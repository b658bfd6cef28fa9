// The engine's part of a stage level (st1 … st25): what every stage scene holds — the managers, the
// rooms BG0…BG7, the up-view holders Gimmic and GimmicItem, the item boxes, the text window, the
// buttons wired to their methods, the menu, the clear ("joint") screen, the defence colliders and
// the dialogue table — then the stage's own block (StageBlocks.St<N>).
using System;
using System.Linq;
using System.Reflection;
using EscapeGameData;
using UnityEngine;
using static Scene;

/// <summary>
/// Builds one stage level. Build makes a StageScene, Shared adds the managers, the eight rooms, the
/// two up-view holders and the whole UI and wires them to one another, SeceneChangeParts.Stage runs
/// next, and last the StageBlocks method named "St" + number, found by reflection, gets the scene,
/// so a block can rely on Stage, Rooms, Gimmic and GimmicItem being filled and can overwrite what
/// Shared set. The GameManager component is the type named "Stage" + number that derives from
/// GameManager. UpView, ItemUp, Zoom and ItemSprite are the helpers blocks call, and the order of
/// those calls decides where each view is placed.
/// </summary>
public class StageScene
{
    public GameManager Stage;
    public BtnManager Btn;
    public UIManager UI;
    public Character Character;
    public PlayerAction Player;
    /// <summary>
    /// One room per BG number, indexed directly by the stage blocks (Rooms[6] is the castle their
    /// start room 城 points to, Rooms[0] the back street).
    /// </summary>
    public Transform[] Rooms = new Transform[8];
    /// <summary>
    /// Gimmic holds the up-views, GimmicItem the item up-views, and UIRoot is the parent of every
    /// UI object Shared builds.
    /// </summary>
    public Transform Gimmic, GimmicItem, UIRoot;

    public static void Build(int number)
    {
        var s = new StageScene();
        s.Shared(number);
        SeceneChangeParts.Stage(s, number);
        // Only a public static method named exactly "St" + number matches; when none does, the
        // stage keeps just the shared parts and no block runs.
        var block = typeof(StageBlocks).GetMethod("St" + number, BindingFlags.Static | BindingFlags.Public);
        // The block runs after Shared, so for St10 the startRoomName 城 replaces the 路地裏 default
        // set in Shared.
        if (block != null) block.Invoke(null, new object[] { s });
    }

    /// <summary>The dialogue table, the GameData asset, read from src/Resources/GameData.json.</summary>
    public static GameData LoadGameData()
    {
        var assembly = typeof(Character).Assembly;
        // Manifest names carry a prefix before the file name, hence EndsWith; First throws
        // InvalidOperationException when no resource matches.
        var resource = assembly.GetManifestResourceNames().First(n => n.EndsWith("GameData.json"));
        using (var reader = new System.IO.StreamReader(assembly.GetManifestResourceStream(resource)))
        {
            // The GameData instance starts empty and the JSON text overwrites its fields.
            var data = ScriptableObject.CreateInstance<GameData>();
            AssetReader.FromJsonOverwrite(reader.ReadToEnd(), data);
            return data;
        }
    }

    void Shared(int number)
    {
        Add<AdManager>(Obj("AdManager"));
        // Build(7) looks for a type named Stage7 that is a GameManager; First throws when there is
        // none.
        var stageType = typeof(GameManager).Assembly.GetTypes().First(t => t.Name == "Stage" + number && typeof(GameManager).IsAssignableFrom(t));
        Stage = (GameManager)Add(Obj("GameManager"), stageType);
        Btn = Add<BtnManager>(Obj("BtnManager"));
        Character = Add<Character>(Obj("Character"));
        Add<ItemManager>(Obj("ItemManager"));
        UI = Add<UIManager>(Obj("UIManager"));
        var stageManager = Add<StageManager>(Obj("StageManager"));
        Player = Add<PlayerAction>(Obj("PlayerAction"));
        var select = Add<ActionSelect>(Obj("ActionSelect"));
        var memory = Add<ItemMemoryManager>(Obj("ItemMemoryManager"));
        Add<Effect>(Obj("Effect"));

        // Room i sits at x = i × RoomGap, z 1, so BG3 is at 3 × RoomGap, while both view holders
        // lie at negative x.
        for (int i = 0; i < 8; i++) Rooms[i] = Obj("BG" + i, null, i * RoomGap, 0, 1).transform;
        // Each room's sprite is named from the room, so BG0 shows "bg_BG0".
        foreach (var room in Rooms) Add<SpriteRenderer>(room.gameObject).sprite = new Sprite("bg_" + room.name);
        Gimmic = Obj("Gimmic", null, -RoomGap, 0, -1).transform;
        GimmicItem = Obj("GimmicItem", null, -RoomGap, -RoomGap, -2).transform;

        var camera = GameObject.Find("Main Camera");
        // The player is wired to the managers made above, so this has to come after their Add
        // calls.
        Player.btnManager = Btn;
        Player.uiManager = UI;
        Player.gameManager = Stage;
        // Both camera fields get the same tk2dCamera component from "Main Camera".
        Set(Player, "tk2dCamera", camera.GetComponent<tk2dCamera>());
        Set(Player, "bgCamera", camera.GetComponent<tk2dCamera>());
        Set(Player, "uiCamera", GameObject.Find("UICamera").GetComponent<UICamera>());
        Set(Stage, "startRoomName", RoomName.路地裏);

        UIRoot = Obj("UI Root").transform;
        var ui = UIRoot;

        // the tool bar: item boxes, arrows, close and return buttons, the character choice
        var toolBar = Obj("ToolBar", ui);
        Set(UI, "bottomUi", Add<UIAnchor>(toolBar));
        // Four boxes at x = -0.4 + 1.2 × i, that is 0.8, 2.0, 3.2 and 4.4; each item sprite inside
        // starts disabled.
        for (int i = 1; i <= 4; i++)
        {
            var box = Widget<UISprite>("OwnItemBox" + i, toolBar.transform, -0.4f + 1.2f * i, 0.5f, -4, 0.6f, 0.6f);
            Widget<UISprite>("OwnItem" + i, box.transform, 0, 0, -0.1f).enabled = false;
        }
        // Index 0 is the left arrow, 1 the right arrow, 2 and 3 the two close widgets, which get
        // no method here, and 4 the return button.
        Btn.btn = new[]
        {
            Button("BtnLeft", toolBar.transform, 0.4f, 1.5f, -4, Btn, "OnPressLeftArrow"),
            Button("BtnRight", toolBar.transform, 6.0f, 1.5f, -4, Btn, "OnPressRightArrow"),
            Widget<UI2DSprite>("BtnClose", toolBar.transform, 4.4f, 1.5f, -4, 0.6f, 0.6f),
            Widget<UI2DSprite>("BtnClose2", toolBar.transform, 2.0f, 1.5f, -4, 0.6f, 0.6f),
            Button("BtnReturn", toolBar.transform, 3.2f, 1.5f, -4, Btn, "OnPressReturnBtn"),
        };
        Button("BtnActionSelect", toolBar.transform, 5.8f, 0.5f, -4, select, "OnOpenSelect");
        var window = Obj("ActionSelectWindow", ui, 0, 0, -6.5f);
        Set(select, "selectWindow", window);
        Set(select, "characterBtn", new[]
        {
            Button("BtnHero", window.transform, 1.0f, 2.6f, 0, select, "OnSelectHero"),
            Button("BtnWarrior", window.transform, 2.0f, 2.6f, 0, select, "OnSelectWarrior"),
            Button("BtnWizard", window.transform, 3.0f, 2.6f, 0, select, "OnSelectWizard"),
        });
        Button("BtnSelectOff", window.transform, 4.2f, 2.6f, 0, select, "OnSelectOff");
        Button("BtnSelectClose", window.transform, 5.6f, 2.6f, 0, select, "OnCloseSelect");

        // the text window
        var words = Obj("Words", ui, 0, 0, -4);
        Character.words = words;
        // Three portraits at x 0.6, 1.2 and 1.8, all inactive at start.
        Set(Character, "mainCharacter", new[] { "Hero", "Warrior", "Wizard" }.Select((n, i) => Widget<UI2DSprite>(n + "Image", words.transform, 0.6f + 0.6f * i, 3.4f, -0.1f, active: false)).ToArray());
        // Each face is named by replacing "Image" with "Face" in its image's name, so HeroImage
        // gets HeroFace, and sits at that image's origin; this comes after mainCharacter is set.
        Set(Character, "face", Character.CharaImage.Select(image => Widget<UISprite>(image.name.Replace("Image", "Face"), image.transform, 0, 0, -0.1f)).ToArray());
        Set(Character, "otherCharacter", Widget<UISprite>("OtherCharacter", words.transform, 2.4f, 3.4f, -0.1f, active: false));
        Set(Character, "namePlate", Widget<UISprite>("NamePlate", words.transform, 1.0f, 3.0f, -0.1f));
        Set(Character, "wordsText", Widget<UILabel>("WordsText", words.transform, 3.2f, 2.6f, -0.1f));
        Set(Character, "textDispMode", GameTextData.TextDispMode.文字送り表示);
        Set(Character, "intervalCharacterDisp", 0.015f);
        Set(Character, "gameData", LoadGameData());
        Btn.wordsAdbance = Widget<UI2DSprite>("WordsAdbance", ui, 3.2f, 2.6f, -4.2f, 6.4f, 1.2f);
        Btn.wordsClose = Button("WordsClose", ui, 6.0f, 2.9f, -4.5f, Btn, "OnPressWordsClose");
        // The blocker has the size and centre of WordsAdbance, sits behind it at z -3 and starts
        // disabled.
        var wordsCollider = Obj("WordsCollider", ui, 3.2f, 2.6f, -3);
        var blocker = Add<BoxCollider>(wordsCollider);
        blocker.size = new Vector3(6.4f, 1.2f, 1);
        blocker.enabled = false;

        // the menu and the hint
        var menuButton = Button("BtnMenu", ui, 6.0f, 9.2f, -4, Btn, "OnOpenMenu");
        Set(Btn, "btnMenu", menuButton);
        var menu = Obj("Menu", ui, 0, 0, -6);
        Button("BtnMenuClose", menu.transform, 5.6f, 8.0f, 0, Btn, "OnCloseMenu");
        Button("BtnHint", menu.transform, 1.6f, 6.8f, 0, UI, "ShowHint");
        Widget<UI2DSprite>("BtnHome", menu.transform, 3.2f, 6.8f, 0, 0.6f, 0.6f);
        Button("BtnMenuSelect", menu.transform, 4.8f, 6.8f, 0, UI, "GoToSelect");
        Button("BtnMenuRetry", menu.transform, 1.6f, 5.6f, 0, UI, "Retry_Secene");
        Set(UI, "menuBottomBtns", new[] { Button("BtnReport", menu.transform, 3.2f, 5.6f, 0, UI, "OnReport"), Button("BtnReview", menu.transform, 4.8f, 5.6f, 0, UI, "OnReview") });
        Set(UI, "menuStageNo", new[] { Widget<UISprite>("MenuStageNo0", menu.transform, 3.6f, 8.0f, 0), Widget<UISprite>("MenuStageNo1", menu.transform, 3.2f, 8.0f, 0) });
        // A full-screen 6.4 × 9.6 collider centred at (3.2, 4.8), one step behind the menu's z -6,
        // disabled at start.
        var menuCollider = Obj("MenuCollider", ui, 3.2f, 4.8f, -5);
        var menuBlocker = Add<BoxCollider>(menuCollider);
        menuBlocker.size = new Vector3(6.4f, 9.6f, 1);
        menuBlocker.enabled = false;
        var hint = Button("BtnHintClose", ui, 0.6f, 9.2f, -6.5f, UI, "HideHint");
        Set(UI, "hintObj", Add<AdWebViewMenu>(Obj("HintWebView", ui)));
        var location = Widget<UISprite>("LocationName", ui, 3.2f, 9.2f, -4);
        location.spriteName = "ui_location_01";
        Set(UI, "locationName", location);
        var input = Obj("UIInput", ui, 3.2f, 6.0f, -4, false);
        Set(UI, "uiInput", input);
        Set(UI, "playerInput", Add<UIInput>(input));
        Set(UI, "uiAnnounsArrow", Enumerable.Range(0, 3).Select(i =>
        {
            // The three arrows sit at x 1.0, 3.2 and 5.4.
            var arrow = Widget<UI2DSprite>("UIAnnounsArrow" + i, ui, 1.0f + 2.2f * i, 1.0f, -4.8f, active: false);
            Animated(arrow.gameObject, "UIAnnounsArrowMotion", 1);
            return arrow;
        }).ToArray());

        // the memory book
        var memoryGroup = Add<UIPanel>(Obj("ItemMemory", ui, 0, 0, -6.8f));
        Set(memory, "itemMemoryGroup", memoryGroup);
        // Fifteen slots in a 5 × 3 grid: x = 0.8 + 1.2 × (i % 5), y = 7.6 − 1.2 × (i / 5); slot 7
        // lands at (3.2, 6.4).
        Set(memory, "memoryItem", Enumerable.Range(0, 15).Select(i => Widget<UI2DSprite>("MemoryItem" + i, memoryGroup.transform, 0.8f + 1.2f * (i % 5), 7.6f - 1.2f * (i / 5), 0)).ToArray());
        // The array is read back from the field just set so that every slot starts disabled.
        foreach (var item in Scene.Get<UI2DSprite[]>(memory, "memoryItem")) item.enabled = false;
        Button("BtnMemoryClose", memoryGroup.transform, 5.6f, 3.6f, 0, memory, "HideItemMemory");
        Set(Btn, "memoryBtn", Button("BtnMemory", ui, 5.0f, 9.2f, -4, memory, "ShowItemMemory"));

        // the clear screen
        var joint = Obj("Joint", ui, 0, 0, -7);
        Set(stageManager, "jointObj", joint);
        // A full-screen collider placed just behind the clear screen's widgets.
        Add<BoxCollider>(Obj("JointBG", joint.transform, 3.2f, 4.8f, 0.1f)).size = new Vector3(6.4f, 9.6f, 1);
        var stamp = Widget<UI2DSprite>("ClearStamp", joint.transform, 3.2f, 6.4f, 0);
        Animated(stamp.gameObject, "Stamp", 0.5f);
        Set(stageManager, "clearStamp", stamp);
        Set(UI, "jointStageNo", new[] { Widget<UISprite>("JointStageNo0", joint.transform, 3.6f, 7.6f, 0), Widget<UISprite>("JointStageNo1", joint.transform, 3.2f, 7.6f, 0) });
        var jointButtons = new[]
        {
            Button("BtnNext", joint.transform, 1.6f, 3.6f, 0, UI, "Next_Secene"),
            Button("BtnRetry", joint.transform, 3.2f, 3.6f, 0, UI, "Retry_Secene"),
            Button("BtnJointHome", joint.transform, 4.8f, 3.6f, 0, UI, "GoToHome"),
            Button("BtnJointSelect", joint.transform, 3.2f, 2.4f, 0, UI, "GoToSelect"),
        };
        // The clear screen's buttons start with their colliders off.
        foreach (var b in jointButtons) b.collider2D.enabled = false;
        Set(stageManager, "jointBtns", jointButtons);
        // the clear buttons of the fade mode (1: home, 2: stage select), in front of the UI defence; GameManager.FadeInClearbtn fades them in
        var clearButtons = new[] { Button("BtnClearHome", ui, 1.6f, 4.8f, -9.5f, UI, "DisableClearBtn"), Button("BtnClearSelect", ui, 4.8f, 4.8f, -9.5f, UI, "DisableClearBtn") };
        // Each clear button gets DisableClearBtn through Button and its destination through Wire.
        Wire(clearButtons[0].gameObject, UI, "GoToHome");
        Wire(clearButtons[1].gameObject, UI, "GoToSelect");
        foreach (var b in clearButtons) { b.alpha = 0; b.collider2D.enabled = false; }
        Set(UI, "clearBtns", clearButtons);

        // the fade and the defence colliders, in front of everything
        UI.fadeAnime = Screens.Fade<UISprite>(ui, true);
        UI.fadeAnime.name = "FadeAnime";
        // The fade carries a full-screen collider as well.
        Add<BoxCollider>(UI.fadeAnime.gameObject).size = new Vector3(6.4f, 9.6f, 1);
        // The world-side defence covers the 6.4 × 9.6 play area at z -2.8, while the UI defence
        // sits at z -9, behind the clear buttons at -9.5.
        var defence = Widget<tk2dSprite>("DefenceCollider", null, 3.2f, 4.8f, -2.8f);
        Add<BoxCollider>(defence.gameObject).size = new Vector3(6.4f, 9.6f, 1);
        Btn.defenceCollier = defence;
        Btn.uIDefenceCollider = Widget<UISprite>("UIDefenceCollider", ui, 3.2f, 4.8f, -9, 6.4f, 9.6f);

        // Nine objects handed to UIManager as one list, the hint's close button among them.
        Set(UI, "inActivs", new[] { toolBar, joint, menu, menuCollider, wordsCollider, UI.fadeAnime.gameObject, Btn.uIDefenceCollider.gameObject, memoryGroup.gameObject, hint.gameObject });
    }

    /// <summary>An up-view (a child of Gimmic, raised by BtnManager.GimmicAction): it covers the play area when raised.</summary>
    public Transform UpView(string name, bool collider = true)
    {
        return View(name, Gimmic, collider);
    }

    /// <summary>An item's up-view (a child of GimmicItem named "Item_" + the item's sprite name).</summary>
    public Transform ItemUp(string spriteName, bool collider = true)
    {
        return View("Item_" + spriteName, GimmicItem, collider);
    }

    static Transform View(string name, Transform holder, bool collider)
    {
        // The x offset grows with the holder's children: the first view sits at -RoomGap, the
        // second at -2 × RoomGap, so calling order sets position.
        var view = Obj(name, holder, -RoomGap * (holder.childCount + 1), 0, 0);
        Add<SpriteRenderer>(view).sprite = new Sprite(name);
        if (collider)
        {
            // The cover is 6.4 × 5.6, raised 1.2 above the view's origin.
            var cover = Add<BoxCollider>(view);
            cover.size = new Vector3(6.4f, 5.6f, 1);
            cover.center = new Vector3(0, 1.2f, 0);
        }
        return view.transform;
    }

    /// <summary>An item's zoom, with the sprite Item + no that ItemGet reads and, where given, the thing taken in it.</summary>
    public Transform Zoom(int no, string spriteName, string item = null)
    {
        // The view is made first, then the Item + no sprite, then the optional thing, all children
        // of the view.
        var up = ItemUp(spriteName);
        ItemSprite(no, spriteName, up);
        if (item != null) Thing<SpriteRenderer>(item, up);
        return up;
    }

    /// <summary>The sprite "Item" + no that ItemManager.ItemGet reads the item's name from.</summary>
    public SpriteRenderer ItemSprite(int no, string spriteName, Transform parent, bool collider = false)
    {
        // The child is named "Item" + no and shows spriteName; it has no collider unless asked.
        var item = Thing<SpriteRenderer>("Item" + no, parent, collider);
        item.sprite = new Sprite(spriteName);
        return item;
    }
}

/// <summary>Each stage's own block: St1 … St25, what its code reads.</summary>
public static partial class StageBlocks
{
}
