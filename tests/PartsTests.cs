/*
 * Checks smaller game parts one at a time, mostly after entering Endless so that the managers and
 * their pools exist. Pools are driven through the Spawn, Recycle and CreatePool extension methods
 * and read back with ObjectPool.CountPooled. Printed lines are captured to see what audio was
 * played. The screenshot test sets Application.dataPath to a fresh temp folder before startup and
 * deletes that folder at the end.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

public class PartsTests : Play
{
    [Fact]
    public void DebugStatTextCountsPools()
    {
        ToEndless();
        Engine.Step();
        string text = Engine.Find("DebugStatText").GetComponent<Text>().text;
        // After entering Endless, each pool line shows 5 (5), except GoldFish, which shows 3 (3).
        Assert.StartsWith("Walrus: 5 (5)\nSeal: 5 (5)\nIceWall0: 5 (5)", text);
        Assert.Contains("\nGoldFish: 3 (3)\n", text);
    }

    [Fact]
    public void ScreenshotKeyWritesPng()
    {
        string folder = Path.Combine(Path.GetTempPath(), "shots-" + System.Guid.NewGuid());
        Directory.CreateDirectory(folder);
        // The screenshot is read from the parent of dataPath, so pointing dataPath at
        // folder/Assets puts screenshot-0.png straight into the temp folder.
        Application.dataPath = Path.Combine(folder, "Assets");
        ToMainMenu();
        Press(KeyCode.F12);
        Engine.Step();
        byte[] png = File.ReadAllBytes(Path.Combine(folder, "screenshot-0.png"));
        Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
        // Reads bytes 16 to 19 as a big-endian 32-bit integer, which must equal Screen.width.
        Assert.Equal(Screen.width, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void NicerOutlineMakesNineCopiesAndClampsDistance()
    {
        ToEndless();
        GM.AddScore(10);
        Engine.Step();
        Text text = Engine.Find("ScoreCounter").GetComponent<Text>();
        // The outline draws every character nine times at four vertices each. For a
        // three-character text such as "\n10" that is 9 * 4 * 3 = 108 vertices.
        Assert.Equal(9 * 4 * text.text.Length, text.vertexCount);
        NicerOutline outline = text.GetComponent<NicerOutline>();
        // Each axis is clamped to -600..600. So 700 becomes 600, -601 becomes -600 and 601 becomes
        // 600, while -5 is kept.
        outline.effectDistance = new Vector2(700, -5);
        Assert.Equal(new Vector2(600, -5), outline.effectDistance);
        outline.effectDistance = new Vector2(-601, 601);
        Assert.Equal(new Vector2(-600, 600), outline.effectDistance);
        // Disabling the outline and marking the vertices dirty makes the next step rebuild plain
        // text at four vertices per character.
        outline.enabled = false;
        text.SetVerticesDirty();
        Engine.Step();
        Assert.Equal(4 * text.text.Length, text.vertexCount);
    }

    [Fact]
    public void ColorFromHexIgnoresHighBits()
    {
        // Only the low 24 bits give RGB and alpha is fixed at 255: 0x33 is 51, 0x66 is 102, 0xCC
        // is 204, and the 0x7F byte is dropped.
        Color32 c = IxveLio.ColorFromHex(0x7F3366CC);
        Assert.Equal(new byte[] { 51, 102, 204, 255 }, new[] { c.r, c.g, c.b, c.a });
    }

    [Fact]
    public void PoolReusesCopiesAndRefillsAfterLoad()
    {
        ToEndless();
        GameObject seal = LevelManager.Instance.Seal;
        var output = Listen();
        // CreatePool(7) adds seven pooled copies and must print nothing that names the seal.
        seal.CreatePool(7);
        Assert.Equal(7, ObjectPool.CountPooled(seal));
        Assert.DoesNotContain("seal", output.ToString());
        GameObject a = seal.Spawn(new Vector3(0, 20, 0));
        Assert.True(a.activeSelf);
        Assert.Equal(6, ObjectPool.CountPooled(seal));
        // A second Recycle must not pool the copy twice, so the count returns to 7, not 8.
        a.Recycle();
        a.Recycle();
        Assert.False(a.activeSelf);
        Assert.Equal(7, ObjectPool.CountPooled(seal));
        // Eight spawns against seven pooled copies leave the count at 0 rather than below it.
        for (int i = 0; i < 8; i++) seal.Spawn(new Vector3(0, 20, 0));
        Assert.Equal(0, ObjectPool.CountPooled(seal));
        GameObject stray = new GameObject("stray");
        // Recycling an object that came from no pool destroys it. Unity's overloaded == then
        // reports it as null after the next step.
        stray.Recycle();
        Engine.Step();
        Assert.True(stray == null);
        // A restart reloads Endless, refilling the seal pool to 5, and a new seal spawns with an
        // active SealAI.
        Find<PauseMenu>().RestartGame();
        Engine.Step();
        Assert.Equal(5, ObjectPool.CountPooled(seal));
        Assert.True(seal.Spawn(new Vector3(0, 20, 0)).GetComponent<SealAI>().isActiveAndEnabled);
    }

    [Fact]
    public void AudioEntityPlaysThenReturnsAndIsSilentWhenSoundOff()
    {
        ToEndless();
        AudioEntity prefab = AudioManager.Instance.audioEntity;
        var output = Listen();
        AudioEntity played = prefab.Spawn(Vector3.zero);
        // The volume and pitch given before playing show up in the printed audio line.
        played.SetVolume(0.2f);
        played.LoadAndPlay(AudioManager.Instance.FishPickupSound, 1.5f);
        Assert.Contains("fish_pickup (pitch 1.5, volume 0.2", output.ToString());
        // The clip ends between 0.15 and 0.25 s: the entity is still active at 0.15 s and back in
        // the pool by 0.25 s.
        Engine.Run(0.15f);
        Assert.True(played.gameObject.activeSelf);
        Engine.Run(0.1f);
        Assert.False(played.gameObject.activeSelf);
        // The next spawn returns the same entity, which shows that it went back to the pool.
        Assert.Same(played, prefab.Spawn(Vector3.zero));
        played.LoadAndPlay(AudioManager.Instance.PlayerMovementSound, 1f);
        // The reused entity plays at volume 1, so the earlier 0.2 does not carry over.
        Assert.Contains("player_move (pitch 1, volume 1)", output.ToString());
        // With sound off, LoadAndPlay prints nothing and deactivates the entity at once.
        AudioManager.Instance.SoundEnabled = false;
        AudioEntity silent = prefab.Spawn(Vector3.zero);
        silent.LoadAndPlay(AudioManager.Instance.SquidPickupSound, 1f);
        Assert.DoesNotContain("squid_pickup", output.ToString());
        Assert.False(silent.gameObject.activeSelf);
    }
}
