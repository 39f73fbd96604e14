// The player's side of the example: what is on the screen, and taps and drags on things by name.
// EZ GUI controls are pressed as EZ GUI does; any other object is touched at its screen point through Input,
// as the HUD camera sees it, so the InputManager and the TouchHandlers do the rest.
using System.Collections.Generic;
using UnityEngine;

public static class Player
{
    // The panels that are up, every visible label with its text, and every visible thing one can tap or drag.
    public static List<string> Look()
    {
        List<string> lines = new List<string>();
        List<string> panels = new List<string>();
        foreach (GameObject go in Host.SceneObjects)
            if (go.GetComponent<UIPanelBase>() != null && Shown(go))
                panels.Add(go.name);
        lines.Add("panels: " + (panels.Count > 0 ? string.Join(", ", panels) : "none"));

        List<KeyValuePair<string, GameObject>> touchables = Touchables();
        HashSet<SpriteText> controlTexts = new HashSet<SpriteText>();
        List<string> touch = new List<string>();
        foreach (KeyValuePair<string, GameObject> t in touchables)
        {
            AutoSpriteControlBase control = t.Value.GetComponent<AutoSpriteControlBase>();
            string line = "  " + t.Key;
            if (control != null)
            {
                string text = control.Text;
                if (control.spriteText != null)
                    controlTexts.Add(control.spriteText);
                if (text != "")
                    line += " \"" + Flat(text) + "\"";
                if (control is UIStateToggleBtn)
                    line += " [" + ((UIStateToggleBtn)control).StateName + "]";
                if (control is UIRadioBtn && ((UIRadioBtn)control).Value)
                    line += " [chosen]";
                if (!control.controlIsEnabled)
                    line += " (disabled)";
            }
            touch.Add(line);
        }

        List<GameObject> labelObjects = new List<GameObject>();
        foreach (GameObject go in Host.SceneObjects)
        {
            SpriteText label = go.GetComponent<SpriteText>();
            AutoSpriteControlBase owner = go.transform.parent == null ? null : go.transform.parent.GetComponent<AutoSpriteControlBase>();
            if (label != null && label.Text != "" && !controlTexts.Contains(label) && label.IsVisible && (owner == null || owner.IsVisible))
                labelObjects.Add(go);
        }
        lines.Add("labels:");
        foreach (KeyValuePair<string, GameObject> label in Named(labelObjects))
            lines.Add("  " + label.Key + ": " + Flat(label.Value.GetComponent<SpriteText>().Text));
        lines.Add("tap or drag:");
        lines.AddRange(touch);
        return lines;
    }

    // Taps NAME (NAME#k: the k-th of that name); null when done, else what stopped it.
    public static string Tap(string name)
    {
        string problem;
        GameObject go = Find(name, true, out problem);
        if (go == null)
            return problem;
        AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
        if (control != null)
            return control.HostPress() ? null : name + " does not respond";
        Vector2 point = ScreenPoint(go);
        Touch(TouchPhase.Began, point);
        Touch(TouchPhase.Ended, point);
        return null;
    }

    // A finger put down on NAME, moved in a few steps to TARGET's screen point and lifted there.
    public static string Drag(string name, string target)
    {
        string problem;
        GameObject go = Find(name, true, out problem);
        GameObject to = go == null ? null : Find(target, false, out problem);
        if (to == null)
            return problem;
        if (go.GetComponent<AutoSpriteControlBase>() != null)
            return name + " is a button: tap it";
        Vector2 from = ScreenPoint(go), end = ScreenPoint(to);
        Touch(TouchPhase.Began, from);
        for (int i = 1; i <= 5; i++)
            Touch(TouchPhase.Moved, Vector2.Lerp(from, end, i / 5f));
        Touch(TouchPhase.Ended, end);
        return null;
    }

    // The visible things one can tap or drag, named as a player types them: visible EZ GUI controls that do
    // something, and objects with an enabled collider and renderer and a TouchHandler under no dismissed panel.
    public static List<KeyValuePair<string, GameObject>> Touchables()
    {
        return Named(Host.SceneObjects.FindAll(CanTouch));
    }

    static bool CanTouch(GameObject go)
    {
        AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
        if (control != null)
            return control.IsVisible && (control.methodToInvoke != "" || control is UIBtnChangePanel
                || control is UIStateToggleBtn || control is UIRadioBtn);
        Collider collider = go.GetComponent<Collider>();
        return go.GetComponent<TouchHandler>() != null && collider != null && collider.enabled
            && go.renderer != null && go.renderer.enabled && Shown(go);
    }

    // Active, and no dismissed panel or hidden sprite from here up.
    static bool Shown(GameObject go)
    {
        if (!go.activeInHierarchy)
            return false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            UIPanelBase panel = t.GetComponent<UIPanelBase>();
            SpriteRoot sprite = t.GetComponent<SpriteRoot>();
            if ((panel != null && !panel.IsShown) || (sprite != null && sprite.IsHidden))
                return false;
        }
        return true;
    }

    // Each object under its name, NAME#k when the name repeats in the list.
    static List<KeyValuePair<string, GameObject>> Named(List<GameObject> objects)
    {
        Dictionary<string, int> count = new Dictionary<string, int>(), seen = new Dictionary<string, int>();
        foreach (GameObject go in objects)
            count[go.name] = count.ContainsKey(go.name) ? count[go.name] + 1 : 1;
        List<KeyValuePair<string, GameObject>> named = new List<KeyValuePair<string, GameObject>>();
        foreach (GameObject go in objects)
        {
            seen[go.name] = seen.ContainsKey(go.name) ? seen[go.name] + 1 : 1;
            named.Add(new KeyValuePair<string, GameObject>(count[go.name] > 1 ? go.name + "#" + seen[go.name] : go.name, go));
        }
        return named;
    }

    // NAME or NAME#k among the things on screen; a drop target may be any active object of that name.
    static GameObject Find(string name, bool touchable, out string problem)
    {
        int k = 1, hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out k))
            name = name.Substring(0, hash);
        else
            k = 1;
        List<GameObject> matches = Host.SceneObjects.FindAll(go => go.name == name && CanTouch(go));
        if (!touchable && matches.Count < k)
            matches = Host.SceneObjects.FindAll(go => go.name == name && go.activeInHierarchy);
        problem = null;
        if (k >= 1 && matches.Count >= k)
            return matches[k - 1];
        problem = Host.SceneObjects.Exists(go => go.name == name) ? name + " is not on the screen" : "there is no " + name;
        return null;
    }

    static Vector2 ScreenPoint(GameObject go)
    {
        Camera camera = CameraHUD.m_Singleton != null ? CameraHUD.m_Singleton.GetComponent<Camera>() : Camera.main;
        Vector3 point = camera.WorldToScreenPoint(go.transform.position);
        return new Vector2(point.x, point.y);
    }

    static void Touch(TouchPhase phase, Vector2 position)
    {
        Host.SetTouches(new Touch { fingerId = 0, phase = phase, position = position, tapCount = 1 });
        Host.Step();
    }

    static string Flat(string text)
    {
        return text.Replace("\n", " / ");
    }
}
