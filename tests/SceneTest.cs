using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

// The scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own StreamingAssets folder (with the shipped name lists) and a fresh start:
/// the example's scene, woken and run for one frame.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid());
    protected ExampleScene scene;

    protected SceneTest()
    {
        Directory.CreateDirectory(dir);
        foreach (string name in new[] { "firstname.txt", "lastname.txt" })
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", name), Path.Combine(dir, name));
        }
        Application.streamingAssetsPath = dir;
        reset();
    }

    // A new run of the program: no objects, and the scripts' statics as at launch.
    protected static void reset()
    {
        Host.reset();
        NetworkServer.spawned.Clear();
        Initialize.initialized = false;
        GameManager.gm = null;
        GameManager.dataVals = null;
        GameManager.dataNames = null;
        GameManager.draggingItem = false;
        GameManager.itemsIdentified = false;
        GameManager.shake = 0;
        Application.hasQuit = false;
    }

    protected GameManager start()
    {
        scene = ExampleScene.build();
        frames(1);
        return GameManager.gm;
    }

    protected static void frames(int count_, float deltaTime_ = 1 / 60f)
    {
        for (int i = 0; i < count_; i++) Host.runFrame(deltaTime_);
    }

    public void Dispose()
    {
        Host.reset();
        Directory.Delete(dir, true);
    }
}
