using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays Unity's part. Loads StartScene, creates what each scene holds when it loads,
/// runs frames and reads typed lines (tap, call, add, press, drag, release, key, wait, screen, quit).
/// </summary>
public static class Program
{
    const float FRAME = 1f / 30f;
    static readonly Assembly game = typeof(StartPageView).Assembly;

    public static void Main()
    {
        // EventLoader's events address is pointed at this machine unless the setting says otherwise.
        if (Environment.GetEnvironmentVariable("WWW_REDIRECT") == null)
        {
            Environment.SetEnvironmentVariable("WWW_REDIRECT", "https://config.example/league/=http://127.0.0.1:8090/");
        }
        // A script's exception is logged and the game goes on, as in Unity.
        Engine.onException = report;
        SceneManager.sceneLoaded += (scene, mode) => onSceneLoaded(scene.name);
        SceneManager.LoadScene("StartScene");
        Engine.Frame(FRAME);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // a note after a command begins with " #"
            int note = line.IndexOf(" #");
            line = (note < 0 ? line : line.Substring(0, note)).Trim();
            if (line.Length == 0 || line.StartsWith("#")) { continue; }
            Console.WriteLine("> " + line);
            if (line == "quit") { break; }
            try
            {
                run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                Engine.Frame(FRAME);
            }
            catch (Exception e) { report(e.InnerException ?? e); }
        }
    }

    static void report(Exception e)
    {
        Console.WriteLine("! " + e.GetType().Name + ": " + e.Message);
    }

    // What each scene file would hold.
    static void onSceneLoaded(string scene)
    {
        Console.WriteLine("[scene " + scene + "]");
        if (scene == "StartScene")
        {
            foreach (Type t in new[] { typeof(GPlayService), typeof(EventLoader), typeof(SoundManager) })
            {
                if (findLive(t) != null) { continue; }
                GameObject go = new GameObject(t.Name);
                go.AddComponent(t);
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            StartPageView.create();
        }
        else if (scene == "LeagueScene")
        {
            new GameObject("LeagueSession").AddComponent<LeagueSession>();
        }
        else if (scene == "KickScene")
        {
            GameObject cam = sceneObject("Main Camera", "MainCamera");
            cam.transform.position = new Vector3(0, 20, -20);
            cam.transform.rotation = Quaternion.Euler(45, 0, 0);
            cam.GetComponent<Camera>();
            GameObject ground = sceneObject("ground", null);
            ground.layer = LayerMask.NameToLayer("ground");
            ground.GetComponent<BoxCollider>();
            GameObject ball = sceneObject("ball", "ball");
            ball.GetComponent<Rigidbody>();
            GameObject door = sceneObject("door", "door");
            door.GetComponent<Door>();
            sceneObject("DragBallDirection", null).GetComponent<DragBallDirtection>().ball = ball;
            sceneObject("UICamera", null).GetComponent<UICamera>();
            sceneObject("CheckIsGameOver", null).GetComponent<CheckIsGameOver>();
            sceneObject("InitScene", null).GetComponent<InitScene>().enableCam = cam;
            sceneObject("GameSession", null).GetComponent<GameSession>();
            // the pitch builder with its four ground prefabs (an inspector array)
            sceneObject("PitchGround", null).GetComponent<PitchGround>().grounds = new[] { 1, 2, 3, 4 }.Select(i => Resources.Load<GameObject>("prefabs/ground" + i)).ToArray();
            // the pause button, the distance label, the tutorials' finger, text and images, the drag camera
            sceneObject("PauseBtn", null).GetComponent<PauseBtn>();
            DisTxt dis = sceneObject("DisTxt", null).GetComponent<DisTxt>();
            dis.ball = ball;
            dis.door = door;
            sceneObject("DragBallTuto", null).GetComponent<DragBallTuto>();
            sceneObject("DragTutoUI", null).GetComponent<DragTutoUI>();
            sceneObject("ImageTutoActivator", null).GetComponent<ImageTutoActivator>();
            sceneObject("DragDirectionCam", null).GetComponent<DragDirectionCam>();
            // the kick scene's league session (PauseBtn reads it), unless a practice kept the league's:
            // disabled, it opens no hub
            if (LeagueSession.instance == null)
            {
                new GameObject("LeagueSession").AddComponent<LeagueSession>().enabled = false;
            }
        }
    }

    // A scene object is wired as a prefab instance is: a placeholder that holds what is asked of it.
    static GameObject sceneObject(string name, string tag)
    {
        GameObject go = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(name));
        go.name = name;
        if (tag != null) { go.tag = tag; }
        return go;
    }

    static void run(string[] w)
    {
        switch (w[0])
        {
            case "tap":
                {
                    // View@text: the live View that shows the text (a row of a list)
                    string[] v = w[1].Split('@');
                    Component c = findLive(game.GetType(v[0]), v.Length > 1 ? v[1] : null);
                    if (c == null) { Console.WriteLine("! no live " + w[1]); return; }
                    invoke(c.GetType(), c, w[2], w.Skip(3).ToArray());
                    break;
                }
            case "call":
                {
                    int dot = w[1].LastIndexOf('.');
                    invoke(game.GetType(w[1].Substring(0, dot)), null, w[1].Substring(dot + 1), w.Skip(2).ToArray());
                    break;
                }
            case "add":
                {
                    // Held as a scene object: its inspector fields and the components beside it wired;
                    // or put beside a live component (add DebugLeague LeagueMainView: on the hub's object).
                    Component host = w.Length > 2 ? findLive(game.GetType(w[2])) : null;
                    if (w.Length > 2 && host == null) { Console.WriteLine("! no live " + w[2]); return; }
                    (host != null ? host.gameObject : sceneObject(w[1], null)).AddComponent(game.GetType(w[1]));
                    break;
                }
            case "press":
            case "drag": mouse(w, true); break;
            case "release": mouse(w, false); break;
            case "key":
                KeyCode k = Enum.Parse<KeyCode>(w[1]);
                Input.SetKey(k, true);
                Engine.Frame(FRAME);
                Input.SetKey(k, false);
                break;
            case "wait":
                // A frame also lets a millisecond pass, so the game's worker threads keep up.
                for (float t = float.Parse(w[1]); t > 0; t -= FRAME) { Engine.Frame(FRAME); Thread.Sleep(1); }
                break;
            case "screen":
                // Looked up among live components: GetComponent on a placeholder would add one.
                Dictionary<GameObject, string> texts = new Dictionary<GameObject, string>();
                foreach (Text x in Engine.AllObjects().OfType<Text>().Where(x => !string.IsNullOrEmpty(x.text))) { texts[x.gameObject] = "\"" + x.text + "\""; }
                // an image the code coloured (the energy bar's pips) shows its colour
                foreach (Image x in Engine.AllObjects().OfType<Image>().Where(x => !x.color.Equals(Color.white))) { texts.TryAdd(x.gameObject, $"#{(int)(x.color.r * 255):X2}{(int)(x.color.g * 255):X2}{(int)(x.color.b * 255):X2}"); }
                foreach (GameObject go in Engine.AllObjects().OfType<GameObject>().Where(g => g.transform.parent == null && g.activeInHierarchy))
                {
                    printTree(go.transform, go.name, texts);
                }
                break;
            case "pos":
                // where each active moving body stands (the ball, the players)
                foreach (Rigidbody rb in Engine.AllObjects().OfType<Rigidbody>().Where(r => r.gameObject.activeInHierarchy)) { Console.WriteLine("  " + rb.name + " " + rb.transform.position); }
                break;
            default:
                Console.WriteLine("! unknown command " + w[0]);
                break;
        }
    }

    static void mouse(string[] w, bool held)
    {
        Input.SetMousePosition(new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0));
        Input.SetMouseButton(0, held);
    }

    // Each active root, and each active object below it that shows a text or a colour.
    static void printTree(Transform t, string path, Dictionary<GameObject, string> texts)
    {
        if (!t.gameObject.activeInHierarchy) { return; }
        bool hasText = texts.TryGetValue(t.gameObject, out string text);
        if (hasText || t.parent == null) { Console.WriteLine("  " + path + (hasText ? " " + text : "")); }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            printTree(c, path + "/" + c.name, texts);
        }
    }

    static Component findLive(Type t, string text = null)
    {
        if (t == null) { return null; }
        return Engine.AllObjects().OfType<Component>().LastOrDefault(c => c != null && t.IsInstanceOfType(c) && c.gameObject.activeInHierarchy
            && (text == null || c.GetComponentsInChildren<Text>().Any(x => x.text.Contains(text))));
    }

    static void invoke(Type t, object target, string name, string[] args)
    {
        BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance);
        MethodInfo m = t.GetMethods(f).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length)
            ?? t.GetMethods(f).First(x => x.Name == name && x.GetParameters().Count(p => !p.IsOptional) <= args.Length);
        ParameterInfo[] ps = m.GetParameters();
        object[] values = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            values[i] = i < args.Length ? convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
        }
        object result = m.Invoke(target, values);
        if (m.ReturnType != typeof(void)) { Console.WriteLine("= " + (result ?? "null")); }
    }

    static object convert(string s, Type t)
    {
        if (s == "null") { return null; }
        if (t.IsEnum) { return Enum.Parse(t, s); }
        if (typeof(Delegate).IsAssignableFrom(t)) { return null; }
        return Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
    }
}
