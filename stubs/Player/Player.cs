// The start of the game: a console program that does the engine's part. It builds the scene the
// game's scripts look up (with the settings of src/Data/settings.json), adds Main (or the
// MonoBehaviour named by --start), runs real-time frames (none while paused) and feeds typed
// commands as input: tap PATH, drag FROM TO [X Y], key F1, wait SECONDS, pause, resume, show PATH,
// quit.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Threading;
using component;
using DG.Tweening;
using game;
using param;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    static readonly Type IMG = typeof(Image), TXT = typeof(Text), BTN = typeof(Button), ANI = typeof(DOTweenAnimation), PS = typeof(ParticleSystem);
    static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

    public static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        string save = "save", start = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--save") save = args[i + 1];
            else if (args[i] == "--platform") Application.platform = args[i + 1] == "Editor" ? RuntimePlatform.WindowsEditor : RuntimePlatform.Android;
            else if (args[i] == "--start") start = args[i + 1];
        }
        Application.persistentDataPath = Path.GetFullPath(save);
        Directory.CreateDirectory(Application.persistentDataPath);
        Application.dataPath = FindSrc();

        var settings = JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.dataPath, "Data", "settings.json"))).RootElement;
        int seats = settings.GetProperty("lvData").GetProperty("seatsMax").GetInt32();
        var cities = BuildPrefabs(settings);
        BuildScene(settings, seats, cities);

        if (start == null)
        {
            GameObject.Find("Main").AddComponent<global::Main>();
        }
        else
        {
            var type = typeof(global::Main).Assembly.GetTypes().First(t => t.Name == start || t.FullName == start);
            new GameObject(type.Name, true).AddComponent(type);
        }
        PlayerLoop.Frame();
        PlayerLoop.SendFocus(true);
        Run();
        PlayerLoop.Quit();
        return 0;
    }

    /// <summary>
    /// The game's Assets folder: the nearest src/ holding Game.csproj, from the working folder up,
    /// else from this program's folder up.
    /// </summary>
    internal static string FindSrc()
    {
        foreach (var from in new[] { Environment.CurrentDirectory, AppContext.BaseDirectory })
        {
            for (var dir = new DirectoryInfo(from); dir != null; dir = dir.Parent)
            {
                string src = Path.Combine(dir.FullName, "src");
                if (File.Exists(Path.Combine(src, "Game.csproj"))) return src;
            }
        }
        throw new DirectoryNotFoundException("src/Game.csproj not found");
    }

    static void Run()
    {
        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = System.Diagnostics.Stopwatch.StartNew();
        double waitUntil = 0;
        while (true)
        {
            double frameStart = clock.Elapsed.TotalSeconds;
            if (frameStart >= waitUntil)
            {
                while (lines.TryTake(out var line))
                {
                    if (line.Trim() == "quit") return;
                    double wait = Execute(line.Trim());
                    if (wait > 0)
                    {
                        waitUntil = frameStart + wait;
                        break;
                    }
                }
                if (frameStart >= waitUntil && lines.IsCompleted) return;
            }
            if (!PlayerLoop.paused) PlayerLoop.Frame();
            int rest = 16 - (int)((clock.Elapsed.TotalSeconds - frameStart) * 1000);
            if (rest > 0) Thread.Sleep(rest);
        }
    }

    /// <summary>
    /// Runs one command; returns the seconds to wait before the next.
    /// </summary>
    static double Execute(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return 0;
        Console.WriteLine("> " + line);
        try
        {
            switch (words[0])
            {
                case "wait":
                    return double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture);
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "pause":
                    PlayerLoop.SendFocus(false);
                    PlayerLoop.SendPause(true);
                    break;
                case "resume":
                    PlayerLoop.SendPause(false);
                    PlayerLoop.SendFocus(true);
                    break;
                case "tap":
                    Tap(Resolve(words[1]));
                    break;
                case "drag":
                    Vector3? at = null;
                    if (words.Length >= 5) at = GameObject.Find("Canvas").transform.position + new Vector3(float.Parse(words[3]), float.Parse(words[4]), 0);
                    Drag(Resolve(words[1]), Resolve(words[2]), at);
                    break;
                case "show":
                    Show(words[1]);
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        return 0;
    }

    /// <summary>
    /// A path from a root object; a step may be a child's index.
    /// </summary>
    static GameObject Resolve(string path)
    {
        var steps = path.Split('/');
        Transform t = PlayerLoop.Roots().FirstOrDefault(r => r.name == steps[0])?.transform;
        for (int i = 1; i < steps.Length && t != null; i++)
        {
            var child = t.Find(steps[i]);
            if (child == null && int.TryParse(steps[i], out int n) && n < t.childCount) child = t.GetChild(n);
            t = child;
        }
        if (t == null) throw new ArgumentException("no object at " + path);
        return t.gameObject;
    }

    /// <summary>
    /// Whether the pointer can hit the object: active, and its graphic takes raycasts there.
    /// </summary>
    static bool Hits(GameObject go, Vector2 at)
    {
        // Only this object and its own Graphic are checked: an object lying on top of it, which
        // would take the hit in Unity's raycast, does not block the pointer here.
        if (!go.activeInHierarchy) return false;
        var g = go.GetComponent<Graphic>();
        return g == null || (g.raycastTarget && g.IsRaycastLocationValid(at, Camera.main));
    }

    static PointerEventData Pointer(GameObject over, Vector3 at)
    {
        var data = new PointerEventData { position = at, pressEventCamera = Camera.main };
        data.pointerCurrentRaycast.gameObject = over;
        data.hovered.Add(over);
        return data;
    }

    static void Tap(GameObject go)
    {
        Vector3 at = go.transform.position;
        if (!Hits(go, at))
        {
            Console.WriteLine("nothing to tap there");
            return;
        }
        var data = Pointer(go, at);
        // Down, up and click are sent in one go with no frame between them; in Unity press and
        // release are normally handled on different frames, so Update runs in between.
        ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, h => h.OnPointerDown(data));
        ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, h => h.OnPointerUp(data));
        ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(go, h => h.OnPointerClick(data));
    }

    static void Drag(GameObject from, GameObject to, Vector3? point)
    {
        if (!Hits(from, from.transform.position))
        {
            Console.WriteLine("nothing to drag there");
            return;
        }
        var data = Pointer(from, from.transform.position);
        var pressed = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(from, h => h.OnPointerDown(data));
        Vector3 at = point ?? to.transform.position;
        data.position = at;
        data.pointerCurrentRaycast.gameObject = Hits(to, at) ? to : null;
        data.hovered[0] = to;
        ExecuteEvents.ExecuteHierarchy<IPointerEnterHandler>(to, h => h.OnPointerEnter(data));
        // A single OnDrag is sent, with no OnBeginDrag before it and no OnDrop on the target,
        // unlike Unity's input module, which sends begin drag and drags over several frames, then
        // on release pointer up, drop and end drag.
        ExecuteEvents.ExecuteHierarchy<IDragHandler>(from, h => h.OnDrag(data));
        ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(pressed ?? from, h => h.OnPointerUp(data));
        ExecuteEvents.ExecuteHierarchy<IEndDragHandler>(from, h => h.OnEndDrag(data));
        ExecuteEvents.ExecuteHierarchy<IPointerExitHandler>(to, h => h.OnPointerExit(data));
    }

    /// <summary>
    /// Prints the object's active state and the text of every active Text under it.
    /// </summary>
    static void Show(string path)
    {
        var go = Resolve(path);
        Console.WriteLine("[show] " + path + " active=" + go.activeInHierarchy);
        foreach (var text in go.GetComponentsInChildren<Text>())
        {
            string name = text.name;
            for (var t = text.transform.parent; t != null; t = t.parent) name = t.name + "/" + name;
            Console.WriteLine("[show] " + name + " \"" + text.text + "\"");
        }
    }

    static GameObject Node(Transform parent, string path, params Type[] types)
    {
        Transform t = parent;
        foreach (var step in path.Split('/'))
        {
            var next = t.Find(step);
            if (next == null)
            {
                next = new GameObject(step, true).transform;
                next.SetParent(t, false);
            }
            t = next;
        }
        foreach (var type in types) t.gameObject.AddComponent(type);
        return t.gameObject;
    }

    static GameObject Hidden(Transform parent, string path, params Type[] types)
    {
        var go = Node(parent, path, types);
        go.SetActive(false);
        return go;
    }

    static void Fill(Component c, JsonElement values)
    {
        foreach (var p in values.EnumerateObject())
        {
            var f = c.GetType().GetField(p.Name);
            f.SetValue(c, p.Value.Deserialize(f.FieldType, json));
        }
    }

    static GameObject Prefab(string path, params Type[] types)
    {
        var go = new GameObject(path.Split('/').Last(), true);
        foreach (var type in types) go.AddComponent(type);
        Resources.Register(path, go);
        return go;
    }

    /// <summary>
    /// The prefabs and art that Resources is asked for; returns the cities' canvas points.
    /// </summary>
    internal static Vector3[] BuildPrefabs(JsonElement settings)
    {
        Prefab("Prefab/runningShip", IMG, typeof(TrailRenderer));
        Prefab("Prefab/fill", IMG);
        Node(Prefab("Prefab/feiFace").transform, "face", IMG, ANI);
        Node(Prefab("Prefab/ani/comboShip").transform, "eft", PS);
        Prefab("Prefab/ani/timesAni1", IMG);
        Prefab("Prefab/ani/timesAni2", TXT);
        Node(Prefab("Prefab/ani/shipMoneyAni").transform, "eft", PS);
        Prefab("Prefab/ani/chest", IMG);
        Prefab("Prefab/ani/openSeatAni", typeof(DelaySuicide)).GetComponent<DelaySuicide>().delay = 0.5f;
        Prefab("Prefab/ani/giftAni", typeof(DelaySuicide)).GetComponent<DelaySuicide>().delay = 0.5f;
        for (int i = 1; i <= 3; i++) Prefab("Prefab/newbie/newbie" + i, IMG);

        // The trade roads: an ellipse of waypoints around the harbour, in world (screen) points.
        var center = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        var path = Prefab("Prefab/shipPath", typeof(DOTweenPath)).GetComponent<DOTweenPath>();
        for (int i = 0; i < 22; i++)
        {
            double a = Math.PI * 2 * i / 22;
            path.wps.Add(center + new Vector3((float)(280 * Math.Cos(a)), (float)(350 + 180 * Math.Sin(a)), 0));
        }
        foreach (var ship in settings.GetProperty("shipData").GetProperty("shipList").EnumerateArray())
        {
            int id = ship.GetProperty("id").GetInt32();
            Resources.Register("ship/ship_" + id, new Sprite { name = "ship_" + id });
            Resources.Register("ship/shipNO_" + id.ToString("00"), new Sprite { name = "shipNO_" + id.ToString("00") });
        }
        return new[] { 0, 5, 8, 13, 17, 19 }.Select(i => path.wps[i] - center).ToArray();
    }

    internal static void BuildScene(JsonElement settings, int seats, Vector3[] cities)
    {
        new GameObject("Main Camera").AddComponent<Camera>();

        var data = new GameObject("Data").transform;
        foreach (var (name, type) in new[] { ("shipData", typeof(ShipData)), ("lvData", typeof(LvData)), ("varData", typeof(VarData)) })
        {
            Fill(Node(data, name, type).GetComponent(type), settings.GetProperty(name));
        }
        foreach (var ship in GameObject.Find("shipData").GetComponent<ShipData>().shipList)
        {
            ship.res = Resources.Load<Sprite>("ship/ship_" + ship.id);
        }

        var main = new GameObject("Main");
        var panda = settings.GetProperty("panda");
        var pandaGo = new GameObject(panda.GetProperty("name").GetString());
        pandaGo.transform.SetParent(main.transform);
        pandaGo.AddComponent<Panda>().tips = panda.GetProperty("tips").GetString();

        var canvasGo = new GameObject("Canvas", true);
        canvasGo.AddComponent<Canvas>();
        var c = canvasGo.transform;
        c.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        Hidden(c, "fullMoney", IMG);
        Node(c, "setup/menu/menuBtn", IMG, BTN);
        Hidden(c, "setup/black", IMG, BTN);
        for (int i = 0; i < 3; i++)
        {
            Node(c, "setup/menu/lang/tab" + i, IMG, BTN, typeof(SpritePicker));
            Node(c, "setup/menu/lang/tab" + i + "/txt", TXT, typeof(ColorPicker));
        }
        Node(c, "setup/menu/ads/ad0", IMG, BTN);
        foreach (var n in new[] { "langTxt", "adTxt", "gameTxt", "rankTxt", "exitTxt", "shardTxt" }) Node(c, "setup/menu/open/" + n, TXT);
        foreach (var n in new[] { "langBtn", "gameBtn", "exitBtn", "shardBtn", "rankBtn", "voiceBtn" }) Node(c, "setup/menu/open/" + n, IMG, BTN);
        Node(c, "setup/menu/open/voiceBtn/open", IMG);
        Node(c, "setup/menu/open/voiceBtn/close", IMG);

        Node(c, "allMoney", ANI);
        Node(c, "allMoney/txt", TXT);
        Node(c, "perMoney", ANI);
        Node(c, "perMoney/txt", TXT);
        Node(c, "buyG", IMG).transform.localPosition = new Vector3(0, -560, 0);
        Node(c, "buyG/buy1Btn", IMG, BTN);
        Node(c, "buyG/buy1Btn/buy1Txt", TXT);
        Node(c, "buyG/mallBtn", IMG, BTN).transform.localPosition = new Vector3(-250, 0, 0);
        Node(c, "panels/alert/bg", IMG, ANI);
        Node(c, "panels/alert/bg/txt", TXT);
        Node(c, "lvTxt", TXT);
        ((RectTransform)Node(c, "exp", IMG).transform).sizeDelta = new Vector2(400, 20);
        Node(c, "addTxt", TXT, ANI);
        Node(c, "fullEft", PS);
        Node(c, "addNumMoney", ANI);
        Node(c, "spdBtn/btn", IMG, BTN, ANI);
        Node(c, "spdBtn/btn/video", IMG);
        Node(c, "spdBtn/cdBg", IMG);
        Resolve("Canvas/spdBtn").SetActive(false);
        Hidden(c, "spdTxt", TXT);
        Node(c, "recycle", IMG).transform.localPosition = new Vector3(280, -560, 0);
        Node(c, "recycleEft", PS);

        var panel = Node(c, "shipFewPanel").transform;
        panel.localPosition = new Vector3(-200, -200, 0);
        for (int i = 0; i < seats; i++)
        {
            foreach (var n in new[] { "bg", "hit", "icon", "ani", "face", "lv" }) Node(panel, i + "/" + n, IMG);
        }
        for (int i = 0; i < cities.Length; i++) Node(c, "city/" + i, IMG).transform.localPosition = cities[i];
        Node(c, "road", IMG).transform.localPosition = new Vector3(0, 350, 0);
        foreach (var n in new[] { "roadFaceGroup", "unloadParent", "shipMoneyGroup", "timesMoneyGroup/txtG", "timesMoneyGroup/iconG", "flyFaceGroup" }) Node(c, n);

        foreach (var n in new[] { "ship", "ship2", "closeBtn", "btn1", "btn2", "shardBtn" }) Node(c, "panels/newShipUI/" + n, IMG, BTN);
        foreach (var n in new[] { "nameTxt", "btn2/txt", "shardTxt" }) Node(c, "panels/newShipUI/" + n, TXT);
        Node(c, "panels/lvUpUI/btn", IMG, BTN);
        Node(c, "panels/lvUpUI/shardBtn", IMG, BTN);
        foreach (var n in new[] { "nameTxt", "group/ship/numTxt", "money/moneyTxt", "shardTxt" }) Node(c, "panels/lvUpUI/" + n, TXT);
        Node(c, "panels/lvUpUI/group/seat", IMG);
        Node(c, "panels/mall/closeBtn", IMG, BTN);
        Node(c, "panels/mall/moneyTxt", TXT);
        Node(c, "panels/mall/shipGroup/view/content/group/0/lockBtn", IMG);
        Node(c, "panels/mall/shipGroup/view/content/group/0/buyBtn", IMG, BTN);
        Node(c, "panels/mall/shipGroup/view/content/group/0/adBtn", IMG, BTN);
        foreach (var n in new[] { "lvTxt", "moneyTxt", "adTxt" }) Node(c, "panels/mall/shipGroup/view/content/txtGroup/0/" + n, TXT);
        foreach (var n in new[] { "ship", "lv", "shipLock" }) Node(c, "panels/mall/shipGroup/view/content/shipGroup/0/" + n, IMG);
        foreach (var n in new[] { "moneyTxt", "nameTxt" }) Node(c, "panels/offlineProfitUI/" + n, TXT);
        foreach (var n in new[] { "closeBtn", "btn2" }) Node(c, "panels/offlineProfitUI/" + n, IMG, BTN);
        foreach (var n in new[] { "closeBtn", "plats/fb", "plats/google" }) Node(c, "panels/signUI/" + n, IMG, BTN);
        foreach (var n in new[] { "newShipUI", "lvUpUI", "mall", "offlineProfitUI", "signUI" }) Resolve("Canvas/panels/" + n).SetActive(false);
        Node(c, "adsBlocker/txt", TXT);
        Node(c, "adsBlocker/closeBtn", IMG, BTN);
        Hidden(c, "spdAni", IMG);
    }
}
