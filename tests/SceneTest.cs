using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs in the city scene as the start builds it, made anew, with a PlayerPrefs file of its own.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        // A fresh prefs file per test keeps a saved seed from leaking into the next test. Parallel
        // runs are off because Scene is shared.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        Scene.Reset();
        CityScene.Build();
    }

    protected static PreCalculate Generation => Find<PreCalculate>("Precalculate");

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static void FramesUntil(Func<bool> done)
    {
        // Up to 3000 frames. The 1 ms sleep lets socket threads run, and the final assert fails
        // the test if the condition never held.
        for (int i = 0; i < 3000 && !done(); i++)
        {
            Scene.Frame();
            Thread.Sleep(1);
        }
        Assert.True(done());
    }
}
