// The start: does the Unity player's part. It builds in code the scene that the Unity editor would hold
// (the editor's values are not in the project: these stand in), loads it as scene 0, then plays typed lines.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play
{
    /// <summary>
    /// Step returns this for any line it cannot play; p is the zero-based index into players, while
    /// the names and tags built below count from one.
    /// </summary>
    const string usage = "lines: <p> move <x> <y> | <p> look <x> <y> | <p> dash | <p> attack | <p> release | wait <seconds> | retry (p: 0 sword, 1 gun)";
    /// <summary>
    /// Refilled by every scene load through Build; Step and Screen read it instead of searching by
    /// tag, so Screen still reports a player that has been set inactive.
    /// </summary>
    static readonly GameObject[] players = new GameObject[2];
    static GameObject menu;
    static SpawnEnemy spawner;

    static void Main()
    {
        Console.WriteLine(usage);
        Begin();
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string shown = Step(line);
            if (shown != "") Console.WriteLine(shown);
        }
    }

    public static void Begin()
    {
        SceneManager.build = Build;
        SceneManager.LoadScene(0);
    }

    // as the editor's serializer sets a behaviour's fields, private ones too
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    /// <summary>
    /// Overlaps are found only between Collider2D boxes centred on the position with these full
    /// sizes: a wall at x 20, width 1, height 41 covers x 19.5 to 20.5 and y -20.5 to 20.5.
    /// </summary>
    static GameObject Box(string name, string tag, float x, float y, float width, float height)
    {
        var box = new GameObject(name) { tag = tag };
        box.transform.position = new Vector3(x, y, 0);
        box.AddComponent<Collider2D>().size = new Vector2(width, height);
        return box;
    }

    static void Build()
    {
        var bullet = Box("bullet", "player_bullet", 0, 0, 0.3f, 0.3f);
        bullet.AddComponent<Rigidbody2D>();
        bullet.AddComponent<bullet>();
        var enemy = Box("enemy", "enemy", 0, 0, 1, 1);
        enemy.AddComponent<EnemyScript>();
        PlayerLoop.objects.Remove(bullet); // prefabs are assets, outside the running scene
        PlayerLoop.objects.Remove(enemy);
        // Built inactive, so the frame loop neither updates nor collides it until it is set
        // active.
        var sword = Box("sword", "player_sword", 0, 0, 3, 3);
        sword.SetActive(false);
        for (int i = 0; i < 2; i++)
        {
            // i 0 and 1 put the players at x -2 and 2.
            var player = players[i] = Box("player" + (i + 1), "player" + (i + 1), i * 4 - 2, 0, 1, 1);
            player.AddComponent<Rigidbody2D>();
            var bar = new GameObject("hpbar" + (i + 1)).AddComponent<hpbarcontroller>();
            bar.hpbar = bar.gameObject.AddComponent<Slider>();
            var health = player.AddComponent<Health>();
            health.hurt_sound = player.AddComponent<AudioSource>();
            health.barcontroller = bar;
            var movement = player.AddComponent<Movement>();
            // A name must match a Movement field exactly: GetField gives null otherwise, and
            // SetValue on null throws.
            Set(movement, "playerIndex", i);
            Set(movement, "sprite", new GameObject("sprite" + (i + 1)));
            Set(movement, "dashSpeed", 15f);
            Set(movement, "dashDuration", 0.2f);
            Set(movement, "dashcooldown", 1f);
            Set(movement, "bulletSpeed", 20f);
            Set(movement, i == 0 ? "sword" : "bulletprefab", i == 0 ? sword : bullet);
            movement.sword_sound = player.AddComponent<AudioSource>();
            movement.bullet_sound = player.AddComponent<AudioSource>();
            movement.dash_sound = player.AddComponent<AudioSource>();
            player.AddComponent<PlayerInput>().playerIndex = i;
            player.AddComponent<inputhandeler>();
        }
        spawner = new GameObject("spawner").AddComponent<SpawnEnemy>();
        spawner.enemy = enemy;
        // side runs -1 then 1, giving walls at x ±20 and y ±20, each 41 long so the corners close.
        for (int side = -1; side <= 1; side += 2)
        {
            Box("wall", "walls", 20 * side, 0, 1, 41);
            Box("wall", "walls", 0, 20 * side, 41, 1);
        }
        menu = new GameObject("end menu");
        menu.AddComponent<buttonscript>();
        menu.SetActive(false);
        Set(new GameObject("game end").AddComponent<gameend>(), "end_menu", menu);
    }

    /// <summary>
    /// Invariant culture parses "0.5" alike everywhere; bad text throws FormatException, which Step
    /// turns into the usage text.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // plays one typed line; returns what it shows ("" for none)
    public static string Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words is ["wait", var seconds])
            {
                // Whole frames of 1/60 s: "wait 0.5" runs 30, "wait 0.01" rounds 0.6 up to one,
                // and zero or a negative time runs none but still returns the state.
                for (int n = (int)Math.Round(Number(seconds) * 60); n > 0; n--) PlayerLoop.Frame(1 / 60f);
                return Screen();
            }
            if (words is ["retry"])
            {
                if (menu.activeSelf) menu.GetComponent<buttonscript>().retry(); // the button is there only while the menu shows
                return "";
            }
            // A first word that is not a number, a player other than 0 or 1, an empty line or a
            // wait with the wrong word count all throw here and end in the usage text.
            var input = players[int.Parse(words[0])].GetComponent<inputhandeler>();
            // A known command with the wrong argument count matches no case and falls through to
            // the usage text.
            switch (words[1..])
            {
                case ["move", var x, var y]: input.OnInput(new InputAction.CallbackContext(new Vector2(Number(x), Number(y)))); return "";
                case ["look", var x, var y]: input.OnLook(new InputAction.CallbackContext(new Vector2(Number(x), Number(y)))); return "";
                case ["dash"]: input.OnDash(); return "";
                case ["attack"]: input.OnAttack(new InputAction.CallbackContext(true)); return "";
                case ["release"]: input.OnAttack(new InputAction.CallbackContext(false)); return "";
            }
        }
        catch (Exception e) when (e is FormatException or OverflowException or IndexOutOfRangeException) { }
        return usage;
    }

    /// <summary>
    /// The tag counts see only active objects in the running scene, so the removed templates are
    /// never counted.
    /// </summary>
    static string Screen() => string.Join(" | ", players.Select((p, i) => FormattableString.Invariant(
            $"player {i} at ({p.transform.position.x:0.00}, {p.transform.position.y:0.00}) hp {p.GetComponent<Health>().pl_health}{(p.activeSelf ? "" : " gone")}")))
        + $" | wave {spawner.wave} | enemies {GameObject.FindGameObjectsWithTag("enemy").Length}"
        + $" | bullets {GameObject.FindGameObjectsWithTag("player_bullet").Length} | end menu {(menu.activeSelf ? "shows" : "hidden")}";
}
