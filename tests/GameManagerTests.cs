/*
 * Checks the GameManager's static save store, file helpers, per-frame event tags, name lists,
 * sounds and small helpers in a started scene whose files live under dir. A new run of the game is
 * imitated by reset() followed by a second start(), and only SaveData is expected to come through
 * it. Every other test stays within one run.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameManagerTests : SceneTest
{
    [Fact]
    public void SaveDataComesBackInANewRun()
    {
        start();
        // Keys never set give back the default passed in.
        Assert.Equal(7, GameManager.GetInt("coins", 7));
        Assert.Equal(0.5f, GameManager.GetFloat("volume", 0.5f));
        Assert.Equal("none", GameManager.GetString("hero", "none"));
        GameManager.SetInt("coins", 5);
        GameManager.SetInt("coins", 6);
        GameManager.SetFloat("volume", 0.25f);
        GameManager.SetString("hero", "Ada");
        GameManager.SetString("pet", null);
        GameManager.SetString("rival", "Bo");
        GameManager.Save();
        // Six Set calls on five distinct keys must leave five files, one per key, with coins
        // holding its last value.
        Assert.Equal(5, Directory.GetFiles(Path.Combine(dir, "SaveData"), "*.txt").Length);

        reset();
        start();
        Assert.Equal(6, GameManager.GetInt("coins"));
        Assert.Equal(0.25f, GameManager.GetFloat("volume"));
        Assert.Equal("Ada", GameManager.GetString("hero"));
        // A null string must read back as "" rather than as the default.
        Assert.Equal(("", "Bo"), (GameManager.GetString("pet", "none"), GameManager.GetString("rival")));
    }

    [Fact]
    public void FilesRoundTripAndMissingFilesGiveNull()
    {
        start();
        string[] lines = { "first", "two\nlines", "" };
        // A value holding a newline and an empty last value must survive both formats, and the
        // encrypted file must not contain the plain text.
        GameManager.saveStringsEncrypted("Notes/a.txt", lines);
        Assert.Equal(lines, GameManager.loadStringsEncrypted("Notes/a.txt"));
        Assert.DoesNotContain("first", File.ReadAllText(Path.Combine(dir, "Notes/a.txt")));
        GameManager.saveStrings("plain.txt", lines);
        Assert.Equal(lines, GameManager.loadStrings("plain.txt"));

        byte[] png = { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 3, 0, 0, 0, 2, 8, 6, 0, 0, 0 };
        // Only a header is written; the asserts expect the size and point filtering to come from
        // it.
        File.WriteAllBytes(Path.Combine(dir, "pic.png"), png);
        Texture2D image = GameManager.loadImage("pic.png");
        Assert.Equal((3, 2, FilterMode.Point), (image.width, image.height, image.filterMode));

        // A missing file gives null from every loader rather than throwing.
        Assert.Null(GameManager.loadStrings("missing.txt"));
        Assert.Null(GameManager.loadStringsEncrypted("missing.txt"));
        Assert.Null(GameManager.loadImage("missing.png"));
    }

    [Fact]
    public void EventTagsAreReadableInTheNextFrameOnly()
    {
        start();
        // Tags added in a frame stay hidden until the next frame, count their duplicates, and are
        // gone the frame after that.
        GameManager.addEventTags.Add("hit");
        GameManager.addEventTags.Add("hit");
        Assert.False(GameManager.hasEventTag("hit"));
        frames(1);
        Assert.Equal(2, GameManager.getEventTags("hit"));
        Assert.True(GameManager.hasEventTag("hit"));
        frames(1);
        Assert.False(GameManager.hasEventTag("hit"));
    }

    [Fact]
    public void RandomNamesComeFromTheShippedLists()
    {
        GameManager gm = start();
        string[] first = File.ReadAllLines(Path.Combine(dir, "firstname.txt"));
        string[] last = File.ReadAllLines(Path.Combine(dir, "lastname.txt"));
        for (int i = 0; i < 20; i++)
        {
            Assert.Contains(gm.getRandomFirstName(), first);
            Assert.Contains(gm.getRandomLastName(), last);
        }
    }

    [Fact]
    public void Helpers()
    {
        GameManager gm = start();
        // From (1, 1) to (1, 5) points straight up along +y: atan2(4, 0) gives 90 degrees.
        Assert.Equal(90, GameManager.getAngle(1, 1, 1, 5), 3);
        // Tags are not counted, which leaves "Hi".
        Assert.Equal(2, GameManager.getRichTextLength("<b>Hi</b>"));
        // 0.5 × 255 = 127.5 must give 7F, that is 127, so the fraction is dropped and not rounded
        // up.
        Assert.Equal("FF7F00", GameManager.getHexFromColor(new Color(1, 0.5f, 0, 1)));
        Color rainbow = GameManager.getRainbow(0.25f);
        Assert.Equal((1f, 0f, 0.5f), (rainbow.r, rainbow.g, rainbow.b));
        string hash = GameManager.getNewHash();
        Assert.Matches("^[0-9a-f]{32}$", hash);
        Assert.NotEqual(hash, GameManager.getNewHash());

        // Both copies must carry particle 0's Fade values, duration 1 and spawnEuler (90, 0, 0),
        // whether into a new object or into an existing Fade.
        Fade original = gm.particle[0].GetComponent<Fade>();
        Fade copy = GameManager.CopyComponent(original, new GameObject("Copy"));
        Assert.Equal((1f, new Vector3(90, 0, 0)), (copy.duration, copy.spawnEuler));
        Fade other = new GameObject("Other").AddComponent<Fade>();
        GameManager.CopyComponentTo(original, other);
        Assert.Equal(1f, other.duration);

        gm.item[1].GetComponent<Item>().id = 9;
        // identifyItems must set item[1]'s id back to 1 after it was set to 9.
        gm.identifyItems();
        Assert.Equal(1, gm.item[1].GetComponent<Item>().id);
        // Shakes below the cap simply add up: 2 + 3 = 5.
        GameManager.addShake(2);
        GameManager.addShake(3);
        Assert.Equal(5, GameManager.shake);
        Texture2D cursor = new Texture2D(8, 8);
        gm.changeCursor(cursor, new Vector2(0, 0));
        Assert.Same(cursor, gm.currentCursor);
        gm.setStandardLocalTime(4);
        Assert.Equal(4, GameManager.standardLocalTime);
        gm.exitGame();
        Assert.True(Application.hasQuit);
    }

    [Fact]
    public void SoundsPlayByIdAndUnknownIdsPlayNothing()
    {
        GameManager gm = start();
        MiniSound sound = gm.GetComponent<MiniSound>();
        // playSound uses the AudioSource that is not the music source. An unknown id must leave it
        // silent, and each numbered variant must load its matching clip from MiniSound.
        AudioSource source = gm.GetComponents<AudioSource>().Single(s => s != gm.musicSource);
        gm.playSound("unknown");
        Assert.False(source.isPlaying);
        gm.playSound("click");
        Assert.True(source.isPlaying);
        Assert.Same(sound.sound, source.clip);
        gm.playSound2("click");
        Assert.Same(sound.sound2, source.clip);
        gm.playSound3("click");
        Assert.Same(sound.sound3, source.clip);
        gm.playSound4("click");
        Assert.Same(sound.sound4, source.clip);
    }
}
