using System.IO;
using UnityEngine;
using Xunit;

// The rules beneath what the game does: stage boundaries, time bonuses, the save and the unlocked buttons.
public class RuleTests
{
    // Clearing the level before a stage's first level brings in its sky, music, ice wall and bonus,
    // and saves its number; level 10 still belongs to stage 1.
    [Theory]
    [InlineData(9, 1, "none", 0, false)]
    [InlineData(10, 2, "SolidIce", 10, false)]
    [InlineData(20, 3, "MovingIce", 10, false)]
    [InlineData(30, 4, "none", 10, true)]
    [InlineData(40, 5, "SolidIce", 15, true)]
    [InlineData(50, 6, "MovingIce", 15, true)]
    public void EnteringAStage(int cleared, int stage, string ice, int bonus, bool pulsate)
    {
        Play.Start();
        LevelManager.playerLevel = cleared;

        Play.Clear();

        Assert.Equal("skybox" + stage, RenderSettings.skybox.name);
        Assert.Equal("bgmusic" + stage, Scene.levelManager.GetComponent<AudioSource>().clip.name);
        Assert.Equal(ice != "none", GameObject.Find(ice + "(Clone)") != null);
        Assert.Equal("Timer: " + (25 + bonus) + ".00", Scene.Text("TimerText"));
        Assert.Equal(stage.ToString(), File.ReadAllText(Play.save));
        Assert.Equal(pulsate, LevelManager.activatePulsate);
    }

    // A timed-out level restarts with the bonus of its stage.
    [Theory]
    [InlineData(15, "SolidIce", 80)]
    [InlineData(45, "SolidIce", 105)]
    public void ATimedOutLevelRestartsWithItsStageBonus(int level, string ice, int seconds)
    {
        Play.Start();
        LevelManager.playerLevel = level;
        Scene.Throw(null);

        Scene.Wait(31f);

        Assert.Equal("Lives: 2", Scene.Text("LivesText"));
        Assert.Equal("Timer: " + seconds + ".00", Scene.Text("TimerText"));
        Assert.NotNull(GameObject.Find(ice + "(Clone)"));
    }

    // A fresh save that reaches stage 2 keeps it when stage 1 is replayed in the same run.
    [Fact]
    public void AnEarlierStageNeverLowersTheSave()
    {
        Play.Start();
        LevelManager.playerLevel = 10;
        Play.Clear();
        Assert.Equal("Level: 11", Scene.Text("LevelText"));
        Assert.Equal("2", File.ReadAllText(Play.save));

        Scene.Throw("Button_Wave1");
        Play.Clear();

        Assert.Equal("Level: 2", Scene.Text("LevelText"));
        Assert.Equal("2", File.ReadAllText(Play.save));
    }

    // Pair 1 is always unlocked, and pair n+1 only when the save is above n.
    [Theory]
    [InlineData("1", 1)]
    [InlineData("2", 2)]
    [InlineData("6", 6)]
    public void TheSaveUnlocksTheButtonPairs(string saved, int pairs)
    {
        Play.Start(saved);

        for (int n = 1; n <= 6; n++)
            foreach (string button in new[] { "Button_Wave" + n, "Button_Cage" + n })
            {
                Assert.Equal(n <= pairs, GameObject.Find(button).GetComponent<BoxCollider>().enabled);
                Assert.Equal(n <= pairs ? 0.01f : 0f, GameObject.Find(button).transform.localScale.x);
            }
    }
}
