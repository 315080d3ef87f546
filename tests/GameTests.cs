/*
 * Plays the game end to end: each test relaunches it with Play.Start, drives it with thrown balls,
 * waits and single frames, then reads back what the player would see: texts, colours, scales,
 * enabled colliders, the skybox, the music and the save file. A frame is 0.02 s, so each throw and
 * each Wait moves the game clock, and the timer strings below include those frames.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test plays one thing that the game does, as the example plays it: frames and balls hitting named objects.
public class GameTests
{
    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Selected buttons are expected white and the rest green, so this reads the colour of the
    /// button's Text.
    /// </summary>
    static Color TextColor(string name) => Find(name).GetComponent<Text>().color;

    /// <summary>
    /// Scene.Build puts the AudioSource on the same object as the LevelManager, so this is the
    /// music player.
    /// </summary>
    static AudioSource music => Scene.levelManager.GetComponent<AudioSource>();

    [Fact]
    public void StartCreatesTheSaveShowsTheFirstPairAndSpawnsTheStartLevel()
    {
        Play.Start();

        // With no save file present, starting writes one holding 0.
        Assert.Equal("0", File.ReadAllText(Play.save));
        Assert.Equal(Color.white, TextColor("Button_Wave1"));
        Assert.Equal(Color.white, TextColor("Button_Cage1"));
        Assert.Same(Scene.levelManager.skybox1, RenderSettings.skybox);
        Assert.Equal(180f, RenderSettings.skybox.GetFloat("_Rotation"));
        Assert.Equal(1f, RenderSettings.skybox.GetFloat("_Exposure"));
        Assert.Same(Scene.levelManager.bgmusic1, music.clip);
        Assert.True(music.isPlaying);
        Assert.Equal("Level1(Clone)", LevelManager.currentLevel.name);
        // Level1 is built with one row of two blocks, so its clone starts with Block1 and Block2.
        Assert.Equal(new[] { "Block1", "Block2" }, Play.blocks());
        Assert.Equal("Lives: 3", Scene.Text("LivesText"));
    }

    [Fact]
    public void AThrowCountsStartsTheTimerAndTheBallLastsSevenSeconds()
    {
        Play.Start();

        // A throw at nothing still counts as a ball and starts the level; its one frame of 0.02 s
        // leaves 29.98 of Level1's 30 seconds.
        GameObject ball = Scene.Throw(null);

        Assert.Equal("Balls:  0", Scene.Text("BallsText"));
        Assert.True(LevelManager.isPlaying);
        Assert.Equal("Timer: 29.98", Scene.Text("TimerText"));
        // 6.9 s is 345 frames and the ball is still there; 0.2 s more (10 frames) takes it past
        // seven seconds and it is gone.
        Scene.Wait(6.9f);
        Assert.Contains(ball, GameObject.FindGameObjectsWithTag("ball"));
        Scene.Wait(0.2f);
        Assert.DoesNotContain(ball, GameObject.FindGameObjectsWithTag("ball"));
        Scene.Throw(null);
        Assert.Equal("Balls:  1", Scene.Text("BallsText"));
    }

    [Fact]
    public void AHitBlockTakesTheBallColourScoresAndGoesAfterAFewTenths()
    {
        Play.Start();
        GameObject block = Find("Block1");

        Scene.Throw("Block1");

        // The hit block turns red and scores 100 at once but stays in the scene until the 0.3 s
        // wait (15 frames) has passed.
        Assert.Equal(Color.red, block.GetComponent<Renderer>().material.color);
        Assert.Equal("Score:  100", Scene.Text("ScoreText"));
        Assert.Equal(0f, Find("StartMenu").transform.localScale.x);
        Assert.Equal(0f, Find("EnvMenu").transform.localScale.x);
        Assert.Contains("Block1", Play.blocks());
        Scene.Wait(0.3f);
        Assert.Equal(new[] { "Block2" }, Play.blocks());
    }

    [Fact]
    public void AWaveButtonStartsItsStageOnTheNextFrame()
    {
        // A save of 2 unlocks the second button pair, so Button_Wave2 has an enabled collider and
        // the throw can hit it.
        Play.Start("2");

        Scene.Throw("Button_Wave2");

        Assert.Equal(Color.white, TextColor("Button_Wave2"));
        Assert.Equal(Color.green, TextColor("Button_Wave1"));
        // The ball is gone after hitting the button; waveNum 1 gives level 1*10+1 = 11, and the
        // selection is back to 0 once the stage has started.
        Assert.Empty(GameObject.FindGameObjectsWithTag("ball"));
        Assert.Equal("Level: 11", Scene.Text("LevelText"));
        Assert.Equal(0, LevelManager.menuLevelSelect);
        Assert.Equal(0f, Find("StartMenu").transform.localScale.x);
        Assert.Equal(0f, Find("EnvMenu").transform.localScale.x);
        Assert.False(Find("Button_Wave2").GetComponent<BoxCollider>().enabled);
        Assert.False(Find("StartMenuPlane").GetComponent<MeshCollider>().enabled);
        Assert.False(Find("EnvMenuPlane").GetComponent<MeshCollider>().enabled);
        Assert.Same(Scene.levelManager.skybox2, RenderSettings.skybox);
        Assert.Same(Scene.levelManager.bgmusic2, music.clip);
        Assert.NotNull(Find("SolidIce(Clone)"));
        Assert.Equal("Timer: 39.98", Scene.Text("TimerText"));
        Assert.False(LevelManager.isPlaying);
    }

    [Fact]
    public void ACageButtonScalesTheWalls()
    {
        Play.Start("2");

        Scene.Throw("Button_Cage2");

        Assert.Equal(Color.white, TextColor("Button_Cage2"));
        Assert.Equal(Color.green, TextColor("Button_Cage1"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("ball"));
        // Button_Cage2 carries cageSize 2, which becomes the selection and the scale of Walls.
        Assert.Equal(2f, LevelManager.menuCageSelect);
        Assert.Equal(new Vector3(2, 2, 2), Find("Walls").transform.localScale);
    }

    // A ball is destroyed when it hits a menu button, so the example never sees it leave one; the engine's
    // message is sent here as the engine would send it.
    [Fact]
    public void ABallLeavingAMenuButtonTurnsItGreen()
    {
        Play.Start();
        GameObject ball = Object.Instantiate(Scene.ball, new Vector3(0, 0, 0), Quaternion.identity);
        Engine.Frame(Scene.step);

        ball.SendMessage("OnCollisionExit", new Collision(Find("Button_Cage1")));

        Assert.Equal(Color.green, TextColor("Button_Cage1"));
    }

    [Fact]
    public void UnderTenSecondsTheBlackHoleGrowsAndUnderEightTheSkyDarkens()
    {
        Play.Start();
        ParticleSystem blackHole = Find("BlackHoleGravity").GetComponent<ParticleSystem>();
        Scene.Throw(null);

        Scene.Wait(19f);
        // After the throw frame and 950 more frames the timer reads 10.98; above ten seconds the
        // black hole keeps its size of 1.
        Assert.Equal("Timer: 10.98", Scene.Text("TimerText"));
        Assert.Equal(1f, blackHole.startSize);

        Scene.Wait(2f);
        // Two seconds on, at 8.98, the black hole has grown while the sky keeps full exposure.
        Assert.True(blackHole.startSize > 2);
        Assert.Equal(1f, RenderSettings.skybox.GetFloat("_Exposure"));

        Scene.Wait(1.5f);
        // At 7.48, below eight seconds, the exposure has dropped under 1.
        Assert.True(RenderSettings.skybox.GetFloat("_Exposure") < 1);
    }

    [Fact]
    public void TimingOutCostsALifeAndTheThirdEndsTheRun()
    {
        Play.Start();
        Scene.Throw("Block1");
        // 31 s runs past the 30 s limit: a life is lost, the title shows, both blocks are back
        // with a full timer, and the 100 already scored stays.
        Scene.Wait(31f);

        Assert.Equal("Lives: 2", Scene.Text("LivesText"));
        Assert.Equal(0.01f, Find("TitleText").transform.localScale.x);
        Assert.Contains("Timed Out!", Scene.Text("TitleText"));
        Assert.Equal("Timer: 30.00", Scene.Text("TimerText"));
        Assert.Equal("Score:  100", Scene.Text("ScoreText"));
        Assert.Equal(new[] { "Block1", "Block2" }, Play.blocks());
        Assert.False(LevelManager.isPlaying);

        Scene.Throw(null);
        Scene.Wait(31f);
        Assert.Equal("Lives: 1", Scene.Text("LivesText"));
        // The save is raised to 2 before the third time-out so that the reset after game over
        // unlocks the second button pair, checked below.
        File.WriteAllText(Play.save, "2");
        Scene.Throw(null);
        Scene.Wait(31f);

        Assert.Contains("GAME OVER", Scene.Text("TitleText"));
        Assert.Equal("Lives: 3", Scene.Text("LivesText"));
        Assert.Equal("Score:  0", Scene.Text("ScoreText"));
        Assert.Equal("Balls:  0", Scene.Text("BallsText"));
        Assert.Equal("Level: 1", Scene.Text("LevelText"));
        Assert.Equal(0.66f, Find("StartMenu").transform.localScale.x);
        Assert.Equal(0.66f, Find("EnvMenu").transform.localScale.x);
        Assert.Equal(0.01f, Find("Button_Wave2").transform.localScale.x);
        Assert.True(Find("Button_Cage2").GetComponent<BoxCollider>().enabled);
        Scene.Throw(null);
        Assert.Equal("Balls:  1", Scene.Text("BallsText"));
    }

    [Fact]
    public void ClearingALevelAddsTheBonusAndWaitsOnTheNextLevel()
    {
        Play.Start();

        Play.Clear();

        // Two blocks at 100 each plus a bonus of 2900 give 3100.
        Assert.Equal("Score:  3100", Scene.Text("ScoreText"));
        Assert.Contains("Bonus Points: 2900", Scene.Text("TitleText"));
        Assert.Equal("Level: 2", Scene.Text("LevelText"));
        Assert.Equal("Level2(Clone)", LevelManager.currentLevel.name);
        Assert.False(LevelManager.isPlaying);
        // The next level waits for a throw, so a second later its timer still shows Level2's full
        // 25 seconds.
        Scene.Wait(1f);
        Assert.Equal("Timer: 25.00", Scene.Text("TimerText"));
        Assert.Equal("1", File.ReadAllText(Play.save));
    }

    [Fact]
    public void ClearingLevel60WinsAndTheNextClearKeepsTheSave()
    {
        Play.Start();
        LevelManager.playerLevel = 60;

        // Clearing level 60 wins and returns to level 1 with its menus and first skybox, saving 7;
        // the next clear reaches level 2 and the save stays at 7.
        Play.Clear();

        Assert.Contains("#Awesome!", Scene.Text("TitleText"));
        Assert.Equal("Level: 1", Scene.Text("LevelText"));
        Assert.Equal("Score:  0", Scene.Text("ScoreText"));
        Assert.Equal(0.66f, Find("StartMenu").transform.localScale.x);
        Assert.Same(Scene.levelManager.skybox1, RenderSettings.skybox);
        Assert.Equal("7", File.ReadAllText(Play.save));
        Play.Clear();
        Assert.Equal("Level: 2", Scene.Text("LevelText"));
        Assert.Equal("7", File.ReadAllText(Play.save));
    }

    [Fact]
    public void ChoosingLevel61Wins()
    {
        Play.Start();
        Scene.Throw(null);
        // Selecting level 61 while a level is in play wins on the next frame, as clearing level 60
        // does.
        LevelManager.menuLevelSelect = 61;

        Engine.Frame(Scene.step);

        Assert.Contains("#Awesome!", Scene.Text("TitleText"));
        Assert.Equal("Level: 1", Scene.Text("LevelText"));
        Assert.Equal(0.66f, Find("EnvMenu").transform.localScale.x);
        Assert.Equal("7", File.ReadAllText(Play.save));
    }
}
