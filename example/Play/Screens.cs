// The engine's part: the objects of the levels outside the stages (Title, OP, StageSelect, Ending,
// Result), each holding what its scripts look up or are wired to.
using System;
using System.Linq;
using UnityEngine;
using static Scene;

public static class Screens
{
    public static void Build(string level)
    {
        // A level name not listed here builds nothing.
        switch (level)
        {
            case "Title": Title(); break;
            case "OP": Opening(); break;
            case "StageSelect": StageSelect(); break;
            case "Ending": Ending(); break;
            case "Result": Result(); break;
        }
    }

    /// <summary>A full-screen black sprite in front of everything.</summary>
    public static T Fade<T>(Transform parent, bool collider) where T : UIWidget
    {
        // The position 3.2, 4.8 is half of 6.4 and 9.6, which are the sizes passed after the
        // depth. The depth of -8 lies beyond every other depth used on these screens, which run
        // from -1 to -6.
        var fade = Widget<T>("FadeSprite", parent, 3.2f, 4.8f, -8, collider ? 6.4f : 0, 9.6f);
        fade.color = Color.black;
        return fade;
    }

    static void Title()
    {
        Add<AdManager>(Obj("AdManager"));
        var root = Obj("UI Root");
        var title = Add<TitleManager>(Obj("TitleManager", root.transform));
        var frame = Obj("ActFrame", root.transform, 3.2f, 4.8f, -5);
        // The package sits on the title manager's own object. Its frame is placed at depth -5, and
        // the close button is placed on the frame at -6.
        var package = Add<ActPackage>(title.gameObject);
        package.frame = frame;
        package.actwebview = Add<ActWebView>(frame);
        Set(title, "actPackage", package);
        Set(title, "fadesprite", Fade<UISprite>(root.transform, true));
        Button("BtnStart", root.transform, 3.2f, 4.0f, -1, title, "OnPressStartBtn");
        Button("BtnSelect", root.transform, 3.2f, 3.0f, -1, title, "OnpressSelectBtn");
        Button("BtnEnding", root.transform, 3.2f, 2.0f, -1, title, "OnPressEndingBtn");
        Button("BtnActClose", frame.transform, 5.6f, 8.8f, -6, title, "OnActPackageClose");
    }

    static void Opening()
    {
        var root = Obj("UI Root");
        var opening = Add<Opening>(Obj("Opening", root.transform));
        // Picture0 to Picture3 are stacked at depths -1, -1.1, -1.2 and -1.3. Only Picture0 starts
        // visible; the others get alpha 0.
        var pictures = Enumerable.Range(0, 4).Select(i => Widget<UI2DSprite>("Picture" + i, root.transform, 3.2f, 5.6f, -1 - 0.1f * i)).ToArray();
        foreach (var p in pictures.Skip(1)) p.alpha = 0;
        var font = Widget<UI2DSprite>("Font", root.transform, 3.2f, 2.4f, -2);
        // The 8.5-second clip calls FadeSprite at 2, 4 and 6 seconds and GoToSt1 at 8.
        Animated(font.gameObject, "OP", 8.5f, (2, "FadeSprite"), (4, "FadeSprite"), (6, "FadeSprite"), (8, "GoToSt1"));
        var images = Add<OpImageChange>(font.gameObject);
        Set(images, "opening", opening);
        Set(images, "pictures", pictures);
        Set(opening, "fadeSprite", Fade<UISprite>(root.transform, true));
        Set(opening, "font", font);
        var skip = Button("BtnSkip", root.transform, 5.6f, 0.6f, -3, images, "GoToSt1");
        // The skip button starts hidden and is handed to the opening script, which holds it. A tap
        // on it calls the same GoToSt1 as the clip's last event.
        skip.SetActive(false);
        Set(opening, "skipBtn", skip);
    }

