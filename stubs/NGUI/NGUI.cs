// Stand-in for NGUI (the GUI library, global namespace): the widgets, the grid, localisation and the helpers the
// game calls. Nothing is drawn; widgets keep their text, colour and sprite, the grid lays out its children.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;
    public int width = 100, height = 100;
    public float alpha { get { return color.a; } set { color = new Color(color.r, color.g, color.b, value); } }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    /// <summary>Asks for a redraw: nothing is drawn here.</summary>
    public void SetDirty() { }
}

/// <summary>The table of localised strings: "key = text" lines, one text asset per language.</summary>
public class Localization : MonoBehaviour
{
    static Localization current;
    public TextAsset[] languages;
    public string startingLanguage = "English";
    string language;
    readonly Dictionary<string, string> table = new Dictionary<string, string>();

    public static Localization instance
    {
        get { return current != null ? current : (current = FindObjectOfType<Localization>()); }
    }

    public string currentLanguage
    {
        get { if (language == null) currentLanguage = startingLanguage; return language; }
        set
        {
            language = value;
            table.Clear();
            foreach (var asset in languages)
                if (asset != null && asset.name == value)
                    foreach (var line in asset.text.Split('\n'))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
                    }
        }
    }

    public string Get(string key)
    {
        string value;
        return currentLanguage != null && table.TryGetValue(key, out value) ? value : key;
    }
}

/// <summary>Sets its label's text to the localised text of its key.</summary>
public class UILocalize : MonoBehaviour
{
    public string key;

    public void Localize()
    {
        var label = GetComponent<UILabel>();
        if (label != null) label.text = Localization.instance != null ? Localization.instance.Get(key) : key;
    }
}

/// <summary>Lays out its active children in rows of maxPerLine cells when repositionNow is set.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    public bool repositionNow;

    void LateUpdate()
    {
        if (!repositionNow) return;
        repositionNow = false;
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? index % maxPerLine : index, y = maxPerLine > 0 ? index / maxPerLine : 0;
            child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
            index++;
        }
    }
}

/// <summary>A text field: the typed value, and the text shown while it is empty.</summary>
public class UIInput : MonoBehaviour
{
    public string value = "";
    public string defaultText = "";
}

public class UIToggle : MonoBehaviour
{
    public bool value;
}

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

/// <summary>NGUI's event system: the 3-D colliders on its layers under the pointer get OnPress, OnClick, OnDragStart,
/// OnDrag(delta), OnDragEnd and OnDrop(dragged) by name.</summary>
public class UICamera : MonoBehaviour
{
    const float dragThreshold = 5f;
    public LayerMask eventReceiverMask = -1;
    static GameObject pressed, dragged;
    static Vector3 lastPosition;
    public static UICamera current { get; private set; }

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>The widget under the pointer (not the one being dragged, nor a trigger volume), or null.</summary>
    public static GameObject hoveredObject
    {
        get
        {
            foreach (var ui in FindObjectsOfType<UICamera>())
            {
                if (!ui.enabled) continue;
                foreach (var hit in Physics.RaycastAll(ui.cachedCamera.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, ui.eventReceiverMask))
                    if (!hit.collider.isTrigger && (dragged == null || !hit.transform.IsChildOf(dragged.transform))) return hit.collider.gameObject;
            }
            return null;
        }
    }

    void Update()
    {
        current = this;
        GameObject hovered = hoveredObject;
        Vector3 position = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            pressed = hovered;
            lastPosition = position;
            if (pressed != null) pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        }
        else if (Input.GetMouseButton(0) && pressed != null)
        {
            Vector2 delta = position - lastPosition;
            if (dragged == null && delta.magnitude > dragThreshold)
            {
                dragged = pressed;
                dragged.SendMessage("OnDragStart", SendMessageOptions.DontRequireReceiver);
            }
            if (dragged != null && delta != Vector2.zero)
            {
                dragged.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
                lastPosition = position;
            }
        }
        if (Input.GetMouseButtonUp(0) && pressed != null)
        {
            GameObject released = pressed, wasDragged = dragged;
            pressed = null;
            released.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            if (wasDragged != null)
            {
                if (hovered != null) hovered.SendMessage("OnDrop", wasDragged, SendMessageOptions.DontRequireReceiver);
                wasDragged.SendMessage("OnDragEnd", SendMessageOptions.DontRequireReceiver);
            }
            else if (hovered == released) released.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            dragged = null;
        }
    }

    /// <summary>A pointer movement in pixels as a movement in the world the camera shows.</summary>
    internal Vector3 ScreenToWorldDelta(Vector2 delta)
    {
        return cachedCamera.ScreenToWorldPoint(delta) - cachedCamera.ScreenToWorldPoint(Vector3.zero);
    }
}

/// <summary>A widget that follows the pointer while it is dragged and is told where it was dropped.</summary>
public class UIDragDropItem : MonoBehaviour
{
    protected virtual void Start() { }

    void OnDragStart() { OnDragDropStart(); }

    void OnDrag(Vector2 delta) { transform.position += UICamera.current.ScreenToWorldDelta(delta); }

    void OnDragEnd() { OnDragDropRelease(UICamera.hoveredObject); }

    protected virtual void OnDragDropStart() { }

    protected virtual void OnDragDropRelease(GameObject surface) { }
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public float alpha = 1f;
}

/// <summary>Tweens a value of its object from its state when begun to "to" over the duration.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float elapsed;

    protected abstract void Apply(float factor);

    public void ResetToBeginning() { elapsed = 0f; }

    void Update()
    {
        elapsed += Time.deltaTime;
        Apply(Mathf.Clamp01(duration > 0f ? elapsed / duration : 1f));
        if (elapsed >= duration) enabled = false;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Apply(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
        tween.from = go.transform.localScale;
        tween.to = scale;
        tween.duration = duration;
        tween.ResetToBeginning();
        tween.enabled = true;
        return tween;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Apply(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public static class NGUITools
{
    static AudioSource source;

    /// <summary>The sound volume (PlayerPrefs "Sound").</summary>
    public static float soundVolume
    {
        get { return PlayerPrefs.GetFloat("Sound", 1f); }
        set { PlayerPrefs.SetFloat("Sound", value); }
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        go.name = prefab.name;
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
            go.layer = parent.layer;
        }
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void SetActive(GameObject go, bool state) { go.SetActive(state); }

    public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }

    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch = 1f)
    {
        if (clip == null || volume * soundVolume <= 0.01f) return null;
        if (source == null) source = new GameObject("NGUI Sound").AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume * soundVolume;
        source.pitch = pitch;
        source.Play();
        return source;
    }
}
