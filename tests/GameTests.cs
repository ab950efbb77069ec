/*
 * Drives the game through Host with the typed commands Main reads, then checks saved prefs, label
 * texts, spawned copies and the player car's transform. Each test begins with Start, which wipes
 * and reseeds PlayerPrefs and builds a fresh host, because prefs, input and the game's static
 * fields outlive a host. Clicks are points on the host's 960 x 540 screen, and run N advances N
 * frames.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    // Screen points of the buttons on the host's 960 x 540 screen.
    const string MusicButton = "click 32 32", CarLeft = "click 32 270", CarRight = "click 928 270";
    const string TerrainLeft = "click 152 199", TerrainRight = "click 824 199", PlayButton = "click 480 486", MenuButton = "click 40 40";

    /// <summary>
    /// Prefs live in a file in the working directory, so all three are reset before the new host's
    /// scripts read them.
    /// </summary>
    static Host Start(float total = 0, float best = 0, int music = 0) {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetFloat("totalScore", total);
        PlayerPrefs.SetFloat("highestScore", best);
        PlayerPrefs.SetInt("musicPlay", music);
        return new Host();
    }

    static void Do(Host host, string command) => Assert.Null(host.Command(command));

    /// <summary>
    /// The play button's frame requests the scene and Frame loads it at the end of that same frame,
    /// so the scene has already switched here.
    /// </summary>
    static Host Play(Host host) {
        Do(host, PlayButton);
        Assert.Equal("playScene", host.scene);
        return host;
    }

    static Transform Player(Host host) => host.car.thePlayerCar.transform;

    static void MoveTo(Host host, float z) => Player(host).position = new Vector3(Player(host).position.x, Player(host).position.y, z);

    static GameObject[] Enemies(Host host) => host.car.enemyArr.Cast<GameObject>().ToArray();

    /// <summary>
    /// Steps one frame at a time so the loop stops on the very frame the run ends, giving up after
    /// 2000.
    /// </summary>
    static void DriveUntilCrash(Host host) {
        for (int i = 0; i < 2000 && carController.isGameRunning; i++) Do(host, "run 1");
        Assert.False(carController.isGameRunning);
    }

    [Fact]
    public void MusicButtonSwitchesThePrefAndARunPlaysOrPausesTheMusic() {
        var host = Start();
        Do(host, MusicButton);
        Do(host, "run 1");
        Assert.Equal(1, PlayerPrefs.GetInt("musicPlay"));
        Assert.Contains("button musicOnTexture", host.Show());
        Do(host, MusicButton);
        Do(host, "run 1");
        Assert.Equal(0, PlayerPrefs.GetInt("musicPlay"));
        Assert.Contains("button musicOffTexture", host.Show());
        Assert.False(Play(host).car.audio.isPlaying);
        Assert.True(Play(Start(music: 1)).car.audio.isPlaying);
    }

    [Fact]
    public void CarButtonsStepThroughTheCarsWithTheirLockNotices() {
        var host = Start();
        Do(host, CarRight);
        Assert.Equal("myCar2", host.menu.thePlayerCar.name);
        Assert.Equal("You need 50 miles in total you had 0.00", host.menu.noticeText2.text);
        Do(host, CarLeft);
        Do(host, CarLeft);
        Assert.Equal("myCar7", host.menu.thePlayerCar.name);
        Assert.Single(GameObject.clones);

        host = Start(total: 300);
        Do(host, CarLeft);
        Assert.Equal("myCar7", host.menu.thePlayerCar.name);
        Assert.Equal("", host.menu.noticeText2.text);
    }

    [Fact]
    public void TerrainButtonsStepThroughTheTerrainsWithTheirLockNotices() {
        var host = Start();
        Do(host, TerrainRight);
        Assert.Equal("Terrain 2", host.menu.terrainText.text);
        Assert.Equal("You need 15 mile in single your best is 0.00", host.menu.noticeText.text);
        Do(host, TerrainLeft);
        Do(host, TerrainLeft);
        Assert.Equal("Terrain 4", host.menu.terrainText.text);

        host = Start(best: 45);
        Do(host, TerrainLeft);
        Assert.Equal("Terrain 4", host.menu.terrainText.text);
        Assert.Equal("", host.menu.noticeText.text);
    }

    [Fact]
    public void PlayStartsARunOnlyWithAnUnlockedCarAndTerrain() {
        var host = Start();
        Do(host, CarRight);
        Do(host, PlayButton);
        Assert.Equal("mainMenu", host.scene);
        Do(host, CarLeft);
        Do(host, TerrainRight);
        Do(host, PlayButton);
        Assert.Equal("mainMenu", host.scene);

        host = Start(total: 100, best: 15);
        Do(host, CarRight);
        Do(host, CarRight);
        Do(host, TerrainRight);
        Play(host);
        Assert.Equal(2, PlayerPrefs.GetInt("myCarSelected"));
        Assert.Equal(1, PlayerPrefs.GetInt("myTerrainSelected"));
        Assert.Equal("myCar3", host.car.thePlayerCar.name);
        Assert.Equal("myTerrain2", host.car.myTerrain.name);
    }

    [Fact]
    public void TheCarSpeedsUpAndSteersByAxisOrByTilt() {
        var host = Start();
        Screen.sleepTimeout = -2; // the device's own setting: a run keeps the screen on itself
        Play(host);
        Assert.Equal(-1, Screen.sleepTimeout);
        Do(host, "run 100");
        Assert.Equal(0.501f, host.car.carSpeed, 3);
        Assert.Equal("miles :- 0.03", host.car.myScoreText.text);
        Do(host, "axis 1");
        Do(host, "run 10");
        Assert.Equal(0.12f, Player(host).rotation.y, 2);
        Assert.InRange(Player(host).position.x, 1012.6f, 1015.5f);
        Do(host, "run 200");
        Assert.InRange(Player(host).position.x, 1015f, 1015.5f);

        host = Play(Start());
        Do(host, "axis 1");
        Do(host, "tilt -1");
        Do(host, "platform Android");
        Do(host, "run 60");
        Assert.Equal(-0.12f, Player(host).rotation.y, 2);
        Assert.InRange(Player(host).position.x, 1009.5f, 1012.4f);
    }

    [Fact]
    public void ANewRoadPieceComesAheadAndTheOldOneGoes() {
        var host = Start(best: 15);
        Do(host, TerrainRight);
        Play(host);
        MoveTo(host, 890);
        Do(host, "run 1");
        Assert.Equal(0, host.car.myTerrain.transform.position.z);
        MoveTo(host, 901);
        Do(host, "run 1");
        Assert.Equal(1980, host.car.myTerrain.transform.position.z);
        MoveTo(host, 2190);
        Do(host, "run 1");
        Assert.True(host.car.myTerrainOld);
        MoveTo(host, 2201);
        Do(host, "run 1");
        Assert.False(host.car.myTerrainOld);
        Assert.Single(GameObject.clones, o => o.name == "myTerrain2");
    }

    [Fact]
    public void TrafficComesAheadInTheCarsLaneEveryDiffMinAndGoesOncePassed() {
        var host = Play(Start());
        MoveTo(host, 300);
        Do(host, "run 20");
        Assert.Empty(Enemies(host));
        Do(host, "run 1");
        var enemy = Assert.Single(Enemies(host));
        Assert.Equal(Player(host).position.x, enemy.transform.position.x);
        Assert.Equal(180, enemy.transform.position.z - Player(host).position.z, 0);
        MoveTo(host, host.car.lastZPos + 149);
        Do(host, "run 1");
        Assert.Single(Enemies(host));
        MoveTo(host, enemy.transform.position.z + 16);
        Do(host, "run 1");
        Assert.DoesNotContain(enemy, Enemies(host));
        Assert.False(enemy);
    }

    [Fact]
    public void AllSevenEnemiesAppear() {
        var host = Play(Start());
        Do(host, "run 20");
        bool seen = false;
        for (int i = 0; i < 300 && !seen; i++) {
            MoveTo(host, Player(host).position.z + 200);
            Do(host, "run 1");
            seen = Enemies(host).Any(e => e.name == "myEnemy7" && e.transform.position.y == 1.059613f);
        }
        Assert.True(seen);
    }

    [Fact]
    public void TwoEnemiesPassedInTheSameFrameAreBothRemoved() {
        var host = Play(Start());
        foreach (float x in new[] { 1009f, 1012f }) {
            var enemy = (GameObject)GameObject.Instantiate(host.car.myEnemy1, new Vector3(x, 0, 100), Quaternion.identity);
            enemy.tag = "enemy";
            host.car.enemyArr.Add(enemy);
        }
        MoveTo(host, 120);
        Do(host, "run 1");
        Assert.Empty(Enemies(host));
    }

    [Fact]
    public void CrashingIntoTheFirstEnemySavesTheMilesAndGoesBackToTheMenu() {
        var host = Play(Start(total: 5));
        while (Enemies(host).Length == 0) Do(host, "run 1");
        var first = Enemies(host)[0];
        DriveUntilCrash(host);
        Assert.InRange(first.transform.position.z - Player(host).position.z, 0, Host.CarLength);
        float miles = Player(host).position.z / 1000;
        Assert.Equal(miles, PlayerPrefs.GetFloat("highestScore"));
        Assert.Equal(5 + miles, PlayerPrefs.GetFloat("totalScore"), 3);
        Do(host, "run 29");
        Assert.Equal("playScene", host.scene);
        Do(host, "run 1");
        Assert.Equal("mainMenu", host.scene);
    }

    [Fact]
    public void ACrashSavesOnceAndKeepsAHigherBest() {
        var host = Play(Start(total: 5, best: 100));
        DriveUntilCrash(host);
        float miles = Player(host).position.z / 1000;
        Do(host, "run 30");
        Assert.Equal("mainMenu", host.scene);
        Assert.Equal(100, PlayerPrefs.GetFloat("highestScore"));
        Assert.Equal(5 + miles, PlayerPrefs.GetFloat("totalScore"), 3);
    }

    [Fact]
    public void MaxSpeedAndTrafficSpacingRiseAtTheirFrameThresholds() {
        var host = Play(Start());
        foreach (var (frame, maxSpeed, diffMin) in new[] { (500, 1f, 150), (501, 1f, 130), (1001, 1.5f, 110), (2001, 2f, 100), (3001, 2.5f, 80), (4001, 3f, 80), (5001, 3.5f, 80) }) {
            carController.frameCount = frame - 1;
            Do(host, "run 1");
            Assert.Equal(maxSpeed, host.car.carMaxSpeed);
            Assert.Equal(diffMin, host.car.diffMin);
        }
    }

    [Fact]
    public void TheMenuButtonEndsARun() {
        var host = Play(Start());
        Do(host, MenuButton);
        Assert.Equal("mainMenu", host.scene);
    }

    [Fact]
    public void FpsShowsTheMeanRateOrDisablesItselfWithoutAGUIText() {
        var host = Play(Start());
        Do(host, "run 16");
        Assert.Equal("30.00", host.counter.guiText.text);

        var counter = new GameObject("fps").AddComponent<fps>();
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        counter.Start();
        Console.SetOut(console);
        Assert.Contains("FramesPerSecond needs a GUIText component!", output.ToString());
        Assert.False(counter.enabled);
    }
}
