// The start: it plays the engine player's part. It registers how each scene is built, opens "logo"
// and runs frames, reading typed commands from standard input, one a line, until the input ends or
// the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Load("logo");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) is not null) Command(line);
    }

    public static void Command(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "run": Engine.Run(F(w[1])); break;
            case "press": Press(Enum.Parse<KeyCode>(w[1]), 0); break;
            case "hold": Press(Enum.Parse<KeyCode>(w[1]), F(w[2])); break;
            case "tap": Touching(new Vector2(F(w[1]), F(w[2])), 0); break;
            case "touch": Touching(new Vector2(F(w[1]), F(w[2])), F(w[3])); break;
            case "swipe": Swipe(new Vector2(F(w[1]), F(w[2])), new Vector2(F(w[3]), F(w[4])), w.Length > 5 ? int.Parse(w[5]) : 5); break;
            case "click": Click(w[1]); break;
            case "fps": Engine.frameRate = F(w[1]); break;
            case "show": Show(); break;
            default: Engine.Print("unknown command: " + line); break;
        }
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // One frame with these touches and the keys pressed in it.
    static void Frame(params Touch[] touches)
    {
        Input.touches = touches;
        Engine.Step();
        Input.touches = new Touch[0];
        Input.pressed.Clear();
    }

    static Touch At(TouchPhase phase, Vector2 position, Vector2 delta = default) =>
        new Touch { phase = phase, position = position, deltaPosition = delta };

    // Pressed in the first frame and held for the given time, at least that frame.
    static void Press(KeyCode key, float seconds)
    {
        Input.pressed.Add(key);
        Input.held.Add(key);
        Frame();
        Engine.Run(seconds - Time.deltaTime);
        Input.held.Remove(key);
    }

    static void Touching(Vector2 at, float seconds)
    {
        Frame(At(TouchPhase.Began, at));
        for (float t = Time.deltaTime; t < seconds - 1e-4f && !Engine.quit; t += Time.deltaTime) Frame(At(TouchPhase.Stationary, at));
        Frame(At(TouchPhase.Ended, at));
    }

    static void Swipe(Vector2 from, Vector2 delta, int frames)
    {
        Frame(At(TouchPhase.Began, from));
        for (int i = 0; i < frames; i++)
        {
            from = new Vector2(from.x + delta.x, from.y + delta.y);
            Frame(At(TouchPhase.Moved, from, delta));
        }
        Frame(At(TouchPhase.Ended, from));
    }

    // Only an active button that can be pressed takes the click; a frame follows.
    static void Click(string name)
    {
        GameObject o = GameObject.Find(name);
        Button button = o ? o.GetComponent<Button>() : null;
        if (button && button.enabled && button.interactable)
        {
            Engine.Print("click: " + name);
            button.onClick.Invoke();
            Frame();
        }
        else Engine.Print("cannot click: " + name);
    }

    static void Show()
    {
        Engine.Print($"scene {Engine.scene} at {Time.time:F2} s");
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            Transform t = o.transform;
            if (t is RectTransform)
            {
                string what = o.GetComponent<Text>() is Text text ? $"\"{text.text}\" {text.color}"
                    : o.GetComponent<Image>() is Image image ? image.color.ToString() : "";
                Button button = o.GetComponent<Button>();
                string state = button is null ? "" : button.interactable ? ", can be pressed" : ", locked";
                Engine.Print($"  ui {o.name} {what} at {t.localPosition} scale {t.localScale}{state}");
            }
            if (o.GetComponent<Movement>() is Movement m)
                Engine.Print($"  {o.name} at {t.position} lane {m.currentRoute} corner {m.currentIndex}");
            if (o.GetComponent<LightColor>() is LightColor light)
                foreach (MeshRenderer r in light.renderers)
                    Engine.Print($"  light {r.sharedMaterial.GetColor("_LightColor")}");
            if (o.GetComponent<Antialiasing>() is Antialiasing aa)
                Engine.Print("  anti-aliasing " + (aa.enabled ? "on" : "off"));
        }
        Engine.Print($"  listener volume {AudioListener.volume:F2}");
        if (Scenes.mixer)
            Engine.Print("  mixer " + string.Join(", ", Scenes.mixer.snapshots.Select((s, i) => $"{s.name} {Scenes.mixer.weights[i]:F2}")));
        var playing = Engine.Objects.Where(o => o.transform.parent is null).SelectMany(o => o.GetComponentsInChildren<AudioSource>()).Where(s => s.isPlaying).Select(s => s.clip ? s.clip.name : s.name);
        Engine.Print("  playing: " + string.Join(", ", playing.Distinct()));
    }
}
