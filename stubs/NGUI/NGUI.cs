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

public class UIRoot : MonoBehaviour
{
    public int manualHeight = 720;
}

public class UICamera : MonoBehaviour
{
    public Camera cachedCamera { get { return GetComponent<Camera>(); } }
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
