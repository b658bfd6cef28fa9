// Stand-in for NGUI (Tasharen Entertainment's UI plug-in): widgets with colour, alpha, sprite name,
// text and value, and a UI camera that sends a click on the object under the pointer to its
// UIEventTrigger and EventDelegates. Written from the game's calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width, height;
    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
    public int characterLimit;
}

public class UIAnchor : MonoBehaviour
{
    public Vector2 pixelOffset;
}

/// <summary>Clicks on what lies under the pointer in this camera's view: pressed and released on the same object.</summary>
public class UICamera : MonoBehaviour
{
    GameObject pressed;

    /// <summary>The front-most object, with a 3D or a 2D collider, under the pointer.</summary>
    GameObject Hovered() { return Front(camera.ScreenPointToRay(Input.mousePosition)); }

    public static GameObject Front(Ray ray)
    {
        RaycastHit hit;
        var hit3D = Physics.Raycast(ray, out hit, Mathf.Infinity) ? hit.transform.gameObject : null;
        var hit2D = Physics2D.OverlapPoint(ray.origin);
        if (hit2D == null) return hit3D;
        return hit3D == null || hit2D.transform.position.z < hit3D.transform.position.z ? hit2D.gameObject : hit3D;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0)) pressed = Hovered();
        if (Input.GetMouseButtonUp(0))
        {
            var released = Hovered();
            if (released != null && released == pressed)
                foreach (var trigger in released.GetComponents<UIEventTrigger>())
                {
                    UIEventTrigger.current = trigger;
                    EventDelegate.Execute(trigger.onClick);
                    UIEventTrigger.current = null;
                }
            pressed = null;
        }
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

/// <summary>Calls a method of a target behaviour by name, with the parameters set on it; an IEnumerator it returns runs as a coroutine.</summary>
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;
    public object[] parameters;

    public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters)
    {
        this.target = target;
        this.methodName = methodName;
        this.parameters = parameters;
    }

    public void Execute()
    {
        if (target != null && target.enabled && Engine.Call(target, methodName, parameters) is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToList()) d.Execute();
    }
}
