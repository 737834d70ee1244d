/*
 * Checks camera, view and effect behaviours by their numbers: follow cameras, the minimap zoom, a
 * camera viewport fitted between two markers, the joystick, the screenshot share, saved stats, and
 * effect lifetimes and motion. Objects are built with Make and advanced in 0.02 s frames, so
 * timings are counted in frames.
 */
using System.IO;
using cn.sharesdk.unity3d;
using LitJson;
using UnityEngine;
using Xunit;

public class ViewTests : SceneTest
{
    static GameObject Player(Vector3 position)
    {
        GameObject player = new GameObject("Player") { tag = "Player" };
        player.transform.position = position;
        return player;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Compares positions within 0.01 units, absorbing float error from the rotations.
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
    }

    [Fact]
    public void CameraFollowKeepsItsAnglesAndClampsTheWheelZoomBetween3And20()
    {
        GameObject player = Player(new Vector3(1, 2, 3));
        CameraFollow cam = Make<CameraFollow>(c => c.transform.rotation = Quaternion.Euler(30, 45, 0));
        // Scroll −1 takes the distance from 3 to 13, a second −1 stops at the 20 cap, and +2 drops
        // to the floor of 3; each frame the camera sits at that distance behind the player along
        // its fixed 30/45 angles.
        foreach (var (wheel, distance) in new[] { (0f, 3f), (-1f, 13f), (-1f, 20f), (2f, 3f) })
        {
            Input.SetAxis("Mouse ScrollWheel", wheel);
            player.transform.position += Vector3.right;
            Step();
            Assert.Equal(distance, cam.distance);
            Near(Quaternion.Euler(30, 45, 0) * new Vector3(0, 0, -distance) + player.transform.position, cam.transform.position);
        }
    }

    [Fact]
    public void FollowClosesTheGapToItsStartingOffsetSmoothly()
    {
        GameObject player = Player(Vector3.zero);
        Follow follow = Make<Follow>(f => f.transform.position = new Vector3(0, 5, -5));
        // The first frame records the offset (0, 5, −5) from the player at the origin.
        Step();
        player.transform.position = new Vector3(10, 0, 0);
        Step();
        // One frame after the player jumps 10 along x covers 0.4 of the gap; 300 more frames close
        // it.
        Near(new Vector3(0.4f, 5, -5), follow.transform.position);
        Step(300);
        Near(new Vector3(10, 5, -5), follow.transform.position);
    }

    [Fact]
    public void MinimapFollowsThePlayerAndItsButtonsZoomBetween4And9()
    {
        GameObject player = Player(new Vector3(2, 0, 3));
        UIButton plus = Make<UIButton>(tag: "MiniMapPlus"), minus = Make<UIButton>(tag: "MiniMapReduce");
        Camera cam = null;
        CameraMinimap map = Make<CameraMinimap>(m => cam = m.gameObject.AddComponent<Camera>());
        Step();
        // The minimap sits one unit above the player.
        Near(new Vector3(2, 1, 3), map.transform.position);
        // One plus click takes the size to 4.9; twenty more stop near the floor of 4, and eighty
        // minus clicks stop near 9.
        plus.SendMessage("OnClick");
        Assert.Equal(4.9f, cam.orthographicSize, 3);
        for (int i = 0; i < 20; i++) plus.SendMessage("OnClick");
        Assert.InRange(cam.orthographicSize, 3.89f, 4f);
        for (int i = 0; i < 80; i++) minus.SendMessage("OnClick");
        Assert.InRange(cam.orthographicSize, 9f, 9.11f);
        player.transform.position = new Vector3(-4, 0, 0);
        Step();
        Near(new Vector3(-4, 1, 0), map.transform.position);
    }

