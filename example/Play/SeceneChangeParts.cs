// The engine's part: SeceneChange with the SoundManager it plays its sound through, the clear-effect Button
// and AddEventDelegate, where their code reads its objects.
using System;
using UnityEngine;
using static Scene;

public static class SeceneChangeParts
{
    /// <summary>A stage level: the SoundManager with the one sound SeceneChange plays ("Btn"); SeceneChange, finding its
    /// tk2d fade on FadeAnime, with its coroutines on buttons of the clear screen (SeceneSelectNext asks for the next
    /// stage by name); on the clear stamp the Button (its effect "ClearEffect", a name picked here) and an
    /// AddEventDelegate that the stamp animation's end starts, running SeceneChange.Save.</summary>
    public static void Stage(StageScene s, int number)
    {
        var se = new SE();
        Set(se, "clip", new AudioClip("Btn"));
        Set(Add<SoundManager>(Obj("SoundManager")), "se_list", new[] { se });
        var change = Add<SeceneChange>(Obj("SeceneChange"));
        Add<tk2dSprite>(s.UI.fadeAnime.gameObject);
        var joint = GameObject.Find("Joint").transform;
        Scene.Button("SeceneTitle", joint, 0.8f, 1.2f, 0, change, "Title");
        Scene.Button("SeceneSelect", joint, 2.0f, 1.2f, 0, change, "Select");
        Scene.Button("SeceneSelectNext", joint, 3.2f, 1.2f, 0, change, "Select_Secene", "st" + (number + 1));
        Scene.Button("SeceneRetry", joint, 4.4f, 1.2f, 0, change, "Retry_Secene");
        Scene.Button("SeceneNext", joint, 5.6f, 1.2f, 0, change, "Next_Secene");

        var stamp = GameObject.Find("ClearStamp");
        Add<BoxCollider>(stamp).size = new Vector3(0.6f, 0.6f, 1);
        var effect = (GameObject)Resources.Load("ClearEffect");
        Add<EffectPlaceholder>(effect);
        var button = Add<Button>(stamp);
        button.effectToPlay = effect.transform;
        button.effectPos = stamp.transform.position;
        Add<AddEventDelegate>(stamp)._event.Add(new EventDelegate(change, "Save"));
        stamp.GetComponent<Animation>().clip.AddEvent(new AnimationEvent { time = 0.45f, functionName = "StartEvent" });
    }

    /// <summary>StageSelect: SeceneChange and the marks Clear1…Clear10 it lights, on the first ten stages' buttons.</summary>
    public static void StageSelect(Transform root, UI2DSprite[] stages)
    {
        Add<SeceneChange>(Obj("SeceneChange", root));
        for (int n = 1; n <= 10; n++) Add<SpriteRenderer>(Obj("Clear" + n, stages[n - 1].transform, -0.3f, 0.3f, -0.1f)).enabled = false;
    }
}

/// <summary>An effect's blank placeholder: it prints its name when it appears, as a sound prints when it plays.</summary>
public class EffectPlaceholder : MonoBehaviour
{
    void Awake() { Console.WriteLine("[effect] " + name); }
}
