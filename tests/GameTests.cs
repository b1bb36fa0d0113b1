// The game played through Play's scene, the stand-in's frame loop and typed lines: one test for each thing a player can do or meet.
// One class: the engine is static, one scene at a time.
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameTests
{
    readonly SpawnEnemy spawner;

    public GameTests()
    {
        Play.Begin();
        // Found before hiding, as FindObjectsByType skips inactive objects; once hidden, it gets
        // no Start or Update.
        spawner = Object.FindObjectsByType<SpawnEnemy>(FindObjectsSortMode.None)[0];
        spawner.gameObject.SetActive(false); // no waves but in the test of waves
    }

    static void Do(params string[] lines) { foreach (var line in lines) Play.Step(line); }
    /// <summary>
    /// Finds only active players: null once a player vanishes, and the rebuilt one after a reload.
    /// </summary>
    static GameObject Player(int i) => GameObject.FindGameObjectWithTag("player" + (i + 1));
    /// <summary>
    /// Non-public fields only; any other name gives null from GetField and throws.
    /// </summary>
    static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
    static GameObject Sprite(int i) => Field<GameObject>(Player(i).GetComponent<Movement>(), "sprite");
    static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;
    static void Near(float expected, float actual) => Assert.InRange(actual, expected - 0.05f, expected + 0.05f);
    /// <summary>
    /// The copy joins the running scene, gets Awake at once and gets Start on the next frame.
    /// </summary>
    EnemyScript Enemy(float x, float y) => Object.Instantiate(spawner.enemy, new Vector3(x, y, 0), Quaternion.identity).GetComponent<EnemyScript>();

    [Fact]
    public void Move_goes_at_speed_and_stops_with_the_sprite_beside_it()
    {
        Do("0 move 1 0", "wait 1");
        // From x -2, reaching 3 after 60 frames is 5 units a second.
        Near(3, Player(0).transform.position.x);
        Do("0 move 0 0", "wait 1");
        Near(3, Player(0).transform.position.x);
        Near(3 - 0.063f, Sprite(0).transform.position.x);
    }

    [Fact]
    public void Look_turns_the_sprite_and_a_zero_look_leaves_it()
    {
        Do("1 look 1 0", "1 look 0 0");
        Near(1, Sprite(1).transform.up.x);
        Near(0, Sprite(1).transform.up.y);
    }

    [Fact]
    public void Dash_is_fast_and_brief_and_waits_for_its_cooldown()
    {
        var sound = Player(0).GetComponent<Movement>().dash_sound;
        Do("0 move 1 0", "0 dash", "wait 0.2");
        Near(1, Player(0).transform.position.x); // 15 a second for 0.2 s
        // After the first dash, 0.7 s at 5 a second takes x from 1 to 4.5; the dash at 0.4 s falls
        // inside dashcooldown, which Build sets to 1 s.
        Do("wait 0.2", "0 dash", "wait 0.5");
        Near(4.5f, Player(0).transform.position.x); // back at 5 a second: the second dash came too soon
        // 1.4 s after the first dash the cooldown is over, so this one plays a second sound.
        Do("wait 0.5", "0 dash");
        Assert.Equal(2, sound.plays);
    }

    [Fact]
    public void Sword_shows_at_the_sprite_hits_once_a_swing_and_is_put_away_after_attackduration()
    {
        var movement = Player(0).GetComponent<Movement>();
        var sword = Field<GameObject>(movement, "sword");
        var enemy = Enemy(-1, 0);
        // Two attack lines before any frame make one swing: one sound and one hit.
        Do("0 look 1 0", "wait 0.1", "0 attack", "0 attack", "wait 0.1");
        Assert.True(sword.activeSelf);
        Near(-2.063f, sword.transform.position.x);
        Near(1, sword.transform.up.x);
        Assert.Equal(1, movement.sword_sound.plays);
        Assert.Equal(50, enemy.en_health);
        Do("wait 0.4");
        Assert.False(sword.activeSelf);
        Do("0 attack", "wait 0.1");
        Assert.Equal(0, Count("enemy"));
    }

    [Fact]
    public void Gun_fires_along_the_sprite_while_held_and_the_walls_end_its_bullets()
    {
        var sound = Player(1).GetComponent<Movement>().bullet_sound;
        Do("1 look 1 0", "1 attack", "wait 0.5", "1 release");
        var bullets = GameObject.FindGameObjectsWithTag("player_bullet");
        Assert.Equal(10, bullets.Length); // one every firecd (0.05 s)
        Assert.Equal(10, sound.plays);
        // 20 is player 1's bulletSpeed from Build, along the look to +x.
        Near(20, bullets[0].GetComponent<Rigidbody2D>().linearVelocity.x);
        // A bullet touches the wall at x 20 once past x 19.35 (half widths 0.15 + 0.5), which
        // takes under a second at 20 a second from near x 2.
        Do("wait 1.5");
        Assert.Equal(10, sound.plays);
        Assert.Equal(0, Count("player_bullet"));
    }

    [Fact]
    public void Bullets_hurt_and_stun_an_enemy_until_it_dies_and_end_there()
    {
        var enemy = Enemy(2, 3);
        Do("1 attack", "wait 0.05", "1 release", "wait 0.15");
        Assert.Equal(60, enemy.en_health);
        Assert.Equal(0, Count("player_bullet"));
        float y = enemy.transform.position.y;
        Do("wait 0.1");
        Assert.Equal(y, enemy.transform.position.y); // stunned
        Do("wait 0.3");
        // Once free it walks toward player 1 at (2, 0), 3 away, rather than player 0, 5 away.
        Assert.True(enemy.transform.position.y < y);
        Do("1 attack", "wait 0.3");
        Assert.Equal(0, Count("enemy"));
    }

    [Fact]
    public void Enemies_walk_at_3_toward_the_nearer_player()
    {
        // (-2, 6) is 6 from player 0 and about 7.2 from player 1, so it walks straight down.
        var first = Enemy(-2, 6);
        var second = Enemy(5, -4);
        Do("wait 1");
        Near(3, first.transform.position.y);
        Near(-2, first.transform.position.x);
        Near(3.2f, second.transform.position.x); // 3 along (-3, 4) / 5, toward player 1
        Near(-1.6f, second.transform.position.y);
    }

    [Fact]
    public void Waves_spawn_their_enemies_around_the_spawner_and_the_next_comes_4_s_after_the_last_is_gone()
    {
        spawner.gameObject.SetActive(true);
        int spawned = 0;
        // Eleven seconds of frames, destroying each enemy on the frame it is found.
        for (int frame = 0; frame < 11 * 60; frame++)
        {
            PlayerLoop.Frame(1 / 60f);
            foreach (var enemy in GameObject.FindGameObjectsWithTag("enemy"))
            {
                // The spawner sits at the origin, so spawns lie 10 to 15 units from it.
                Assert.InRange(Vector2.Distance(enemy.transform.position, Vector2.zero), 9.99f, 15.01f);
                Object.Destroy(enemy);
                spawned++;
            }
        }
        Assert.Equal(10, spawned);
        Assert.Equal(1, spawner.wave);
        Do("wait 2.9");
        Assert.Equal(0, Count("enemy"));
        Do("wait 0.5");
        Assert.Equal(1, Count("enemy"));
    }

    [Fact]
    public void A_touching_enemy_hurts_a_player_once_a_second()
    {
        var health = Player(0).GetComponent<Health>();
        Do("wait 1.1");
        Enemy(-2, 0.9f);
        Do("wait 0.1");
        // This touch comes 0.1 s after the first, so the bar stays at 90 with one hurt sound.
        Enemy(-2, -0.9f);
        Do("wait 0.5");
        Assert.Equal(90, health.barcontroller.hpbar.value);
        Assert.Equal(1, health.hurt_sound.plays);
        Do("wait 0.5");
        // Over a second after the first hit, a new touch takes 10 more.
        Enemy(-2.9f, 0);
        Do("wait 0.1");
        Assert.Equal(80, health.barcontroller.hpbar.value);
    }

    [Fact]
    public void At_0_hp_the_player_vanishes_the_end_menu_shows_and_the_game_restarts()
    {
        var player = Player(0);
        // With the bar at 10, one hit of 10, as in the test above, empties it.
        player.GetComponent<Health>().barcontroller.hpbar.value = 10;
        Do("wait 1.1");
        Enemy(-2, 0.9f);
        Do("wait 0.1");
        Assert.False(player.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("end"));
        Assert.Single(Object.FindObjectsByType<buttonscript>(FindObjectsSortMode.None));
        Do("wait 2.1");
        // The end rebuilt the scene: new player objects at full health, a new active spawner at
        // wave 0 and no end menu.
        Assert.NotSame(player, Player(0));
        Assert.Equal(100, Player(0).GetComponent<Health>().pl_health);
        Assert.Equal(100, Player(1).GetComponent<Health>().pl_health);
        Assert.Equal(0, Object.FindObjectsByType<SpawnEnemy>(FindObjectsSortMode.None)[0].wave);
        Assert.Empty(Object.FindObjectsByType<buttonscript>(FindObjectsSortMode.None));
    }

    [Fact]
    public void Retry_reloads_the_game_only_while_the_end_menu_shows()
    {
        var player = Player(0);
        // The menu is hidden, so retry does nothing.
        Do("retry");
        Assert.Same(player, Player(0));
        player.GetComponent<Health>().barcontroller.hpbar.value = 0;
        Do("wait 0.1");
        // Output is captured only around the retry, so the log holds just what it prints.
        var stdout = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        Do("retry");
        System.Console.SetOut(stdout);
        Assert.Equal("ok", log.ToString().Trim());
        Assert.Equal(100, Player(0).GetComponent<Health>().pl_health);
    }
}