    [Fact]
    public void ViewportFitsTheRegionBetweenItsCornersAndTurnsOffWhileTopLeftIsInactive()
    {
        GameObject main = new GameObject("Main") { tag = "MainCamera" };
        main.AddComponent<Camera>().fieldOfView = 90;
        // On the 1280x720 screen these sit at (320, 540) and (960, 180).
        Transform topLeft = new GameObject("TL").transform, bottomRight = new GameObject("BR").transform;
        topLeft.position = new Vector3(-8 / 9f, 0.5f, 1);
        bottomRight.position = new Vector3(8 / 9f, -0.5f, 1);
        Camera cam = null;
        Make<UIViewport>(v =>
        {
            cam = v.gameObject.AddComponent<Camera>();
            v.topLeft = topLeft;
            v.bottomRight = bottomRight;
            v.fullSize = 10;
        });
        // The corners at x 320 to 960 and y 180 to 540 give a rect at 320/1280 = 0.25 and 180/720
        // = 0.25 sized 0.5 by 0.5, and orthographic size 10 × 0.5 = 5.
        Step();
        Assert.Equal(new[] { 0.25f, 0.25f, 0.5f, 0.5f }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height }, (a, b) => System.Math.Abs(a - b) < 1e-4f);
        Assert.Equal(5f, cam.orthographicSize, 3);
        // While the top-left marker is inactive the camera is disabled; reactivating it turns it
        // back on.
        topLeft.gameObject.SetActive(false);
        Step();
        Assert.False(cam.enabled);
        topLeft.gameObject.SetActive(true);
        Step();
        Assert.True(cam.enabled);
    }

    [Fact]
    public void JoystickFollowsTheTouchWithin90PixelsAndReleaseRecentres()
    {
        Joy joy = Make<Joy>();
        joy.SendMessage("OnPress", true);
        // A touch at (140, 150) puts the knob at (30, 40), 50 pixels out, within the limit, with
        // outputs divided by 84.
        Input.SetTouches(new Vector2(140, 150));
        Step();
        Near(new Vector3(30, 40, 0), joy.button.transform.localPosition);
        Assert.Equal((30 / 84f, 40 / 84f), (Joy.x, Joy.y));
        // A touch 300 pixels right is clamped to 90, so x reads 90/84, above 1.
        Input.SetTouches(new Vector2(410, 110));
        Step();
        Near(new Vector3(90, 0, 0), joy.button.transform.localPosition);
        Assert.Equal((90 / 84f, 0f), (Joy.x, Joy.y));
        joy.SendMessage("OnPress", false);
        Step();
        Near(Vector3.zero, joy.button.transform.localPosition);
        Assert.Equal((0f, 0f), (Joy.x, Joy.y));
    }

    [Fact]
    public void ShareHandsTheScreenshotToTheShareServiceHalfASecondLater()
    {
        MyShare share = Make<MyShare>(s => s.gameObject.AddComponent<ShareSDK>());
        ShareSDK sdk = share.GetComponent<ShareSDK>();
        Step();
        share.ButtonShare();
        string image = Application.persistentDataPath + "/游戏截图.png";
        Assert.True(File.Exists(image));
        // After 24 frames (0.48 s) nothing is shared; by 26 frames (0.52 s) the saved screenshot
        // path, text, tags and image type are listed and edited for the asserted platform.
        Step(24);
        Assert.Null(sdk.listedContent);
        Step(2);
        Assert.Equal(image, sdk.listedContent.fields["imagePath"]);
        Assert.Equal("0000", sdk.listedContent.fields["text"]);
        Assert.Equal("Capture", sdk.listedContent.fields["tags"]);
        Assert.Equal(ContentType.Image, sdk.listedContent.fields["type"]);
        Assert.Same(sdk.listedContent, sdk.editedContent);
        Assert.Equal(PlatformType.WeChat, sdk.editorPlatform);
    }

    string Saved { get { return Path.Combine(dataPath, "Message.txt"); } }

    [Fact]
    public void FirstRunCopiesTheShippedStats()
    {
        // With no saved file, one frame copies the shipped Message.txt into the data path.
        Make<InitData>();
        Step();
        Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Message.txt")), File.ReadAllText(Saved));
    }

    [Fact]
    public void SavedStatsAreKeptAndOWritesThePlayersStatsIntoTheFirstRecord()
    {
        string saved = "[{\"level\":\"9\",\"money\":\"5\"},{\"level\":\"8\",\"money\":\"6\"}]";
        File.WriteAllText(Saved, saved);
        Make<InitData>();
        // An existing save is left as written.
        Assert.Equal(saved, File.ReadAllText(Saved));
        PlayerInfo info = Player(Vector3.zero).AddComponent<PlayerInfo>();
        // With the object inactive, PlayerInfo's per-frame code doesn't run, so the values set
        // below stay as written.
        info.gameObject.SetActive(false);
        info.level = 4;
        info.currentHP = 55;
        info.totalPower = 120;
        info.coin = 777;
        info.gold = 3;
        // Pressing O writes level, HP, power, money and gold into the first record and leaves the
        // second record's values.
        Input.PressKey(KeyCode.O);
        Step();
        InitData.Messages[] infos = JsonMapper.ToObject<InitData.Messages[]>(File.ReadAllText(Saved));
        Assert.Equal(new[] { "4", "55", "120", "777", "3" }, new[] { infos[0].level, infos[0].currentHP, infos[0].totalPower, infos[0].money, infos[0].gold });
        Assert.Equal(("8", "6"), (infos[1].level, infos[1].money));
    }

    static ParticleAutoDestruction Effect(bool loop)
    {
        return Make<ParticleAutoDestruction>(p =>
        {
            // Each effect gets a 0.5 s and a 1.5 s particle system; with loop set, only the longer
            // one loops.
            foreach (float duration in new[] { 0.5f, 1.5f })
            {
                GameObject child = new GameObject("Particles");
                child.transform.SetParent(p.transform);
                ParticleSystem system = child.AddComponent<ParticleSystem>();
                system.duration = duration;
                system.loop = loop && duration > 1;
            }
        });
    }

    [Fact]
    public void EffectsLiveUntilTheirLifetimeOrTheirLastParticleSystemStops()
    {
        Destroy timed = Make<Destroy>(d => d.lifetime = 1);
        ParticleAutoDestruction ends = Effect(false), loops = Effect(true);
        // At 0.9 s both live; at 1.1 s the 1 s timer has destroyed its object while the particles
        // still run; by 1.6 s the non-looping effect is gone, and the looping one still lives at
        // 3.6 s.
        Step(45);
        Assert.True(timed && ends);
        Step(10);
        Assert.False(timed);
        Assert.True(ends);
        Step(25);
        Assert.False(ends);
        Step(100);
        Assert.True(loops);
    }

    [Fact]
    public void EffectsSpinAboutXAt80DegreesASecondAndMoveAlongTheirForward()
    {
        CL_Rotation spin = Make<CL_Rotation>();
        SkillMove move = Make<SkillMove>(m => m.transform.rotation = Quaternion.Euler(0, 90, 0));
        // After 50 frames, one second, the spin reaches 80 degrees about x, and the mover, yawed
        // 90 so forward is +x, has travelled 3 units.
        Step(50);
        Near(new Vector3(80, 0, 0), spin.transform.eulerAngles);
        Near(new Vector3(3, 0, 0), move.transform.position);
    }
}
