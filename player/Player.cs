/*
 * Drives the game from text commands. The constructor points the engine's output and scene-setup
 * hook here, then boots "Splash". Each Run turns one command into engine input plus a run of
 * frames, and says whether to go on. Clicks and drag points are matched by name against OnScreen,
 * which lists the active rendered objects an enabled camera sees; a named point becomes screen
 * pixels through that camera. SetUpScene builds a scene's objects whenever the engine loads one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the engine's part: boots the scene "Splash", sets up each scene's objects when the game
/// loads it, runs frames and takes typed commands. The tests drive the game through it too.
/// </summary>
public class Player
{
    const int FRAMES_PER_SECOND = 30;
    readonly TextWriter m_output;

    public Player(TextWriter output)
    {
        m_output = output;
        Engine.Out = output;
        // Must come before Boot, which builds the first scene through this hook at once.
        Engine.SceneSetup = SetUpScene;
        Engine.Boot("Splash");
    }

    /// <summary>Runs one command; false once the player stops (quit, or the game quit).</summary>
    public bool Run(string command)
    {
        // Splitting into at most two parts keeps the spaces in the argument, so "click Back To
        // Main Menu Button" names the whole object.
        string[] words = command.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "": return true;
            case "quit": return false;
            case "show": Show(); return true;
            // Seconds become frames at 30 a second, so "wait 1.5" runs 45 frames. The number is
            // read in the invariant culture, with a dot for decimals.
            case "wait": Frames((int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) * FRAMES_PER_SECOND)); return !Engine.QuitRequested;
            case "click":
                // With several objects of that name, the first listed wins. Tap only queues the
                // object; the next frame sends it OnMouseUpAsButton, and only if it has a
                // collider.
                GameObject target = OnScreen().FirstOrDefault(o => o.name == argument);
                if (target == null) { m_output.WriteLine("no " + argument + " on screen"); return true; }
                Engine.Tap(target);
                break;
            case "key":
                if (argument != "escape") { m_output.WriteLine("unknown key " + argument); return true; }
                Engine.PressKey(KeyCode.Escape);
                break;
            // This only marks the level as pending; the engine swaps scenes at the end of the
            // first frame run below.
            case "load": Application.LoadLevel(argument); break;
            case "drag":
                List<Vector2?> points = argument.Split('>').Select(p => Point(p.Trim())).ToList();
                if (points.Contains(null)) return true;
                Drag(points.Select(p => p.Value).ToList());
                break;
            default: m_output.WriteLine("unknown command " + words[0]); return true;
        }
        // One frame handles the input, then a second's worth (30 frames) runs for what it sets
        // going; Frames stops early if the game quits.
        Frames(1 + FRAMES_PER_SECOND);
        return !Engine.QuitRequested;
    }

    void Frames(int count)
    {
        for (int i = 0; i < count && !Engine.QuitRequested; i++) Engine.RunFrame();
    }

    /// <summary>A finger put down on the first point, moved over each next one (through the free space between), then lifted.</summary>
    void Drag(List<Vector2> points)
    {
        // Each Touch runs one frame, so n points take 3 + 2(n - 1) frames. Example: "0,0 > 100,40"
        // sends Began and Stationary at (0, 0), Moved to the midpoint (50, 20) and Moved on to
        // (100, 40), each with delta (50, 20), then Ended.
        Touch(TouchPhase.Began, points[0], points[0]);
        Touch(TouchPhase.Stationary, points[0], points[0]);
        for (int i = 1; i < points.Count; i++)
        {
            var middle = new Vector2((points[i - 1].x + points[i].x) / 2, (points[i - 1].y + points[i].y) / 2);
            Touch(TouchPhase.Moved, points[i - 1], middle);
            Touch(TouchPhase.Moved, middle, points[i]);
        }
        Touch(TouchPhase.Ended, points[points.Count - 1], points[points.Count - 1]);
        // Without this, the Ended touch would stay in Input for every later frame.
        Engine.ReleaseTouch();
    }

    void Touch(TouchPhase phase, Vector2 from, Vector2 to)
    {
        Engine.SetTouch(new Touch { phase = phase, position = to, deltaPosition = new Vector2(to.x - from.x, to.y - from.y) });
        Engine.RunFrame();
    }

    /// <summary>A point is an on-screen object's name or "x,y" in screen pixels.</summary>
    Vector2? Point(string point)
    {
        string[] xy = point.Split(',');
        // Coordinates are tried first, so a name that parses as "x,y" is taken as a position.
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            return new Vector2(x, y);
        GameObject target = OnScreen().FirstOrDefault(o => o.name == point);
        if (target == null)
        {
            m_output.WriteLine("no " + point + " on screen");
            return null;
        }
        // First cannot come up empty: OnScreen keeps only objects that some camera from Cameras
        // sees. The depth is dropped.
        Vector3 screen = Cameras().First(c => c.Sees(target.transform.position)).WorldToScreenPoint(target.transform.position);
        return new Vector2(screen.x, screen.y);
    }

    static IEnumerable<Camera> Cameras()
    {
        return Engine.SceneObjects.Where(o => o.activeInHierarchy).Select(o => o.camera).Where(c => c != null && c.enabled);
    }

    /// <summary>Active objects whose renderer is shown, inside an active camera's view and not turned edge-on.</summary>
    static IEnumerable<GameObject> OnScreen()
    {
        List<Camera> cameras = Cameras().ToList();
        return Engine.SceneObjects.Where(o => o.activeInHierarchy && o.renderer != null && o.renderer.enabled
            && !Engine.IsEdgeOn(o.transform)
            && cameras.Any(c => c.Sees(o.transform.position))).ToList();
    }

    /// <summary>
    /// Prints one line per on-screen object: its name, its TextMesh text quoted without line
    /// breaks, the renderer's texture or material name in brackets, any non-white colour, and
    /// "(disabled)" for a disabled UIButton. The labels the last OnGUI drew follow. The renderer is
    /// never null here, as OnScreen requires one.
    /// </summary>
    void Show()
    {
        m_output.WriteLine(Application.loadedLevelName);
        foreach (GameObject o in OnScreen())
        {
            TextMesh text = o.GetComponent<TextMesh>();
            UIButton button = o.GetComponent<UIButton>();
            m_output.WriteLine("  " + o.name
                + (text != null && !string.IsNullOrEmpty(text.text) ? " \"" + text.text.Replace("\n", string.Empty) + "\"" : string.Empty)
                + (o.renderer.Shows != string.Empty ? " [" + o.renderer.Shows + "]" : string.Empty)
                + o.renderer.ShowsColor
                + (button != null && !button.enabled ? " (disabled)" : string.Empty));
        }
        foreach (string label in Engine.GuiLabels) m_output.WriteLine("  " + label);
    }

    static GameObject Camera(string name)
    {
        var camera = new GameObject(name);
        // With the camera's size of 1.6875 on a 320 by 480 screen, each pixel is 0.00703125 units.
        // The camera sees 1.125 units either side and 1.6875 above and below, and only what lies
        // at z above -10, so scene objects sit near y -9000 with z of 0 or more.
        camera.transform.position = new Vector3(0, -9000, -10);
        camera.AddComponent<Camera>();
        return camera;
    }

    static GameObject Button(string name, Transform parent, float x, float y)
    {
        var button = new GameObject(name);
        button.transform.parent = parent;
        button.transform.localPosition = new Vector3(x, y, 0);
        // Physics.RaycastAll takes the world scale as the box, so under unscaled parents a press
        // hits within 0.25 of the button's x and 0.125 of its y. Engine.Tap needs the collider
        // too.
        button.transform.localScale = new Vector3(0.5f, 0.25f, 1);
        button.AddComponent<Renderer>();
        button.AddComponent<BoxCollider>();
        button.AddComponent<UIButton>();
        return button;
    }

    /// <summary>Scenes are engine content: this sets up what each one holds.</summary>
    static void SetUpScene(string scene)
    {
        // This runs while the engine is setting up, so the components added here get Awake only
        // after the whole scene is built, by which time the fields set after AddComponent are in
        // place. A scene not listed gets nothing, not even a camera.
        switch (scene)
        {
            case "Splash":
                Camera("Main Camera");
                GameMgr manager = new GameObject("Game Manager").AddComponent<GameMgr>();
                manager.buttonClickedSFX = Resources.Load("Audio/SFX/Button Click") as AudioClip;
                manager.gameBGM = Resources.Load("Audio/BGM/Game BGM") as AudioClip;
                SetUpAchievementManager();
                var splash = new GameObject("Splash");
                splash.transform.position = new Vector3(0, -9000, 0);
                splash.AddComponent<Renderer>();
                splash.AddComponent<DORRITORSplashAnimator>();
                splash.AddComponent<SplashTimer>();
                break;
            case "Main Menu":
                Camera("Main Camera");
                var title = new GameObject("Title");
                title.transform.position = new Vector3(0, -8998.9f, 1);
                title.AddComponent<Renderer>();
                MainTitleLocalize localize = title.AddComponent<MainTitleLocalize>();
                // Each public Material field gets its own material named after the field: a field
                // X_Material gets one named "Title X".
                foreach (var field in typeof(MainTitleLocalize).GetFields().Where(f => f.FieldType == typeof(Material)))
                    field.SetValue(localize, new Material { name = "Title " + field.Name.Replace("_Material", string.Empty) });
                var backdrop = new GameObject("Backdrop");
                backdrop.transform.position = new Vector3(0, -9000, 5);
                backdrop.AddComponent<Renderer>();
                backdrop.AddComponent<BackDropResizer>();
                break;
            case "Level Select":
            case "In-Game":
                Camera("Main Camera");
                break;
            case "New Achievements Screen":
                Camera("Main Camera");
                var pages = new GameObject("Achievement Pages");
                pages.AddComponent<AchievementPageSwitcher>().achievementPages = Enumerable.Range(1, 3)
                    .Select(i => Resources.Load("Prefabs/UI/Achievement Page " + i) as GameObject).ToArray();
                var buttons = new GameObject("Achievement Screen Buttons");
                buttons.transform.position = new Vector3(0, -9000, 0);
                buttons.AddComponent<UIGroup>();
                // The three buttons form a row 1.45 below the camera's centre, at x -0.75, 0 and
                // 0.75, within the 1.125 it sees either side. Each registers on Start as
                // "Achievement Screen Buttons/" plus its name.
                Button("Previous Achievement Page Button", buttons.transform, -0.75f, -1.45f);
                Button("Back To Main Menu Button", buttons.transform, 0, -1.45f);
                Button("Next Achievement Page Button", buttons.transform, 0.75f, -1.45f);
                break;
            case "Achievement Screen":
                Camera("Achievement Camera");
                new GameObject("Achievements Panel").AddComponent<InitAchievements>();
                break;
        }
    }

    /// <summary>The achievement manager with the panel its fields name: the camera, which scrolls, holding the group with the exit button and the backdrop.</summary>
    static void SetUpAchievementManager()
    {
        // Through the parenting, ACH_CAMERA lands at (0, -9000, -10) like the main camera, and the
        // group (z 0.5) and backdrop (z 2) move with it. The exit button, under ACH_GROUP,
        // registers as "ACH_GROUP/ACH_Exit".
        var manager = new GameObject("Achievement Manager");
        manager.transform.position = new Vector3(0, -9000, 0);
        manager.AddComponent<Achievements>();
        manager.AddComponent<PopulateAchievements>();
        AchievementManager achievementManager = manager.AddComponent<AchievementManager>();
        var camera = new GameObject("ACH_CAMERA");
        camera.transform.parent = manager.transform;
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        achievementManager.m_CAMERA = camera.AddComponent<UICamera>();
        DisplayAchievements display = camera.AddComponent<DisplayAchievements>();
        var group = new GameObject("ACH_GROUP");
        group.transform.parent = camera.transform;
        group.transform.localPosition = new Vector3(0, 0, 0.5f);
        achievementManager.m_GROUP = group.AddComponent<UIGroup>();
        achievementManager.m_EXIT = Button("ACH_Exit", group.transform, 0.75f, 1.45f).GetComponent<UIButton>();
        var backdrop = new GameObject("ACH_BG");
        backdrop.transform.parent = camera.transform;
        backdrop.transform.localPosition = new Vector3(0, 0, 2);
        backdrop.AddComponent<Renderer>();
        achievementManager.m_BG = backdrop.AddComponent<UIImage>();
        achievementManager.audclip_SFX = Resources.Load("Audio/SFX/Button Click") as AudioClip;
        display.ACH_PREFAB = (Resources.Load("Prefabs/UI/Achievement Row") as GameObject).GetComponent<UIGroup>();
        display.LOCK_ICON = Resources.Load("Textures/UI/Images/lock") as Texture;
        display.UNLOCK_ICON = Resources.Load("Textures/UI/Images/unlock") as Texture;
    }
}
