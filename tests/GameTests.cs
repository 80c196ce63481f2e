/*
 * Plays the example's scenes through the host and checks what the game's scripts do. Each test
 * reloads a scene with a fixed random seed. It then drives the scene with key presses, direct
 * script calls, SendMessage and runs of frames, and reads back Animator parameters, positions, HP
 * and printed output. Process-wide state carries between tests, so the constructor resets the
 * sound setting and releases every key. Console output is caught by swapping Console.Out, which is
 * how played clips, ads and opened addresses are seen.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The scripts keep process-wide state (prefs, statics, the loaded scene): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's scenes at work, each test from a freshly loaded scene of the example.</summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance per test, so this runs before each one. Release also puts each
    /// key in the up set, which the next frame clears.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.SetInt("sound", 0);
        foreach (var key in Enum.GetValues<KeyCode>()) Host.Release(key);
    }

    static void Load(string scene)
    {
        Scenes.Register();
        // The same seed on every load makes random results repeat, which the exact x matches in
        // EnemyAt rely on.
        UnityEngine.Random.InitState(7);
        Application.LoadLevel(scene);
        Host.Frame();
    }

    /// <summary>From the menu into the level, as Play does.</summary>
    static Ninja Play()
    {
        Load("Start");
        One<SartGame>().VaoGame();
        Host.Frame();
        return One<Ninja>();
    }

    static T One<T>() => Host.objects.SelectMany(o => o.GetComponents<T>()).First();
    static GameObject Named(string name) => Host.objects.FirstOrDefault(o => o.name == name);
    static TakeDameEnemy EnemyAt(float x) => instanceEnemy.Instance.listEnemy.First(e => e.transform.position.x == x).GetComponent<TakeDameEnemy>();
    static int Param(Component c, string name) => c.GetComponent<Animator>().parameters[name];
    static string State(Component c) => c.GetComponent<Animator>().state;

    static void Run(float seconds)
    {
        // Counts frames at 0.02 seconds each, so Run(1) is 50 frames. Under timeScale 0 the frames
        // still run, but game time stands still.
        for (int i = 0; i < Math.Round(seconds / 0.02); i++) Host.Frame();
    }

    static string Output(Action action)
    {
        var old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { action(); }
        finally { Console.SetOut(old); }
        return text.ToString();
    }

    [Fact]
    public void MenuOpensWithSoundOffAndStartsAdsOnce()
    {
        // The test expects 123 in sound to show the SoundOff sprite and pause the music. A second
        // load must print nothing, so ads start only once.
        PlayerPrefs.SetInt("sound", 123);
        Load("Start");
        var again = Output(() => Load("Start"));
        var menu = One<SartGame>();
        Assert.Equal("SoundOff", menu.btnSound.image.sprite.name);
        Assert.False(menu.GetComponent<AudioSource>().isPlaying);
        Assert.True(UnityEngine.Advertisements.Advertisement.IsReady());
        Assert.Equal("", again);
    }

    [Fact]
    public void SoundToggleFlipsPrefSpriteMusicAndLevelClips()
    {
        Load("Start");
        var menu = One<SartGame>();
        menu.SwitchSound();
        // Toggling from the constructor's 0 is expected to store 123, show SoundOff and stop the
        // music; with sound off, a jump plays no clip.
        Assert.Equal((123, "SoundOff", false), (PlayerPrefs.GetInt("sound"), menu.btnSound.image.sprite.name, menu.GetComponent<AudioSource>().isPlaying));
        var ninja = Play();
        Assert.Equal("", Output(() => ninja.Jumpt()));
        Load("Start");
        menu = One<SartGame>();
        menu.SwitchSound();
        Assert.Equal((0, "SoundOn", true), (PlayerPrefs.GetInt("sound"), menu.btnSound.image.sprite.name, menu.GetComponent<AudioSource>().isPlaying));
        ninja = Play();
        // With sound on, the jump plays ninja5, the last of the six clips the scene gives.
        Assert.Contains("Play ninja5", Output(() => ninja.Jumpt()));
    }

    [Fact]
    public void PlayLoadsTheLevelWithFiveLivesAndFullHP()
    {
        PlayerPrefs.SetInt("health", 0);
        var ninja = Play();
        Assert.Equal("Game3", Application.loadedLevelName);
        Assert.All(ninja.imgHealth, life => Assert.True(life.gameObject.activeSelf));
        // Full HP is 500, shown as fill 1, and the level opens with five enemies.
        Assert.Equal((500f, 1f), (ninja.myHP, ninja.imgHP.fillAmount));
        Assert.Equal(5, instanceEnemy.Instance.listEnemy.Count);
    }

    [Fact]
    public void RateOpensTheStoreAddress()
    {
        Load("Start");
        Assert.EndsWith("id=com.example.ninja", Output(() => One<SartGame>().Rate5Star()).Trim());
    }

    [Fact]
    public void WalkMovesAndTurnsTheNinja()
    {
        var ninja = Play();
        Host.Press(KeyCode.D);
        Run(1);
        // 50 frames of 0.02 seconds, so x near 3 means about three units a second. change is 1
        // while walking and 2 after the key goes up.
        Assert.InRange(ninja.transform.position.x, 2.9f, 3.1f);
        Assert.Equal((0f, 1), (ninja.transform.eulerAngles.y, Param(ninja, "change")));
        Host.Release(KeyCode.D);
        Host.Frame();
        Assert.Equal(2, Param(ninja, "change"));
        ninja.MoveLeft();
        Assert.Equal((180f, 1), (ninja.transform.eulerAngles.y, Param(ninja, "change")));
        Assert.True(ninja.transform.position.x < 3);
        ninja.PressUp();
        Assert.Equal(2, Param(ninja, "change"));
    }

    [Fact]
    public void JumpRisesFallsAndLandsOnce()
    {
        var ninja = Play();
        Host.Press(KeyCode.K);
        Host.Frame();
        Host.Release(KeyCode.K);
        Assert.Equal((5, 2), (Param(ninja, "change"), Param(ninja, "ground")));
        Run(0.5f);
        ninja.Jumpt();
        // A second Jumpt half a second into the air must not reach an upward speed of 7.
        Assert.True(ninja.GetComponent<Rigidbody2D>().velocity.y < 7);
        Run(0.5f);
        // ground goes 2 on take-off, 3 later in the air, and 1 once the ninja has landed at y 0.
        Assert.Equal(3, Param(ninja, "ground"));
        Run(1);
        Assert.Equal((1, 0f), (Param(ninja, "ground"), ninja.transform.position.y));
    }

    [Fact]
    public void AttackComboAirAttackAndSkills()
    {
        var ninja = Play();
        Run(0.5f); // past the combo window of the first attack, which counts from time 0
        Host.Press(KeyCode.J);
        Host.Frame();
        // A single attack sets change 4; a second press within the window gives the combo, 3.
        Assert.Equal(4, Param(ninja, "change"));
        Host.Release(KeyCode.J);
        Host.Frame();
        Host.Press(KeyCode.J);
        Host.Frame();
        Assert.Equal(3, Param(ninja, "change"));

        var near = EnemyAt(0);
        var far = EnemyAt(4);
        // Four hits of 10, a quarter second apart, keep the enemy at x 0 in Hit. The fifth knocks
        // it out at 100 - 5 × 10 = 50, while the enemy at x 4 is out of reach and keeps 100.
        for (int i = 0; i < 4; i++)
        {
            ninja.gameObject.SendMessage("SkillE", 10f);
            Assert.Equal("Hit", State(near));
            Run(0.25f);
        }
        ninja.gameObject.SendMessage("SkillE", 10f);
        Assert.Equal(("KnockOut", 50f, 100f), (State(near), near.HP, far.HP));

        Host.Press(KeyCode.K);
        Host.Frame();
        Host.Press(KeyCode.J);
        Host.Frame();
        Assert.Equal(5, Param(ninja, "change"));
        ninja.Fight();
        Host.Frame();
        Assert.Equal(4, Param(ninja, "ground"));
    }

    [Fact]
    public void ComboWindowIsHalfASecondFromTheLastSingleAttack()
    {
        var ninja = Play();
        Run(0.5f); // past the combo window of the first attack, which counts from time 0
        ninja.Fight();
        Run(0.3f);
        // 0.3 seconds after a single attack is inside the half-second window, so this is a combo.
        // The window counts only from single attacks, so the next Fight is a single attack again
        // (4).
        ninja.Fight();
        Assert.Equal(3, Param(ninja, "change"));
        Run(0.3f);
        ninja.Fight();
        Assert.Equal(4, Param(ninja, "change"));
    }

    [Fact]
    public void EnemyDamageHitWindowsAndLethalKnockout()
    {
        var ninja = Play();
        var enemy = EnemyAt(0);
        var hit = Output(() => ninja.gameObject.SendMessage("SkillE", 30f));
        // Of two hits of 30 at once only one counts: 100 - 30 = 70, and the bar's x scale follows
        // HP at 0.7.
        enemy.takeDame(30, false);
        Assert.Equal(("Hit", 70f, 0.7f), (State(enemy), enemy.HP, enemy.health.transform.localScale.x));
        Assert.Contains("Play enemy2", hit);
        Run(0.25f);
        // A quarter second later the hit window is over, so SkillR takes 30 more, down to 40, and
        // knocks the enemy out.
        Assert.Contains("Play enemy3", Output(() => ninja.gameObject.SendMessage("SkillR", 30f)));
        Assert.Equal(("KnockOut", 40f), (State(enemy), enemy.HP));
        Run(1);
        enemy.takeDame(10, false);
        // A second later the knockout still shields the enemy. After 0.6 seconds more, a lethal
        // hit throws it up at speed 8 and empties the bar.
        Assert.Equal(40f, enemy.HP);
        Run(0.6f);
        enemy.takeDame(100, false);
        Assert.Equal((8f, 0f, true), (enemy.GetComponent<Rigidbody2D>().velocity.y, enemy.health.transform.localScale.x, enemy.isDead));
    }

    [Fact]
    public void PlayerDamageCostsLivesThenEndsTheGame()
    {
        var ninja = Play();
        instanceEnemy.Instance.SpawnEnemy(instanceEnemy.Instance.boss, 1, new Vector3(6, 0, 0));
        Host.Frame();
        // 100 off 500 leaves 400, so the fill is 400 / 500 = 0.8.
        ninja.takeHit(100);
        Assert.Equal((400f, 0.8f, "Hit"), (ninja.myHP, ninja.imgHP.fillAmount, State(ninja)));
        // Losing the last 400 costs a life: HP refills to 500 and Life4 goes out.
        ninja.takeNockOut(400);
        Assert.Equal((500f, 1f, false), (ninja.myHP, ninja.imgHP.fillAmount, ninja.imgHealth[4].gameObject.activeSelf));
        for (int i = 0; i < 4; i++) ninja.takeHit(500);
        Assert.True(ninja.isDead);
        Assert.True(ninja.myHP <= 0);
        Assert.True(Named("GameOver").activeSelf);
        var before = instanceEnemy.Instance.listEnemy.Select(e => (e.transform.position.x, State(e.transform))).ToList();
        Run(5);
        Assert.All(instanceEnemy.Instance.listEnemy, e => Assert.True(e.GetComponent<TakeDameEnemy>().isDead));
        // After game over the enemies are dead and stand still: five seconds change neither x nor
        // animation state.
        Assert.Equal(before, instanceEnemy.Instance.listEnemy.Select(e => (e.transform.position.x, State(e.transform))));
    }

    [Fact]
    public void Enemy1LeapsAtAFarPlayerAndAttacksANearOne()
    {
        var ninja = Play();
        instanceEnemy.Instance.SpawnEnemy(instanceEnemy.Instance.enemy1, 1, new Vector3(-5, 0, 0));
        var enemy = EnemyAt(-5);
        Run(4.6f);
        Assert.Equal(180f, enemy.transform.eulerAngles.y);
        Assert.InRange(enemy.transform.position.x, -1.5f, 0);
        Run(4.6f);
        // After the leap, enemy1 attacks (action 2). The two attacks of 50 are expected to leave
        // 400 HP and the ninja knocked out.
        Assert.Equal(2, Param(enemy, "action"));
        enemy.gameObject.SendMessage("AttackNinja", 50f);
        enemy.gameObject.SendMessage("AttackNockOut", 50f);
        Assert.Equal((400f, "KnockOut"), (ninja.myHP, State(ninja)));
    }

    [Fact]
    public void Enemy2WalksUpToThePlayerAndAttacks()
    {
        Play();
        instanceEnemy.Instance.SpawnEnemy(instanceEnemy.Instance.enemy2, 1, new Vector3(-8, 0, 0));
        var enemy = EnemyAt(-8);
        Run(4.6f);
        Assert.Equal(1, Param(enemy, "action"));
        Run(4);
        Assert.Equal(2, Param(enemy, "action"));
        Assert.InRange(enemy.transform.position.x, -3.6f, -0.4f);
    }

    [Fact]
    public void BossThrowsAProjectileThatHurtsAndGoes()
    {
        var ninja = Play();
        instanceEnemy.Instance.SpawnEnemy(instanceEnemy.Instance.boss, 1, new Vector3(6, 0, 0));
        Host.Frame();
        EnemyAt(6).gameObject.SendMessage("PhongAmKhi");
        Assert.NotNull(Named("amkhi(Clone)"));
        Run(1.2f);
        Assert.Equal(490f, ninja.myHP);
        Run(2);
        Assert.Null(Named("amkhi(Clone)"));
    }

    [Fact]
    public void WavesRefillWhileCountSpawnLastsThenReleaseTheCamera()
    {
        Play();
        var spawner = instanceEnemy.Instance;
        void KillDownTo(int left)
        {
            // DestroyObj goes to every enemy past the first left. The frame then removes them and
            // lets spawning react.
            foreach (var e in spawner.listEnemy.Skip(left).ToList()) e.SendMessage("DestroyObj");
            Host.Frame();
        }
        KillDownTo(1);
        // The first two clear-outs each refill the list to eight and use one countSpawn. With none
        // left the list stays at one, and clearing it frees the camera and shows GoGo.
        Assert.Equal((8, 1), (spawner.listEnemy.Count, spawner.countSpawn));
        KillDownTo(1);
        Assert.Equal((8, 0), (spawner.listEnemy.Count, spawner.countSpawn));
        KillDownTo(1);
        Assert.Single(spawner.listEnemy);
        Assert.True(CameraMove.stop);
        KillDownTo(0);
        Assert.False(CameraMove.stop);
        Assert.True(Named("GoGo").activeSelf);

        Host.Press(KeyCode.Q);
        Host.Frame();
        Assert.Equal(5, Host.objects.Count(o => o.name == "enemy1(Clone)"));
    }

    [Fact]
    public void BossZonesStopTheCameraAndSetWaves()
    {
        var ninja = Play();
        Host.Press(KeyCode.D);
        // 3.7 seconds at about three units a second carry the ninja past x 10.5, into Mission1's
        // trigger. The zone is used up, and a boss and three enemies appear beyond x 12.
        Run(3.7f);
        Assert.NotNull(Named("boss(Clone)"));
        Assert.Null(Named("Mission1"));
        Assert.Equal(3, instanceEnemy.Instance.listEnemy.Count(e => e.transform.position.x >= 12 && e.name != "boss(Clone)"));
        Assert.Equal((true, false, 2, 490f), (CameraMove.stop, Named("GoGo").activeSelf, instanceEnemy.Instance.countSpawn, ninja.myHP));
        // Four seconds more pass x 22.5, reaching Mission2 at x 24, which raises countSpawn to 3.
        Run(4);
        Assert.Null(Named("Mission2"));
        Assert.Equal(3, instanceEnemy.Instance.countSpawn);
    }

    [Fact]
    public void CameraFollowsOnlyWhileNotStopped()
    {
        var ninja = Play();
        var camera = Camera.main.transform;
        Host.Press(KeyCode.D);
        Run(0.5f);
        // CameraMove wakes with stop set, so the camera stays at x 0 until stop is cleared.
        Assert.Equal(0f, camera.position.x);
        CameraMove.stop = false;
        Run(0.5f);
        Assert.Equal(ninja.transform.position.x, camera.position.x, 0.1f);
    }

    [Fact]
    public void PauseFreezesTheGameUntilResumed()
    {
        var ninja = Play();
        UIControll.Instance.ShowPause();
        Assert.Equal((true, false, 0f), (Named("Pause").activeSelf, Named("Controls").activeSelf, Time.timeScale));
        Host.Press(KeyCode.D);
        // timeScale 0 makes deltaTime 0, so a held D moves nothing however many frames run.
        Run(1);
        Assert.Equal(0f, ninja.transform.position.x);
        UIControll.Instance.DisActivePause();
        Run(0.5f);
        Assert.Equal((false, true, 1f), (Named("Pause").activeSelf, Named("Controls").activeSelf, Time.timeScale));
        Assert.True(ninja.transform.position.x > 1);
    }

    [Fact]
    public void ReplayReloadsTheLevelAndBackGoesToTheMenu()
    {
        var ninja = Play();
        UIControll.Instance.ShowPause();
        UIControll.Instance.RePlayCurrentScene();
        Host.Frame();
        // A destroyed object compares equal to null, so this shows the reload removed the old
        // ninja.
        Assert.True(ninja == null);
        Assert.Equal(("Game3", 1f), (Application.loadedLevelName, Time.timeScale));
        ninja = One<Ninja>();
        UIControll.Instance.RePlayGame();
        Host.Frame();
        Assert.True(ninja == null);
        Assert.NotNull(One<Ninja>());
        UIControll.Instance.BackToStart();
        Host.Frame();
        Assert.Equal("Start", Application.loadedLevelName);
    }

    [Fact]
    public void ContinueAfterGameOverWatchesAnAdAndRespawns()
    {
        var ninja = Play();
        // Five lethal hits spend all five lives. The ad reports finished, which revives the ninja
        // at full HP and the enemies with it.
        for (int i = 0; i < 5; i++) ninja.takeHit(500);
        Host.Frame();
        Assert.Contains("rewardedVideo", Output(() => UIControll.Instance.ShowAds25s()));
        Assert.Equal((false, 500f, false, true), (ninja.isDead, ninja.myHP, Named("GameOver").activeSelf, Named("Controls").activeSelf));
        Assert.All(instanceEnemy.Instance.listEnemy, e => Assert.False(e.GetComponent<TakeDameEnemy>().isDead));
        Assert.True(ninja.imgHealth[0].gameObject.activeSelf);
        ninja.takeHit(500);
        Assert.True(ninja.isDead);

        UnityEngine.Advertisements.Advertisement.isSupported = false;
        var noAd = Output(() => UIControll.Instance.ShowAds25s());
        // isSupported is static and shared by later tests, so it is put back at once. Without ads
        // nothing prints, yet the test expects the ninja alive and GameOver hidden.
        UnityEngine.Advertisements.Advertisement.isSupported = true;
        Assert.Equal(("", false, false, true), (noAd, ninja.isDead, Named("GameOver").activeSelf, Named("Controls").activeSelf));
    }

    [Fact]
    public void ScratchDictionaryLogsTheLaterEntry()
    {
        Load("Start");
        new GameObject("Dictionary").AddComponent<testDic>();
        // The new component's Start runs in this frame, and its line must be the only output.
        Assert.Equal("truc ninh", Output(Host.Frame).Trim());
    }

    [Fact]
    public void SaveStatusCarriesLivesAndHPIntoTheNextLevel()
    {
        var ninja = Play();
        // A lethal hit costs a life, and 100 more leaves 400. SaveStatus carries both through the
        // reload: fill 0.8 and four lives.
        ninja.takeHit(500);
        ninja.takeHit(100);
        ninja.SaveStatus();
        UIControll.Instance.RePlayGame();
        Host.Frame();
        ninja = One<Ninja>();
        Assert.Equal((400f, 0.8f), (ninja.myHP, ninja.imgHP.fillAmount));
        Assert.Equal(4, ninja.imgHealth.Count(life => life.gameObject.activeSelf));
    }
}
