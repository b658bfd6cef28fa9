// Stand-in for 2D Toolkit (Unikron Software's sprite plug-in): a sprite with colour, scale and a
// sprite name, drawn by its renderer. Written from the game's calls.
using UnityEngine;

public class tk2dSpriteDefinition
{
    public string name;
}

[RequireComponent(typeof(MeshRenderer))]
public class tk2dSprite : MonoBehaviour
{
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;
    readonly tk2dSpriteDefinition definition = new tk2dSpriteDefinition();

    /// <summary>
    /// Stores any name; nothing is looked up.
    /// </summary>
    public void SetSprite(string name) { definition.name = name; }
    public tk2dSpriteDefinition GetCurrentSpriteDef() { return definition; }
}

public class tk2dCamera : MonoBehaviour { }
