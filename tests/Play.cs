using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scene through its commands, as a player would: a finger on the screen steers
/// the ball each frame toward a chosen x until it lands on the next stair. The engine is shared, so
/// tests run one at a time, each on a new scene with fresh preferences and a fixed seed.
/// </summary>
public abstract class Play : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();
    protected Scene scene;
    float finger = 540;

    protected Play()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        Start();
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected void Start()
    {
        scene = Scene.Build();
        Run("wait 0.02");
    }

    protected string Run(string command)
    {
        return Program.Run(scene, command);
    }

    protected string Screen => Program.Screen(scene);
    protected int Score => scene.GameManager.GetPoint();

    protected bool Open(string panel)
    {
        return scene.Panels.Single(p => p.name == panel).activeInHierarchy;
    }

    /// <summary>
    /// False when play has stopped: a fail or the finish.
    /// </summary>
    protected bool Hop(Func<GameObject, float> aim)
    {
        GameObject next = scene.NextStair();
        Run("down " + finger.ToString(CultureInfo.InvariantCulture));
        for (int frame = 0; frame < 250 && scene.NextStair() == next && scene.GameManager.gameStarted; frame++)
        {
            finger += (aim(next) - scene.Ball.transform.position.x) * 120;
            Run("move " + finger.ToString(CultureInfo.InvariantCulture));
            Run("wait 0.02");
        }
        Run("up");
        return scene.GameManager.gameStarted;
    }

    protected void HopUntil(Func<GameObject, bool> stairIsNext, Func<GameObject, float> aim)
    {
        for (int hops = 0; !stairIsNext(scene.NextStair()); hops++)
        {
            Assert.True(hops < 60 && Hop(aim), "play stopped before the stair came");
        }
    }

    protected StairScript[] Pieces(GameObject stair)
    {
        return stair.GetComponentsInChildren<StairScript>();
    }

    protected float Centre(GameObject stair)
    {
        StairScript right = Pieces(stair).FirstOrDefault(p => p.itsColor == scene.Ball.ballColor || p.tag == "ColorChanger");
        return right == null ? stair.transform.position.x : right.transform.position.x;
    }

    protected float OnPerfect(GameObject stair)
    {
        PerfectScript perfect = stair.GetComponentsInChildren<PerfectScript>().FirstOrDefault();
        return perfect == null ? Centre(stair) : (Centre(stair) + perfect.transform.position.x) / 2;
    }

    /// <summary>
    /// Away from the perfect point, on the right piece: always missed on a Stair1.
    /// </summary>
    protected float Plain(GameObject stair)
    {
        PerfectScript perfect = stair.GetComponentsInChildren<PerfectScript>().FirstOrDefault();
        float centre = Centre(stair);
        if (perfect == null)
        {
            return centre;
        }
        return centre + (perfect.transform.position.x > centre ? -1 : 1) * (stair.tag == "Stair1" ? 1f : 0.35f);
    }

    protected float WrongPiece(GameObject stair)
    {
        return Pieces(stair).First(p => p.itsColor != scene.Ball.ballColor).transform.position.x;
    }

    /// <summary>
    /// Steers off the first stair: play goes on until the ball is 3 below its start.
    /// </summary>
    protected void FallAtTheStart()
    {
        Run("down 540");
        Run("move 1540");
        Run("wait 0.5");
        Assert.True(scene.GameManager.gameStarted);
        Run("wait 0.5");
    }

    protected void FailOnWrongColour(int leastScore)
    {
        HopUntil(stair => stair.tag == "Stair3" && Score >= leastScore, Centre);
        Assert.False(Hop(WrongPiece));
        Run("wait 0.3");
    }
}
