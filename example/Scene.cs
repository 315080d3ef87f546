// The engine's part of the game, over the stand-in for the engine: the scene that the editor holds, the
// frames that the engine runs and the balls that the player throws.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    // 50 frames a second
    public const float step = 0.02f;

    public static GameObject ball;
    public static LevelManager levelManager;

    public static void Build()
    {
        Engine.Clear();
        GameObject eventSystem = new GameObject("EventSystem");
        eventSystem.AddComponent<AudioSource>();
        levelManager = eventSystem.AddComponent<LevelManager>();
        // Blank placeholders for the skyboxes and the music, set by field name as the editor does.
        for (int n = 1; n <= 6; n++)
        {
            typeof(LevelManager).GetField("skybox" + n).SetValue(levelManager, new Material { name = "skybox" + n });
            typeof(LevelManager).GetField("bgmusic" + n).SetValue(levelManager, new AudioClip { name = "bgmusic" + n });
        }
        levelManager.solidIce = Engine.Prefab(new GameObject("SolidIce"));
        levelManager.movingIce = Engine.Prefab(new GameObject("MovingIce"));

        foreach (string text in new[] { "ScoreText", "BallsText", "LevelText", "LivesText", "TimerText", "TitleText", "TypeWritter" })
            new GameObject(text).AddComponent<Text>();
        GameObject.Find("TitleText").transform.localScale = Vector3.zero;

        Transform startMenu = Menu("StartMenu", "StartMenuPlane");
        Transform envMenu = Menu("EnvMenu", "EnvMenuPlane");
        for (int n = 1; n <= 6; n++)
        {
            Button("Button_Wave" + n, "menu", startMenu, n).AddComponent<menuManager>().waveNum = n - 1;
            Button("Button_Cage" + n, "menuMulti", envMenu, n).AddComponent<cageManager>().cageSize = n;
        }
        new GameObject("Walls");
        new GameObject("BlackHoleGravity").AddComponent<ParticleSystem>();

        GameObject[] levels = { Level("Level1", 30, 2), Level("Level2", 25, 1, 1), Level("Level3", 20, 2, 1) };
        for (int i = 0; i < levels.Length; i++)
            levels[i].GetComponent<levelConfig>().nextLevel = levels[(i + 1) % levels.Length];
        levelManager.startLevel = levels[0];

        ball = Engine.Prefab(new GameObject("Ball") { tag = "ball" });
        ball.AddComponent<BallStrike>();
    }

    static Transform Menu(string name, string plane)
    {
        GameObject menu = new GameObject(name);
        menu.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
        GameObject menuPlane = new GameObject(plane);
        menuPlane.AddComponent<MeshCollider>();
        menuPlane.transform.SetParent(menu.transform);
        return menu.transform;
    }

    // Button 1 is shown, the others start hidden until restartMenu unlocks them.
    static GameObject Button(string name, string tag, Transform menu, int n)
    {
        GameObject button = new GameObject(name) { tag = tag };
        button.AddComponent<Text>().color = Color.green;
        button.AddComponent<BoxCollider>().enabled = n == 1;
        float scale = n == 1 ? 0.01f : 0f;
        button.transform.localScale = new Vector3(scale, scale, scale);
        button.transform.SetParent(menu);
        return button;
    }

    // A level prefab: a root with rows of blocks, as many in each row as given.
    static GameObject Level(string name, float timeLimit, params int[] rows)
    {
        GameObject level = Engine.Prefab(new GameObject(name));
        level.AddComponent<levelConfig>().timeLimit = timeLimit;
        int blocks = 0;
        foreach (int count in rows)
        {
            GameObject row = new GameObject("Row");
            row.transform.SetParent(level.transform);
            for (int i = 0; i < count; i++)
            {
                GameObject block = new GameObject("Block" + ++blocks) { tag = "blocks" };
                block.AddComponent<Renderer>();
                block.AddComponent<BoxCollider>();
                block.transform.SetParent(row.transform);
            }
        }
        return level;
    }

    // The player throws a ball: it starts in the next frame, then hits the named object when that is in the
    // scene with its collider enabled, and leaves it a frame later when the ball is still there.
    public static GameObject Throw(string target)
    {
        GameObject thrown = Object.Instantiate(ball, Vector3.zero, Quaternion.identity);
        Engine.Frame(step);
        GameObject hit = target == null ? null : GameObject.Find(target);
        Collider collider = hit == null ? null : hit.GetComponent<Collider>();
        if (collider == null || !collider.enabled)
            return thrown;
        Collision collision = new Collision(hit);
        thrown.SendMessage("OnCollisionEnter", collision);
        Engine.Frame(step);
        if (GameObject.FindGameObjectsWithTag("ball").Contains(thrown))
            thrown.SendMessage("OnCollisionExit", collision);
        return thrown;
    }

    public static void Wait(float seconds)
    {
        for (int frame = 0; frame < System.Math.Round(seconds / step); frame++)
            Engine.Frame(step);
    }

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    // What the player sees.
    public static string Report()
    {
        string report = string.Join(" | ", new[] { "ScoreText", "BallsText", "LevelText", "LivesText", "TimerText" }.Select(Text));
        if (GameObject.Find("TitleText").transform.localScale.x != 0)
            report += "\nTitle: " + Text("TitleText").Replace("\n", " ");
        if (GameObject.Find("StartMenu").transform.localScale.x != 0)
            report += "\nMenu: " + string.Join(" ", GameObject.FindGameObjectsWithTag("menu").Concat(GameObject.FindGameObjectsWithTag("menuMulti"))
                .Where(button => button.transform.localScale.x != 0).Select(button => button.name));
        string ice = GameObject.Find("SolidIce(Clone)") != null ? "solid" : GameObject.Find("MovingIce(Clone)") != null ? "moving" : "none";
        report += "\nSkybox: " + RenderSettings.skybox.name + " | Music: " + levelManager.GetComponent<AudioSource>().clip.name + " | Ice wall: " + ice;
        return report + "\nBlocks left: " + string.Join(" ", GameObject.FindGameObjectsWithTag("blocks").Select(block => block.name));
    }
}