    static void StageSelect()
    {
        var root = Obj("UI Root");
        var ui = Add<UIManager>(Obj("UIManager", root.transform));
        ui.fadeAnime = Fade<UISprite>(root.transform, false);
        // The empty array gives the manager nothing to switch off.
        Set(ui, "inActivs", new GameObject[0]);
        var select = Add<SelectManager>(Obj("SelectManager", root.transform));
        Set(select, "enableSprite", new Sprite("セレクト_ステージ_有効"));
        // The grid is five per row. Stage 1 sits at (0.8, 8.0), stage 7 at (2.0, 6.8), where (7 -
        // 1) % 5 = 1 and (7 - 1) / 5 = 1, and stage 25 at (5.6, 3.2).
        var stages = Enumerable.Range(1, 25).Select(n => Button("st" + n, root.transform, 0.8f + 1.2f * ((n - 1) % 5), 8.0f - 1.2f * ((n - 1) / 5), -1, select, "MoveScene")).ToArray();
        Set(select, "stSprite", stages);
        SeceneChangeParts.StageSelect(root.transform, stages);
        // The number after "st" names each child, so "st12" gives ClearMark12. Clear marks start
        // inactive, and the digit sprites sit at their button's origin.
        Set(select, "clearMark", stages.Select(s => Widget<UI2DSprite>("ClearMark" + s.name.Substring(2), s.transform, 0.3f, 0.3f, -0.1f, active: false)).ToArray());
        Set(select, "oneNo", stages.Select(s => Widget<UISprite>("oneNo" + s.name.Substring(2), s.transform, 0, 0, -0.1f)).ToArray());
        Set(select, "twoNo", stages.Select(s => Widget<UISprite>("twoNo" + s.name.Substring(2), s.transform, 0, 0, -0.1f)).ToArray());
        var home = Widget<UI2DSprite>("BtnHome", root.transform, 0.6f, 0.6f, -1, 0.6f, 0.6f);
        Wire(home.gameObject, ui, "UIAction2D", home.transform);
    }

    static void Ending()
    {
        var root = Obj("UI Root");
        var ending = Add<Ending>(Obj("Ending", root.transform));
        // The result panel starts inactive with alpha 0. The three buttons below are children of
        // it, so they appear only when the panel does.
        var result = Add<UIPanel>(Obj("Result", root.transform, 0, 0, -3, false));
        result.alpha = 0;
        var font = Widget<UI2DSprite>("Font", root.transform, 3.2f, 4.8f, -1);
        // The 6.5-second clip calls FadeInPicture at 2 seconds and GoToTitle at 6.
        Animated(font.gameObject, "Ending", 6.5f, (2, "FadeInPicture"), (6, "GoToTitle"));
        var slide = Add<SlideInAnime>(font.gameObject);
        var insert = Widget<UI2DSprite>("InsertImage", root.transform, 3.2f, 6.4f, -1.5f);
        insert.alpha = 0;
        Set(slide, "insertImage", insert);
        // Credit0 to Credit2 sit at y 3.2, 2.6 and 2.0, stepping 0.6 down. The insert image starts
        // at alpha 0.
        Set(slide, "image", Enumerable.Range(0, 3).Select(i => Widget<UI2DSprite>("Credit" + i, root.transform, 3.2f, 3.2f - 0.6f * i, -1.2f)).ToArray());
        Set(slide, "ending", ending);
        Set(ending, "fadeSprite", Fade<UI2DSprite>(root.transform, false));
        Set(ending, "result", result);
        Set(ending, "font", font);
        Button("BtnTitle", result.transform, 3.2f, 4.0f, -1, ending, "OnPressTitleBtn");
        Button("BtnReview", result.transform, 3.2f, 3.0f, -1, ending, "OnReview");
        Button("BtnReport", result.transform, 3.2f, 2.0f, -1, ending, "OnReport");
    }

    static void Result()
    {
        var root = Obj("UI Root");
        var result = Add<ResultManager>(Obj("ResultManager", root.transform));
        // The fade sprite here is built without a collider. Title and Opening build theirs with
        // one.
        Set(result, "fadesprite", Fade<UISprite>(root.transform, false));
        Button("BtnReview", root.transform, 3.2f, 4.0f, -1, result, "OnPressBtnReview");
        Button("BtnSelect", root.transform, 3.2f, 3.0f, -1, result, "OnpressSelectBtn");
    }
}
