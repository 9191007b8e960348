// The start: does the engine's part for the game's scripts. It registers scenes 0 to 4, loads
// scene 0 and plays frames while it reads the player's commands from standard input, one a line:
// wait S, tap X, key NAME, click TEXT [N], send OBJ METHOD [ARG], type OBJ TEXT, toggle OBJ on|off,
// enter A B, exit A B, hit A B, net on|off, show, prefs, quit. Settings: GAME_PREFS (PlayerPrefs
// file), GAME_SEED (Random seed), and the game service's GAME_SERVICE_VERSION, _UPDATE, _MESSAGE.
// The device's culture is the process's own (LC_ALL or LANG); the commands read numbers with a dot.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Order matters here: saved prefs and the Random seed must be in place before scene 0 is
    /// built, because the scripts' Awake and Start run during LoadScene and the first Frame and may
    /// read them. A command that throws is printed with a "player:" prefix and the loop goes on.
    /// The loop ends at end of input, on quit, or once a script sets Engine.quit.
    /// </summary>
    static void Main()
    {
        string prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
        if (!string.IsNullOrEmpty(prefs))
            PlayerPrefs.Load(prefs);
        if (int.TryParse(Environment.GetEnvironmentVariable("GAME_SEED"), out int seed))
            UnityEngine.Random.InitState(seed);
        // This must come before Register and LoadScene, because building scene 0 copies the value
        // into the Server's baseurl and a later change would not reach it.
        Scenes.serviceUrl = new GameService().BaseUrl;
        Scenes.Register();
        Engine.LoadScene(0);
        // One frame right after loading runs every script's Start and first Update, so the first
        // command meets a started scene.
        Engine.Frame();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            if (line == "quit")
                break;
            try { Run(Words(line)); }
            catch (Exception e) { Console.WriteLine("player: " + e.Message); }
        }
    }

    /// <summary>
    /// Splits on spaces outside double quotes. Quote marks only switch the mode and are dropped,
    /// and the appended space flushes the last word. Example: click "Play now" 2 gives click, Play
    /// now and 2. Runs of spaces and an empty pair of quotes yield no word.
    /// </summary>
    static List<string> Words(string line)
    {
        List<string> words = new List<string>();
        StringBuilder word = new StringBuilder();
        bool quoted = false;
        foreach (char c in line + " ")
        {
            if (c == '"')
                quoted = !quoted;
            else if (c == ' ' && !quoted)
            {
                if (word.Length > 0)
                    words.Add(word.ToString());
                word.Clear();
            }
            else
                word.Append(c);
        }
        return words;
    }

    /// <summary>
    /// Each case indexes w directly, so a missing argument throws, and Main prints the error
    /// without playing a frame.
    /// </summary>
    static void Run(List<string> w)
    {
        switch (w[0])
        {
            case "wait":
                // Seconds become whole frames: wait 1 gives 1 / 0.02 = 50 frames. The loop stops
                // early once a script sets Engine.quit.
                for (int i = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0 && !Engine.quit; i--)
                    Engine.Frame();
                break;
            case "tap":
                // The frame is played at once because Engine.Frame clears Input at its end, so
                // only that frame's scripts see the tap.
                Input.Tap(float.Parse(w[1], CultureInfo.InvariantCulture));
                Engine.Frame();
                break;
            case "key":
                // The key name is matched against KeyCode without regard to case, so escape and
                // Escape are the same key; an unknown name throws.
                Input.Press(Enum.Parse<KeyCode>(w[1], true));
                Engine.Frame();
                break;
            case "click":
                // The click runs inside the frame after FixedUpdate, where UI events come. Without
                // a count, the first matching button is used.
                Engine.Frame(() => Click(w[1], w.Count > 2 ? int.Parse(w[2]) : 1));
                break;
            case "send":
                Engine.Frame(() => Send(Find(w[1]), w[2], w.Count > 3 ? w[3] : null));
                break;
            case "type":
                // The text is assigned directly and no frame is played. The remaining words are
                // rejoined with single spaces, so only a quoted text keeps its own spacing.
                Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2));
                break;
            case "toggle":
                Find(w[1]).GetComponent<Toggle>().isOn = w[2] == "on";
                break;
            case "enter":
            case "exit":
                // Both objects are looked up before the frame, so a missing one throws to Main and
                // no frame is played.
                GameObject a = Find(w[1]), b = Find(w[2]);
                Engine.Frame(() => Trigger(a, b, w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit"));
                break;
            case "hit":
                GameObject x = Find(w[1]), y = Find(w[2]);
                Engine.Frame(() =>
                {
                    Engine.Message(x, "OnCollisionEnter", new Collision { gameObject = y });
                    Engine.Message(y, "OnCollisionEnter", new Collision { gameObject = x });
                });
                break;
            case "net":
                Application.internetReachability = w[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            case "show":
                foreach (GameObject root in Engine.Roots)
                    Show(root, 0);
                break;
            case "prefs":
                foreach (string line in PlayerPrefs.Lines())
                    Console.WriteLine(line);
                break;
            default:
                Console.WriteLine("player: unknown command " + w[0]);
                break;
        }
    }

    /// <summary>
    /// A pre-order walk that drops a whole subtree as soon as its root is not active in the
    /// hierarchy.
    /// </summary>
    static IEnumerable<GameObject> Active(GameObject g)
    {
        if (!g.activeInHierarchy)
            yield break;
        yield return g;
        for (int i = 0; i < g.transform.childCount; i++)
            foreach (GameObject child in Active(g.transform.GetChild(i).gameObject))
                yield return child;
    }

    static IEnumerable<GameObject> AllActive() { return Engine.Roots.SelectMany(Active); }

    /// <summary>An active object by its name, else by its tag.</summary>
    static GameObject Find(string nameOrTag)
    {
        // Every active object is searched by name first and only then by tag, so an exact name
        // always wins over a tag. Throws when neither matches.
        return AllActive().FirstOrDefault(g => g.name == nameOrTag) ?? AllActive().FirstOrDefault(g => g.tag == nameOrTag)
            ?? throw new Exception("no active object " + nameOrTag);
    }

    static void Click(string text, int n)
    {
        // A button matches when the Text on itself, or on a direct child but not deeper, equals
        // the text exactly. n counts matches in hierarchy order, so click Buy 2 takes the second
        // match; an n of 0 or less skips nothing and takes the first. onClick is invoked directly.
        Button button = AllActive().Select(g => g.GetComponent<Button>()).Where(b => b != null)
            .Where(b => Enumerable.Range(0, b.transform.childCount).Select(i => b.transform.GetChild(i).gameObject).Append(b.gameObject)
                .Any(g => g.GetComponent<Text>() != null && g.GetComponent<Text>().text == text))
            .Skip(n - 1).FirstOrDefault() ?? throw new Exception("no button " + text);
        button.onClick.Invoke();
    }

    static void Send(GameObject target, string method, string arg)
    {
        if (arg == null)
        {
            target.SendMessage(method);
            return;
        }
        // With an argument, the first one-parameter method of that name on the object's scripts
        // decides the conversion. A float parameter turns "2.5" into 2.5 using the invariant
        // culture; when there is no such method, the string is passed as it is.
        Type type = Engine.ParameterType(target, method) ?? typeof(string);
        target.SendMessage(method, type == typeof(string) ? arg : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture));
    }

    static void Trigger(GameObject a, GameObject b, string message)
    {
        // A missing collider is added as a BoxCollider and stays on the object afterwards. If
        // either collider is disabled, no message is sent; otherwise each side receives the
        // other's collider.
        Collider ca = a.GetComponent<Collider>() ?? a.AddComponent<BoxCollider>();
        Collider cb = b.GetComponent<Collider>() ?? b.AddComponent<BoxCollider>();
        if (!ca.enabled || !cb.enabled)
            return;
        Engine.Message(a, message, cb);
        Engine.Message(b, message, ca);
    }

    static void Show(GameObject g, int depth)
    {
        // An inactive object and its whole subtree are left out. Each level indents by two spaces,
        // and attributes appear only when set, such as @ for a non-zero position.
        if (!g.activeInHierarchy)
            return;
        StringBuilder s = new StringBuilder(new string(' ', 2 * depth) + g.name);
        Vector3 p = g.transform.position;
        if (p.x != 0 || p.y != 0 || p.z != 0)
            s.Append(" @" + p);
        // The cast holds because every GameObject in this engine is created with a RectTransform.
        Vector2 anchored = ((RectTransform)g.transform).anchoredPosition;
        if (anchored.x != 0 || anchored.y != 0)
            s.Append(" ^" + new Vector3(anchored.x, anchored.y, 0));
        Text text = g.GetComponent<Text>();
        if (text != null && text.enabled)
            s.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
        if (g.GetComponent<InputField>() != null)
            s.Append(" \"" + g.GetComponent<InputField>().text + "\"");
        Image image = g.GetComponent<Image>();
        if (image != null && image.enabled && image.sprite != null)
            s.Append(" [" + image.sprite.name + "]");
        if (g.GetComponent<Toggle>() != null)
            s.Append(g.GetComponent<Toggle>().isOn ? " on" : " off");
        if (g.GetComponent<Rigidbody>() != null)
            s.Append(" v" + g.GetComponent<Rigidbody>().velocity);
        if (g.GetComponent<Renderer>() != null && g.GetComponent<Renderer>().material.mainTexture != null)
            s.Append(" <" + g.GetComponent<Renderer>().material.mainTexture.name + ">");
        if ((g.GetComponent<AudioSource>() != null && g.GetComponent<AudioSource>().isPlaying) || (g.GetComponent<ParticleSystem>() != null && g.GetComponent<ParticleSystem>().isPlaying))
            s.Append(" (playing)");
        if (g.GetComponent<Animator>() != null && g.GetComponent<Animator>().State != "")
            s.Append(" {" + g.GetComponent<Animator>().State + "}");
        Console.WriteLine(s);
        for (int i = 0; i < g.transform.childCount; i++)
            Show(g.transform.GetChild(i).gameObject, depth + 1);
    }
}
