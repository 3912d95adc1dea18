// The example host: registers the game's scenes with the engine stand-in, loads MainScene and
// plays the game from commands read from standard input, one a line (see README.md).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns one text command at a time into calls on the current scene's objects. Each command reads
/// what the most recently built scene left in the Scenes tables and fields. Most commands then
/// advance the engine with Host.Frame or Host.Run, so scripts react before the next command is
/// read.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Both the current thread and threads created later use the invariant culture, so the
        // floats printed by Show use '.' as the decimal point on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The flag can appear anywhere in the arguments. MainScene copies it into
        // GameManager.resetSavedData each time that scene is built.
        Scenes.ResetSavedData = args.Contains("--reset");
        // Register has to run before LoadFirst, because LoadFirst looks up "MainScene" among the
        // registered scene builders.
        Scenes.Register();
        Host.LoadFirst("MainScene");
        string line;
        // ReadLine returns null at end of input, which ends the program. Blank lines are skipped,
        // and Run only ever receives trimmed, non-blank text.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) Run(line.Trim());
        }
    }

    public static void Run(string line)
    {
        Console.WriteLine("> " + line);
        // RemoveEmptyEntries keeps runs of spaces from producing empty words. words[0] exists only
        // because Main never passes a blank line.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Everything after the command word is joined back with single spaces, so "click level 3"
        // gives the argument "level 3".
        string argument = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "click": Click(argument); break;
            case "hold": Press(argument, true); break;
            case "release": Press(argument, false); break;
            case "key":
                // For example, "key Space down" presses the key. Any third word other than "down"
                // releases it, and one frame follows either way.
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                if (words[2] == "down") Host.PressKey(key); else Host.ReleaseKey(key);
                Host.Frame();
                break;
            case "wait": Host.Run(Number(words[1])); break;
            case "pose": Pose(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4])); break;
            // The body's collider is delivered to the Finish object's trigger handler, as if the
            // bike had reached the finish wall at x = 400.
            case "finish": Scenes.Finish.SendMessage("OnTriggerEnter2D", Tagged("BikeEngine").GetComponent<Collider2D>()); break;
            // Only the first RiderObstacleCollisionDetection under the rider receives the message,
            // and the collision it carries is with the rock's collider.
            case "crash": Tagged("Rider").GetComponentsInChildren<RiderObstacleCollisionDetection>()[0].SendMessage("OnCollisionEnter2D", new Collision2D(Scenes.Obstacle.GetComponent<Collider2D>())); break;
            // Only the first FixedJoint2D found under the rider is broken.
            case "break": Host.BreakJoint(Tagged("Rider").GetComponentsInChildren<FixedJoint2D>()[0]); break;
            case "scroll": Scenes.PageScroll.verticalNormalizedPosition = Number(words[1]); break;
            case "show": Show(); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    /// <summary>
    /// A malformed number throws here, and neither Run nor Main catches it.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag);

    /// <summary>A tap reaches an active object that no CanvasGroup above it keeps from taps.</summary>
    static bool Reachable(GameObject button)
    {
        // A missing or inactive button is rejected before the walk starts. The walk then climbs
        // from the button to the root and stops at the first CanvasGroup whose blocksRaycasts is
        // false, such as one set up by Scenes.Hidden. Only blocksRaycasts is checked; alpha and
        // interactable are not.
        bool reachable = button && button.activeInHierarchy;
        for (Transform t = button ? button.transform : null; reachable && t != null; t = t.parent)
            reachable = t.GetComponent<CanvasGroup>() == null || t.GetComponent<CanvasGroup>().blocksRaycasts;
        if (!reachable) Console.WriteLine("that button can't be tapped now");
        return reachable;
    }

    static void Click(string name)
    {
        if (name.StartsWith("level "))
        {
            // The text after the six-character "level " prefix must equal a level item's label
            // exactly. For example, "level 2" matches the item whose levelText reads "2".
            LevelItem item = UnityEngine.Object.FindObjectsOfType(typeof(LevelItem)).Cast<LevelItem>().FirstOrDefault(l => l.levelText.text == name.Substring(6));
            if (item != null && Reachable(item.gameObject)) item.OnClickListener();
            else if (item == null) Console.WriteLine("no such level item: " + name);
        }
        else if (Scenes.Buttons.TryGetValue(name, out var button))
        {
            if (Reachable(button.button)) button.tap();
        }
        else Console.WriteLine("no such button: " + name);
        // A frame runs even when nothing was tapped, so a failed click still advances the game by
        // one frame.
        Host.Frame();
    }

    static void Press(string name, bool isDown)
    {
        // The press is sent with true for "hold" and false for "release". One frame follows
        // whether or not the control was found.
        if (!Scenes.Controls.TryGetValue(name, out var control)) Console.WriteLine("no such control: " + name);
        else if (Reachable(control.button)) control.press(isDown);
        Host.Frame();
    }

    /// <summary>
    /// Stands in for the physics engine: turns the bike ANGLE degrees, puts its lower wheel HEIGHT
    /// above the flat track at X, and sets it moving at SPEED along x.
    /// </summary>
    static void Pose(float x, float height, float angle, float speed)
    {
        Transform body = Tagged("BikeEngine").transform;
        body.rotation = Quaternion.Euler(0, 0, angle);
        body.position = new Vector3(x, 0, 0);
        // The bike is first turned and placed at height 0, and then the lowest wheel bottom (wheel
        // centre y minus radius) is measured. For example, at angle 0 each wheel centre is at y 0
        // with radius 0.4, so lowest is -0.4 and the body ends at y = height + 0.4. Min throws if
        // no collider's tag ends in "Wheel".
        float lowest = body.GetComponentsInChildren<CircleCollider2D>().Where(w => w.tag.EndsWith("Wheel")).Min(w => w.transform.position.y - w.radius);
        body.position = new Vector3(x, height - lowest, 0);
        // Only linear velocity is set; any existing spin is left as it is.
        body.GetComponent<Rigidbody2D>().velocity = new Vector2(speed, 0);
    }

    static void Show()
    {
        Console.WriteLine($"scene {SceneManagerName()}, state {GameStateManager.gameState}, money {GameManager.money}, levels unlocked {GameManager.levelsUnlocked}");
        foreach (Camera camera in UnityEngine.Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>())
            Console.WriteLine($"camera {camera.name} at {camera.transform.position}");
        GameObject bike = Tagged("BikeEngine");
        // The bike line is printed only outside MainScene, so the garage's display bikes, which
        // also carry the BikeEngine tag, are not reported as a ride.
        if (bike && SceneManagerName() != "MainScene")
        {
            BikeController controller = Tagged("Bike").GetComponent<BikeController>();
            WheelJoint2D rear = controller.rearWheelJoint, front = controller.frontWheelJoint;
            // Only the rear joint is tested. When it no longer exists, "wheels off" is printed and
            // the front joint is not read.
            Console.WriteLine($"bike at {bike.transform.position} turned {bike.transform.rotation.eulerAngles.z:0}, spin {controller.bodyFrame.angularVelocity:0.##}, " +
                (rear ? $"rear motor {(rear.useMotor ? "on" : "off")} speed {rear.motor.motorSpeed:0} torque {rear.motor.maxMotorTorque:0}, front motor {(front.useMotor ? "on" : "off")}" : "wheels off"));
        }
        // Every root object's whole subtree is walked. An object is listed only if it is active
        // and no CanvasGroup above it has alpha 0. Its Text content or sprite name is printed next
        // to its slash-separated path.
        foreach (GameObject g in Host.SceneObjects().Where(g => g.transform.parent == null).SelectMany(g => g.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).Where(g => g.activeInHierarchy && Visible(g.transform)))
        {
            if (g.GetComponent<Text>() is Text text) Console.WriteLine($"{Path(g.transform)}: {text.text}");
            if (g.GetComponent<Image>() is Image image && image.sprite != null) Console.WriteLine($"{Path(g.transform)} [{image.sprite.name}]");
        }
    }

    static string SceneManagerName() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>
    /// A single ancestor with alpha 0 hides the whole subtree. Unlike Reachable, blocksRaycasts
    /// plays no part here.
    /// </summary>
    static bool Visible(Transform t) => t == null || ((t.GetComponent<CanvasGroup>() == null || t.GetComponent<CanvasGroup>().alpha > 0) && Visible(t.parent));

    /// <summary>
    /// For example, a "Money" label under "Score" on the level canvas prints as
    /// "Canvas/Score/Money".
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
}
