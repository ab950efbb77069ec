// The host: does the part of Unity that starts these scripts, and no more. It builds the scenes
// mainMenu and playScene from the real classes, sets their fields as the scenes would, calls their
// messages in Unity's order, loads the scene asked for, and reads typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Runs one scene at a time: Load tears down the last scene and builds the next from the game's
/// scripts, Frame advances it by one step, and Command and Show give Main a text interface.
/// </summary>
public class Host {
    // Unity's physics isn't rebuilt: each car is a plain box this wide (x) and this long (z).
    public const float CarWidth = 1.6f, CarLength = 4f;

    public string scene;
    /// <summary>
    /// Each of these is set only by the Load branch for its scene and is not cleared by a later
    /// Load.
    /// </summary>
    public mainMenu menu;
    public carController car;
    public fps counter;
    List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    List<GUIText> texts = new List<GUIText>();
    /// <summary>
    /// Enemies whose boxes overlapped the player's at the last check, so each overlap raises
    /// OnTriggerEnter once rather than every frame.
    /// </summary>
    HashSet<GameObject> touching = new HashSet<GameObject>();

    /// <summary>
    /// The tests' click points are measured against this 960 x 540 screen; the constructor loads
    /// the menu but runs no frame.
    /// </summary>
    public Host() {
        Screen.width = 960;
        Screen.height = 540;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Input.horizontal = 0;
        Input.acceleration = Vector3.zero;
        Load("mainMenu");
    }

    void Load(string name) {
        // Destroyed copies compare equal to null, so any reference a script or test still holds to
        // the old scene's objects reads as gone.
        foreach (var o in GameObject.clones) GameObject.Destroy(o);
        GameObject.clones.Clear();
        behaviours.Clear();
        texts.Clear();
        touching.Clear();
        GUI.drawn.Clear();
        // Clearing the request stops Frame from loading the same scene again on every later frame.
        Application.levelToLoad = null;
        scene = name;
        if (name == "mainMenu") {
            menu = Add<mainMenu>(new GameObject(name));
            menu.terrainText.text = "Terrain 1";
        } else {
            // The audio source goes on the player object so the script's audio property has one to
            // find.
            var player = new GameObject(name);
            player.AddComponent<AudioSource>();
            car = Add<carController>(player);
            var counterObject = new GameObject("fps");
            texts.Add(counterObject.AddComponent<GUIText>());
            counter = Add<fps>(counterObject);
        }
        // Every script gets Awake before any script gets Start.
        foreach (var message in new[] { "Awake", "Start" })
            foreach (var b in behaviours) Send(b, message);
    }

    // Adds the script and sets its fields as the scene does: prefabs, placeholder art, texts.
    T Add<T>(GameObject owner) where T : MonoBehaviour, new() {
        T script = owner.AddComponent<T>();
        // Only public fields are visited, each set by its type; a field of any other type keeps
        // the value the script gave it.
        foreach (var field in typeof(T).GetFields()) {
            Type type = field.FieldType;
            string name = field.Name;
            if (type == typeof(Quaternion)) field.SetValue(script, Quaternion.identity);
            else if (type == typeof(GUIStyle)) field.SetValue(script, new GUIStyle());
            else if (type == typeof(Texture2D)) field.SetValue(script, new Texture2D { name = name });
            else if (type == typeof(AudioClip)) field.SetValue(script, new AudioClip { name = name });
            else if (type == typeof(GUIText)) {
                var text = new GameObject(name).AddComponent<GUIText>();
                texts.Add(text);
                field.SetValue(script, text);
            } else if (type == typeof(GameObject) && (name == "carForCamera" || char.IsDigit(name[^1]))) {
                var prefab = new GameObject(name);
                if (name.StartsWith("myCar")) prefab.AddComponent<carCollider>();
                if (name.StartsWith("myEnemy")) prefab.AddComponent<Collider>();
                field.SetValue(script, prefab);
            }
        }
        behaviours.Add(script);
        return script;
    }

    /// <summary>
    /// GetMethod finds public methods only; a script without the message is skipped by the
    /// null-conditional call.
    /// </summary>
    static void Send(MonoBehaviour b, string message) => b.GetType().GetMethod(message)?.Invoke(b, null);

