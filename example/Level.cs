/*
 * Builds a small scene of named GameObjects at fixed positions, adds the Player and fills its
 * private fields by reflection, then runs one frame so every Awake and Start has fired before the
 * first command. Command maps a text line to input callbacks or hand-sent trigger and collision
 * messages, then advances frames; Status packs player, camera and UI state into one line. Objects,
 * keyed by name, is how both find what they touch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

// The level, built where Unity would load a scene; Command plays input and physics messages.
public class Level
{
    public readonly Dictionary<string, GameObject> Objects = new();
    public readonly Player Player;
    /// <summary>
    /// A context with only started set stands for a key press; jump pairs it with a canceled one.
    /// </summary>
    private readonly InputAction.CallbackContext pressed = new() { started = true };
    /// <summary>
    /// The last collision built by land; leave sends this same one, or null if no land came first.
    /// </summary>
    private Collision2D landing;

    public Level()
    {
        GameObject camera = Add("camera", 0, 0, -10);
        camera.AddComponent<Camera>();
        DampedFollow follow = camera.AddComponent<DampedFollow>();
        string[] powerups = { "flake1", "flake2", "flake3", "dash", "walljump", "stomp", "doublejump" };
        for (int i = 0; i < powerups.Length; i++)
        {
            GameObject item = Solid(powerups[i], 20 * i, 20);
            Powerup powerup = item.AddComponent<Powerup>();
            // Maps the three flakes to 0, then dash 1, walljump 2, stomp 3, doublejump 4.
            powerup.powerup = (Powerups)Math.Max(0, i - 2);
            powerup.Particles = Add(powerups[i] + " particles");
            item.AddComponent<SpriteRenderer>();
            if (i < 3) item.AddComponent<Snowflake>();
        }
        GameObject player = Solid("player", 0, 0);
        Player = player.AddComponent<Player>();
        // These Player fields are private, so Set writes them by reflection under their exact
        // field names.
        Set(Player, "rigidbody", player.AddComponent<Rigidbody2D>());
        Set(Player, "animator", player.AddComponent<Animator>());
        Set(Player, "audio", player.AddComponent<AudioSource>());
        Set(Player, "footFlakes", player.AddComponent<ParticleSystem>());
        player.AddComponent<SleepOnPause>();
        Set(Player, "pickupSounds", new AudioClip[3]);
        Set(Player, "footSounds", new AudioClip[4]);
        Set(Player, "hitSounds", new AudioClip[2]);
        // Feet sits on its own object and forwards to Player.Instance, so land and leave message
        // it separately from the player.
        Add("feet").AddComponent<Feet>();
        Set(Player, "frontWall", Solid("frontwall", 5, 0).AddComponent<FrontWall>());
        follow.Target = Add("target").transform;
        Set(Player, "followTarget", follow.Target);
        foreach (string message in new[] { "explainMessage", "dashMessage", "wallJumpMessage", "stompMessage", "doubleJumpMessage" })
        {
            Set(Player, message, Add(message).AddComponent<CanvasGroup>());
            // Messages start inactive, so Status lists one only after something activates it.
            Objects[message].SetActive(false);
        }
        Set(Player, "flakesLabel", Add("label").AddComponent<TextMeshProUGUI>());

        Solid("ground", 0, -10);
        Solid("floor", 50, -10).AddComponent<Breakable>();
        Solid("wall", 100, 0);
        Solid("enemy", 150, 0).AddComponent<Enemy>();
        GameObject water = Add("water", 200, -20);
        BoxCollider2D box = water.AddComponent<BoxCollider2D>();
        box.offset = new Vector2(0, 5);
        box.size = new Vector2(40, 10);
        Set(water.AddComponent<WaterLevel>(), "splash", Add("splash").transform);
        Player.CurrentCheckpoint = Solid("cp1", 0, 0).AddComponent<Checkpoint>();
        Player.CurrentCheckpoint.SpawnStart = Add("cp1 start", 0, 30).transform;
        Solid("cp2", 180, 0).AddComponent<Checkpoint>().SpawnStart = Add("cp2 start", 180, 30).transform;

        // Game is added last, yet its execution order -1 still runs its Awake and Start first in
        // the frame below.
        Add("game").AddComponent<Game>();
        Add("wobble").AddComponent<Wobble>();
        FrameLoop.Frame();
    }

    public bool Command(string line)
    {
        string[] words = line.Split(' ');
        // Commands without an argument get an empty name, on which move, wait and the name lookups
        // throw.
        string name = words.Length > 1 ? words[1] : "";
        GameObject player = Player.gameObject;
        switch (words[0])
        {
            // Horizontal input only: move -1 gives (-1, 0).
            case "move": Player.OnMove(new InputAction.CallbackContext { value = new Vector2(float.Parse(name), 0) }); break;
            case "jump":
                // Press and release in one command, so every jump is a tap.
                Player.OnJump(pressed);
                Player.OnJump(new() { canceled = true });
                break;
            case "dash": Player.OnDash(pressed); break;
            case "stomp": Player.OnStomp(pressed); break;
            case "pause": Player.OnPause(pressed); break;
            case "quit": Player.OnQuit(pressed); break;
            case "land":
            case "leave":
                string message = words[0] == "land" ? "OnCollisionEnter2D" : "OnCollisionExit2D";
                if (words[0] == "land") landing = new() { gameObject = Objects[name], relativeVelocity = new Vector2(0, -75) };
                // The same message goes to the feet object and then to the player object.
                Objects["feet"].SendMessage(message, landing);
                player.SendMessage(message, landing);
                break;
            // Any argument other than on counts as leaving the wall.
            case "wall": Touch(name == "on" ? "OnTriggerEnter2D" : "OnTriggerExit2D", Objects["frontwall"], Objects["wall"]); break;
            // Only the player gets the hit; the enemy receives no message.
            case "hit": player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Objects["enemy"] }); break;
            case "water": Touch("OnTriggerEnter2D", player, Objects["water"]); break;
            case "take":
            case "reach": Touch("OnTriggerEnter2D", player, Objects[name]); break;
            case "gizmos": Objects["water"].SendMessage("OnDrawGizmos"); break;
            case "wait":
                // Runs seconds / 0.02 frames, rounded so float error cannot drop one: wait 0.2
                // gives 10 frames, wait 1.9 gives 95; unlike other commands it adds no extra
                // frame.
                for (int i = 0; i < Math.Round(float.Parse(name) / Time.fixedDeltaTime); i++) FrameLoop.Frame();
                return true;
            default: return false;
        }
        // Every other known command advances exactly one frame after acting; unknown ones return
        // false without a frame.
        FrameLoop.Frame();
        return true;
    }

    public string Status()
    {
        Rigidbody2D body = Player.GetComponent<Rigidbody2D>();
        // Active objects that carry a CanvasGroup, as name:alpha with two decimals, e.g.
        // dashMessage:0.50.
        string shown = string.Join(" ", Objects.Values.Where(o => o.activeSelf && o.GetComponent<CanvasGroup>()).Select(o => $"{o.name}:{o.GetComponent<CanvasGroup>().alpha:F2}"));
        // Destroyed objects test false through Object's bool conversion, so this lists destroyed
        // objects by name.
        string gone = string.Join(" ", Objects.Values.Where(o => !o).Select(o => o.name));
        // t is the fixed frame count times 0.02 s.
        return $"t={Time.unscaledTime:F2} pos={(Vector2)Player.transform.position} vel={body.velocity} gravity={body.gravityScale:F2} kinematic={body.isKinematic} " +
            $"facing={(Player.transform.localScale.x < 0 ? "left" : "right")} flakes={Objects["label"].GetComponent<TextMeshProUGUI>().text} checkpoint={Player.CurrentCheckpoint.gameObject.name} " +
            $"underwater={Player.UnderWater} respawning={Player.Respawning} paused={Game.Paused} camera={(Vector2)Objects["camera"].transform.position} " +
            $"shown=[{shown}] gone=[{gone}]";
    }

    private GameObject Add(string name, float x = 0, float y = 0, float z = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.position = new Vector3(x, y, z);
        // A repeated name replaces the earlier entry in Objects.
        Objects[name] = gameObject;
        return gameObject;
    }

    private GameObject Solid(string name, float x, float y)
    {
        GameObject gameObject = Add(name, x, y);
        gameObject.AddComponent<Collider2D>();
        return gameObject;
    }

    private void Touch(string message, GameObject a, GameObject b)
    {
        // Each side gets the other's collider, as with a trigger overlap; a side without a
        // collider passes null.
        a.SendMessage(message, b.GetComponent<Collider2D>());
        b.SendMessage(message, a.GetComponent<Collider2D>());
    }

    private static void Set(object target, string field, object value)
    {
        // A misspelled field name makes GetField return null, so SetValue throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
