// The engine's part: the blocks of stages 1–5, what each stage's code reads (shared/stages/stageN.md, section 2).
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
        var door = Thing<SpriteRenderer>("GoToDragStore", view);
        door.collider.enabled = false;
        Set(s.Stage, "door", door.gameObject);
    }
}