    // One frame: triggers, then Update, then OnGUI; a scene asked for is loaded after it.
    public void Frame(Vector3? click = null) {
        // Overlaps are checked against the positions left by the previous frame, before this
        // frame's Update moves anything.
        if (scene == "playScene") Triggers();
        foreach (var b in Live()) Send(b, "Update");
        // The click is set only during OnGUI, so Button reports a hit only in that pass, and drawn
        // holds just this frame's buttons.
        GUI.click = click;
        GUI.drawn.Clear();
        foreach (var b in Live()) Send(b, "OnGUI");
        GUI.click = null;
        GameObject.clones.RemoveAll(o => o == null);
        // The scene switch waits until the whole frame has run; Load then clears the request.
        if (Application.levelToLoad != null) Load(Application.levelToLoad);
    }

    List<MonoBehaviour> Live() => behaviours.Concat(GameObject.clones.SelectMany(o => o.components).OfType<MonoBehaviour>())
        .Where(b => b.enabled).ToList();

    // OnTriggerEnter on the player car's carCollider once, when its box comes to overlap an enemy's.
    void Triggers() {
        Vector3 p = car.thePlayerCar.transform.position;
        foreach (var enemy in GameObject.clones.Where(o => o != null && o.tag == "enemy")) {
            Vector3 e = enemy.transform.position;
            // Boxes overlap when centres are closer than a full width in x and a full length in z:
            // player at x 1010, z 500 and enemy at x 1011, z 503 give 1 < 1.6 and 3 < 4, so the
            // trigger fires once.
            if (Math.Abs(p.x - e.x) >= CarWidth || Math.Abs(p.z - e.z) >= CarLength) touching.Remove(enemy);
            else if (touching.Add(enemy))
                ((carCollider)car.thePlayerCar.GetComponent(typeof(carCollider))).OnTriggerEnter((Collider)enemy.GetComponent(typeof(Collider)));
        }
    }

    public void Run(int frames) {
        for (int i = 0; i < frames; i++) Frame();
    }

    // Carries out one typed command; returns an error line, or null.
    public string Command(string line) {
        // Runs of spaces are dropped, and numbers are read with the invariant culture, so the
        // decimal point is a dot.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float a = 0, b = 0;
        bool Number(int i, out float v) { v = 0; return w.Length > i && float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v); }
        // A blank line has no first word and falls to the error; quit is handled in Main.
        switch (w.FirstOrDefault()) {
            case "click" when Number(1, out a) && Number(2, out b): Frame(new Vector3(a, b, 0)); return null;
            case "run" when w.Length > 1 && int.TryParse(w[1], out int n): Run(n); return null;
            case "axis" when Number(1, out a): Input.horizontal = a; return null;
            case "tilt" when Number(1, out a): Input.acceleration = new Vector3(a, 0, 0); return null;
            case "platform" when w.Length > 1 && Enum.TryParse(w[1], out RuntimePlatform platform): Application.platform = platform; return null;
            default: return "error: unknown command or bad number: '" + line + "' (click X Y, run N, axis V, tilt V, platform NAME, quit)";
        }
    }

    // The screen as text.
    public string Show() {
        var s = new StringBuilder("== " + scene + "\n");
        foreach (var (name, r) in GUI.drawn) s.AppendLine($"button {name}: x {r.x} y {r.y} size {r.width}x{r.height}");
        foreach (var t in texts) s.AppendLine($"text {t.gameObject.name}: {t.text}");
        if (scene == "mainMenu") s.AppendLine("car shown: " + menu.thePlayerCar.name);
        else {
            // Heading is the y component of the rotation quaternion, not an angle.
            Transform p = car.thePlayerCar.transform;
            s.AppendLine($"player {car.thePlayerCar.name}: x {p.position.x:F2} z {p.position.z:F2} heading {p.rotation.y:F3}");
            foreach (var o in GameObject.clones.Where(o => o.tag == "enemy" || o.name.StartsWith("myTerrain")))
                s.AppendLine($"{(o.tag == "enemy" ? "enemy" : "road")} {o.name}: z {o.transform.position.z:F1}");
            s.AppendLine("music " + (car.audio.isPlaying ? "playing" : "paused"));
        }
        return s.ToString();
    }

    public static void Main() {
        var host = new Host();
        host.Frame();
        Console.Write(host.Show());
        string line;
        // Input ends at end of stream or at a line that is quit apart from surrounding spaces;
        // after a bad command only the error is printed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.Write(host.Command(line) is string error ? error + "\n" : host.Show());
    }
}
