// Stand-in for the audio plug-in's AudioController: plays nothing, prints each sound and music name,
// and keeps the volume of each category.
using System;
using System.Collections.Generic;

public static class AudioController
{
    static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();

    public static void Play(string name) { Console.WriteLine("[sound] " + name); }
    public static void PlayMusic(string name) { Console.WriteLine("[music] " + name); }
    public static void StopMusic() { Console.WriteLine("[music] stop"); }
    public static float GetCategoryVolume(string name) { float v; return volumes.TryGetValue(name, out v) ? v : 1; }
    public static void SetCategoryVolume(string name, float volume) { volumes[name] = volume; }
}
