/*
 * Builds UI and audio objects in code. Rect makes a child RectTransform at a local pixel position
 * and size. Image, Text, Button and Field each call it and add their component on top. Button and
 * Field lay their component over an Image made by Image, and Button adds its label as the first
 * child, which Label reads back. Every child is parented with worldPositionStays false, so the x
 * and y given stay local to the parent.
 */
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// What a scene file holds, written as code: creates objects, sizes their rects and adds their
/// components. Positions are in pixels from the parent's centre, y up. Art and sound are blank
/// placeholders.
/// </summary>
public static class Build
{
    public static GameObject Canvas(string name)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rt = (RectTransform)go.transform;
        // The size comes from the screen at call time. On a 1920x1080 screen the rect is 1920 by
        // 1080 with anchoredPosition (960, 540).
        rt.sizeDelta = new Vector2(Screen.width, Screen.height);
        rt.anchoredPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);
        return go;
    }

    public static GameObject Rect(string name, Transform parent, float x, float y, float w, float h)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        // Passing false keeps the new object's local transform instead of recomputing it to hold a
        // world pose, so the values set below are read relative to the parent.
        go.transform.SetParent(parent, false);
        RectTransform rt = (RectTransform)go.transform;
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        return go;
    }

    /// <summary>
    /// Fills the parent's rect.
    /// </summary>
    public static GameObject Stretch(string name, Transform parent)
    {
        // Zero size and zero offset, with anchors spanning 0 to 1, make the rect match the
        // parent's rect exactly and follow it if the parent resizes.
        GameObject go = Rect(name, parent, 0, 0, 0, 0);
        RectTransform rt = (RectTransform)go.transform;
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        return go;
    }

    public static Image Image(string name, Transform parent, float x, float y, float w, float h, Color color)
    {
        Image img = Rect(name, parent, x, y, w, h).AddComponent<Image>();
        img.color = color;
        // Each image gets an empty sprite named after its object.
        img.sprite = Sprite(name);
        return img;
    }

    public static Image Panel(string name, Transform parent, float x, float y, float w, float h) =>
        Image(name, parent, x, y, w, h, new Color(0.1f, 0.1f, 0.15f, 1f));

    public static Text Text(string name, Transform parent, string text, float x, float y, float w = 400, float h = 40)
    {
        Text t = Rect(name, parent, x, y, w, h).AddComponent<Text>();
        t.text = text;
        t.font = Resources.GetBuiltinResource(typeof(Font), "Arial.ttf") as Font;
        return t;
    }

    public static Button Button(string name, Transform parent, string label, UnityAction onClick, float x, float y, float w = 300, float h = 50)
    {
        Image img = Image(name, parent, x, y, w, h, Color.white);
        Button b = img.gameObject.AddComponent<Button>();
        b.targetGraphic = img;
        // A null onClick adds no persistent listener. The callers in this program that pass null
        // attach their own listener afterwards.
        if (onClick != null) UnityEventTools.AddVoidPersistentListener(b.onClick, onClick);
        // The label is the button's first child, which Label relies on. It ignores raycasts so
        // clicks land on the button's image.
        Text(name + "Label", img.transform, label, 0, 0, w, h).raycastTarget = false;
        return b;
    }

    /// <summary>
    /// Valid only for buttons made by Button, where child 0 is the label.
    /// </summary>
    public static Text Label(Button b) => b.transform.GetChild(0).GetComponent<Text>();

    public static InputField Field(string name, Transform parent, float x, float y, float w = 80, float h = 40)
    {
        Image img = Image(name, parent, x, y, w, h, Color.white);
        InputField f = img.gameObject.AddComponent<InputField>();
        f.targetGraphic = img;
        return f;
    }

    public static AudioSource Audio(string name, Transform parent)
    {
        // A plain object with an ordinary Transform, since it holds only an AudioSource and needs
        // no layout.
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        AudioSource a = go.AddComponent<AudioSource>();
        a.clip = Clip(name);
        return a;
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    public static Sprite Sprite(string name) => new Sprite { name = name };
    public static AudioClip Clip(string name) => new AudioClip { name = name };

    public static GameObject Hidden(GameObject go)
    {
        // Returns the same object so a build call can be wrapped inline and stored in one
        // expression.
        go.SetActive(false);
        return go;
    }
}
