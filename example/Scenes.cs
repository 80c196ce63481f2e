// The host's part of Unity for this game: builds the scenes "Start" and "Game3" from the project's
// classes and blank placeholder art, as the editor's scene files would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The enemies' layer and the bit set in the ninja's mask, 1 &lt;&lt; 8 = 256. OverlapCircleAll
    /// keeps a collider only when its layer's bit is set, so both must change together.
    /// </summary>
    const int EnemyLayer = 8;

    /// <summary>
    /// Must run before a load is applied: the frame looks the name up here, and an unregistered
    /// name throws.
    /// </summary>
    public static void Register()
    {
        Host.scenes["Start"] = BuildStart;
        Host.scenes["Game3"] = BuildGame3;
    }

    /// <summary>
    /// The parent is set before the local position, so x is measured from the parent; with no
    /// parent it is the world x.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, 0, 0);
        return g;
    }

    static GameObject MainCamera()
    {
        var camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        return camera;
    }

    /// <summary>
    /// Clips("ninja", 6) gives clips named ninja0 to ninja5.
    /// </summary>
    static List<AudioClip> Clips(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i }).ToList();

    static void BuildStart()
    {
        MainCamera();
        var menu = Make("Menu");
        var button = Make("SoundButton", menu.transform);
        button.AddComponent<Image>().sprite = new Sprite { name = "SoundOn" };
        // AddComponent calls Awake at once, so fields assigned after it are seen by the script's
        // Start, which runs in the next frame, but not by its Awake.
        var game = menu.AddComponent<SartGame>();
        game.btnSound = button.AddComponent<Button>();
        game.SoundOn = button.GetComponent<Image>().sprite;
        game.SoundOff = new Sprite { name = "SoundOff" };
        game.url = "com.example.ninja";
    }

    static void BuildGame3()
    {
        MainCamera().AddComponent<CameraMove>();
        var sound = Make("Sound").AddComponent<SoundControll>();
        sound.soundPlayer = Clips("ninja", 6);
        sound.soundEnemy = Clips("enemy", 5);

        var player = Make("Ninja");
        player.tag = "Player";
        // Half a unit ahead on x. Position turns with the parent's y angle, so at 180 degrees the
        // point sits at x -0.5 from the ninja.
        Make("AttackPoint", player.transform, 0.5f);
        var ninja = player.AddComponent<Ninja>();
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        ninja.layer = new LayerMask { value = 1 << EnemyLayer };

        var ui = Make("UI").AddComponent<UIControll>();
        ui.gameOver = Make("GameOver", ui.transform);
        ui.gameOver.SetActive(false);
        ui.pause = Make("Pause", ui.transform);
        ui.pause.SetActive(false);
        ui.controllBtn = Make("Controls", ui.transform);
        ninja.imgHP = Make("HP", ui.transform).AddComponent<Image>();
        ninja.imgHealth = Enumerable.Range(0, 5).Select(i =>
        {
            var life = Make("Life" + i, ui.transform);
            life.SetActive(false);
            return life.AddComponent<Image>();
        }).ToArray();

        var goGo = Make("GoGo");
        goGo.SetActive(false);
        var enemies = Make("Enemies").AddComponent<instanceEnemy>();
        enemies.player = player;
        enemies.GoGo = goGo;
        enemies.enemy1 = Enemy<enemy1>("enemy1", 100);
        enemies.enemy2 = Enemy<enemy2>("enemy2", 100);
        enemies.boss = enemies.boss2 = Enemy<enemy3>("boss", 300);
        var amkhi = new GameObject("amkhi");
        // Host.Prefab must come before AddComponent. It marks the object so its scripts are not
        // woken, and takes it out of the scene so it never runs or is found; only clones act.
        Host.Prefab(amkhi);
        // No gravity, so it does not drop to the ground line, and a trigger, so colliders it
        // touches get OnTriggerEnter2D.
        amkhi.AddComponent<Rigidbody2D>().gravityScale = 0;
        amkhi.AddComponent<Collider2D>().isTrigger = true;
        enemies.boss.GetComponent<enemy3>().amkhi = amkhi;

        // A trigger of radius 1 at x 12. The ninja's circle of radius 0.5 enters it once its
        // centre passes x 10.5.
        var mission1 = Zone("Mission1", 12).AddComponent<NextMission>();
        mission1.slBoss = 1;
        mission1.slEnemy = 3;
        mission1.GoGo = goGo;
        var mission2 = Zone("Mission2", 24).AddComponent<NextMission2>();
        mission2.slBoss = 1;
        mission2.slEnemy = 4;
        mission2.GoGo = goGo;
    }

    static GameObject Enemy<T>(string name, float hp) where T : Component
    {
        var enemy = Make(name);
        enemy.layer = EnemyLayer;
        // Made before Host.Prefab so that the bar is marked together with the enemy and copied
        // with it.
        var bar = Make("HealthBar", enemy.transform);
        Host.Prefab(enemy);
        var take = enemy.AddComponent<TakeDameEnemy>();
        take.HP = hp;
        take.health = bar;
        enemy.AddComponent<T>();
        enemy.AddComponent<Animator>();
        enemy.AddComponent<Rigidbody2D>();
        enemy.AddComponent<Collider2D>();
        return enemy;
    }

    static GameObject Zone(string name, float x)
    {
        var zone = Make(name, null, x);
        var trigger = zone.AddComponent<Collider2D>();
        trigger.isTrigger = true;
        trigger.radius = 1;
        return zone;
    }
}
