/*
 * Checks that starting the example scene sets up one GameManager with its name lists, looping
 * music, cursor and cameras, and that a second Initialize adds no further GameManager.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest
{
    [Fact]
    public void InitializeCreatesTheGameManagerOnce()
    {
        GameManager gm = start();
        Assert.Same(gm, GameObject.Find("Camera").GetComponent<GameManager>());
        Assert.Equal(File.ReadAllLines(Path.Combine(dir, "firstname.txt")), gm.firstNames);
        Assert.Equal(File.ReadAllLines(Path.Combine(dir, "lastname.txt")), gm.lastNames);
        Assert.Same(gm.songs[0], gm.musicSource.clip);
        Assert.True(gm.musicSource.loop && gm.musicSource.isPlaying);
        Assert.Equal(0.3f, gm.musicSource.volume);
        Assert.Same(gm.defaultCursor, gm.currentCursor);
        Assert.Null(gm.hoverCanvas.transform.parent);
        Assert.Same(gm.transform, gm.menuCamera.transform.parent);

        // Keeping the object inactive defers the new component's Awake until gm has been assigned.
        GameObject second = new GameObject("Initialize");
        second.SetActive(false);
        second.AddComponent<Initialize>().gm = scene.gameManager;
        second.SetActive(true);
        frames(1);
        Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(GameManager)));
    }
}
