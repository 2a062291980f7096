using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the app afresh, with empty PlayerPrefs, on the example's scene.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        AndroidJavaObject.installedPackages.Clear();
        Application.openedURLs.Clear();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Play("retry");
    }

    protected static MainController Main => MainController.instance;
    protected static Vector3 BallAt => Ball.instance.transform.position;

    /// <summary>The player's input, as the example reads it.</summary>
    protected static void Play(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Do(line);
        }
    }

    /// <summary>Starts the run and rolls straight on until the ball is past z or the run is over.</summary>
    protected static void RollTo(float z)
    {
        Play("up 0.02");
        while (Main.status == MainController.Status.Playing && BallAt.z < z)
        {
            Engine.Run(Time.fixedDeltaTime);
        }
    }

    protected static T[] All<T>() where T : Component => Engine.objects.Where(go => go.IsLive)
        .Select(go => go.GetComponent<T>()).Where(c => c != null).ToArray();

    protected static T Find<T>() where T : Component => All<T>()[0];

    protected static Collider[] ChildColliders(Component parent) =>
        parent.transform.Cast<Transform>().Select(t => t.GetComponent<Collider>()).Where(c => c != null).ToArray();

    protected static System.Collections.Generic.List<string> Sounds => Sound.instance.audioSource.oneShots;
}
