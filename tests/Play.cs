using System.IO;
using UnityEngine;
using Xunit;

// The behaviours keep static state and the scene is global, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts each test from a new launch of the game: the statics as the program starts them, the save file
// as given (none when null), the example's scene and its first frame.
static class Play
{
    public static string save => Application.dataPath + "/gameSave.txt";

    public static void Start(string saved = null)
    {
        BallStrike.player1Score = 0;
        BallStrike.ballsUsed = -1;
        LevelManager.isPlaying = false;
        LevelManager.playerLevel = 1;
        LevelManager.menuLevelSelect = 0;
        LevelManager.menuCageSelect = 0;
        LevelManager.activatePulsate = false;
        if (saved == null)
            File.Delete(save);
        else
            File.WriteAllText(save, saved);
        Scene.Build();
        Engine.Frame(Scene.step);
    }

    // Hits every block of the level and waits until they are gone.
    public static void Clear()
    {
        foreach (GameObject block in GameObject.FindGameObjectsWithTag("blocks"))
            Scene.Throw(block.name);
        Scene.Wait(0.4f);
    }

    public static string[] blocks() => System.Array.ConvertAll(GameObject.FindGameObjectsWithTag("blocks"), block => block.name);
}
