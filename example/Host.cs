// The host: it does the engine's part for the game's scripts. It builds the scenes (Scenes.cs),
// runs frames on the engine stand-in and feeds the player's input from typed commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class Host
{
    /// <summary>
    /// Commands that need an object named by their argument. Command rejects them before the switch
    /// when no object has that name, so their cases can use target without a null check; "key",
    /// "drag", "wait" and "scene" are not listed and work without a target.
    /// </summary>
    static readonly string[] namedCommands = { "click", "press", "release", "enter", "hit", "show" };

    /// <summary>
    /// Starts the game, then runs one command for each line of standard input until input ends
    /// (ReadLine returns null) or Engine.Quitting becomes true.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        // Quitting is tested before ReadLine, so no further line is read once a frame has set it.
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Registers the build list, loads the start screen and runs its first frame.
    /// </summary>
    public static void Start()
    {
        // Clearing first keeps a repeated Start from listing scenes twice. The build index is the
        // position in this list: the start screen is 0 and Level_01 to Level_35 are 1 to 35.
        Engine.Scenes.Clear();
        Engine.Scenes.Add(("_Start_Screen", StartScreen));
        for (int level = 1; level <= 35; level++)
        {
            // The lambda must capture a per-iteration copy; capturing the shared for variable
            // would make every builder see 36 once the loop ends.
            int number = level;
            Engine.Scenes.Add(("Level_" + number.ToString("D2"), () => Level(number)));
        }
        // No frame is running, so Load builds the scene at once and wakes its behaviours; the
        // Frame after it then runs their Start and one Update.
        SceneManager.LoadScene("_Start_Screen");
        Engine.Frame();
    }

    /// <summary>
    /// Each input command is the input of one frame, which then runs.
    /// </summary>
    public static void Command(string line)
    {
        // Splits at the first run of spaces into at most two trimmed parts, so "click Play Button"
        // gives the name "Play Button". A blank or all-space line gives no words and is ignored.
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        if (words.Length == 0)
        {
            return;
        }
        string argument = words.Length > 1 ? words[1] : "";
        // Matches the exact name against every object in creation order, inactive ones included;
        // the first match wins.
        GameObject target = Engine.Objects.FirstOrDefault(o => o.name == argument);
        // Found before the frame runs and captured by the enter and hit lambdas below.
        GameObject player = GameObject.FindWithTag("Player");
        PointerEventData pointer = new PointerEventData();
        if (namedCommands.Contains(words[0]) && target == null)
        {
            Console.WriteLine("no object named '" + argument + "'");
            return;
        }
        switch (words[0])
        {
            case "click":
                // The click runs as the frame's input, after Start and before Update, on every
                // component of the target that implements the handler interface.
                Engine.Frame(() => Array.ForEach(target.GetComponents<IPointerClickHandler>(), h => h.OnPointerClick(pointer)));
                break;
            case "press":
                Engine.Frame(() => Array.ForEach(target.GetComponents<IPointerDownHandler>(), h => h.OnPointerDown(pointer)));
                break;
            case "release":
                Engine.Frame(() => Array.ForEach(target.GetComponents<IPointerUpHandler>(), h => h.OnPointerUp(pointer)));
                break;
            // Matches only when the argument parses as a KeyCode, case-sensitively; a number also
            // parses, so "key 27" gives Escape. Frame clears keys at its end, so the key is down
            // for this one frame.
            case "key" when Enum.TryParse(argument, out KeyCode key):
                Engine.Frame(() => Engine.PressKey(key));
                break;
            case "enter":
                // The collider is looked up now. The event is sent only if the player exists, the
                // collider is enabled and the target is active in the hierarchy; otherwise the
                // frame runs with no event.
                Collider trigger = target.GetComponent<Collider>();
                Engine.Frame(() =>
                {
                    if (player != null && trigger != null && trigger.enabled && target.activeInHierarchy)
                    {
                        player.SendMessage("OnTriggerEnter", trigger);
                        target.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
                    }
                });
                break;
            case "hit":
                // Unlike enter, this checks neither whether the collider is enabled nor whether
                // the target is active.
                Collider touched = target.GetComponent<Collider>();
                Engine.Frame(() =>
                {
                    if (player != null && touched != null)
                    {
                        player.SendMessage("OnControllerColliderHit", new ControllerColliderHit(touched));
                    }
                });
                break;
            // Invariant culture makes "-935" or "12.5" parse the same under any locale. The panel
            // moves by dx between StartDrag and EndDrag within one frame; dx = -935 is one page
            // width as laid out in Scenes.cs.
            case "drag" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float dx):
                LevelGridSwipe grid = GameObject.Find("LevelGrid")?.GetComponent<LevelGridSwipe>();
                Engine.Frame(() =>
                {
                    if (grid != null)
                    {
                        grid.StartDrag();
                        grid.panel.anchoredPosition = new Vector2(grid.panel.anchoredPosition.x + dx, grid.panel.anchoredPosition.y);
                        grid.EndDrag();
                    }
                });
                break;
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                // Run rounds seconds / FrameTime to a frame count. "wait 1" runs 60 frames, "wait
                // 0.5" runs 30, and "wait 0.005" or a negative value runs none.
                Engine.Run(seconds);
                break;
            case "show":
                // Prints the target's subtree without running a frame.
                Show(target.transform, "");
                break;
            case "scene":
                Scene scene = SceneManager.GetActiveScene();
                Console.WriteLine($"scene {scene.name}, build index {scene.buildIndex}, time {Time.time:0.00}, timeScale {Time.timeScale:0.###}");
                break;
            default:
                // Also reached by key, drag and wait when their argument does not parse.
                Console.WriteLine("unknown command '" + line.Trim() + "'");
                break;
        }
    }

    /// <summary>
    /// Prints depth-first, indenting each child level by two more spaces. It shows activeSelf, so a
    /// child of an inactive parent can still read "active".
    /// </summary>
    static void Show(Transform transform, string indent)
    {
        GameObject gameObject = transform.gameObject;
        // Components for which State returns null are left out of the line.
        string states = string.Join(", ", gameObject.GetComponents<Component>().Select(State).Where(state => state != null));
        Console.WriteLine($"{indent}{gameObject.name} ({(gameObject.activeSelf ? "active" : "inactive")}) {states}");
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i), indent + "  ");
        }
    }

    /// <summary>
    /// Case order matters. TrailRenderer derives from Renderer, so it must come first or trails
    /// would print as renderers.
    /// </summary>
    static string State(Component component)
    {
        switch (component)
        {
            case Text text:
                return "text \"" + text.text + "\"";
            case Image image:
                return $"fillAmount {image.fillAmount:0.###}";
            case Button button:
                return "interactable " + button.interactable;
            case Toggle toggle:
                return "isOn " + toggle.isOn;
            case TrailRenderer trail:
                return "sortingOrder " + trail.sortingOrder;
            case Renderer renderer:
                // Reading material makes the renderer's "(Instance)" copy of an assigned material
                // if none exists yet. With nothing assigned, both values print blank; an emission
                // color never set prints as the default color.
                return $"material {renderer.material?.name} emission {renderer.material?.GetColor("_EmissionColor")}";
            case AudioSource audio:
                return $"clip {audio.clip?.name} volume {audio.volume:0.###} pitch {audio.pitch:0.##} playing {audio.isPlaying}";
            case Animator animator:
                // Null, so printed blank, until Play has been called.
                return "animator " + animator.state;
            case Transform transform:
                return "position " + transform.position;
            default:
                return null;
        }
    }
}
