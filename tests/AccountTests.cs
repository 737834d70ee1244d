/*
 * Tests the account screens and what the player sees from them: the tips after registering and
 * logging in, the users.txt records these change, and the scene and music each login leads to. It
 * also covers the loading screen's progress frame by frame, the server button and the
 * character-select flow. Screen() and Register() wrap the usual steps of building the login screen
 * and sending a registration, and Hidden() reads private fields by reflection where the scripts
 * keep their state out of reach. Most tests first call Boot, which on a first run copies the
 * starting users.txt into dataPath.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using LitJson;
using UnityEngine;
using Xunit;

public class AccountTests : SceneTest
{
    /// <summary>
    /// Every refused registration shows this same tip, so the refusal tests can only tell cases
    /// apart by their inputs.
    /// </summary>
    const string Refused = "请正确填写注册信息！";

    static SceneManag Screen()
    {
        // The extra frame lets the new screen's Start run before the test presses any of its
        // buttons.
        SceneManag screen = Make<SceneManag>();
        Step();
        return screen;
    }

    /// <summary>Fills all five inputs, presses register and returns the tip once every input is cleared.</summary>
    static string Register(SceneManag s, string name, string pass, string repeat)
    {
        // The login inputs are set to "x" first, so the check that all five inputs end up empty
        // also proves that Register clears the login fields.
        s.account.value = s.passWord.value = "x";
        s.account_Register.value = name;
        s.passWord_Register.value = pass;
        s.repeatPassWord.value = repeat;
        s.Register();
        Assert.All(new[] { s.account, s.passWord, s.account_Register, s.passWord_Register, s.repeatPassWord }, i => Assert.Empty(i.value));
        return s.register_Tip.text;
    }

    /// <summary>
    /// Each record's name is read in file order, so the asserted arrays show which slot a
    /// registration took. Free slots hold "-1".
    /// </summary>
    string[] Names() { return JsonMapper.ToObject<Datas.PlayerInfos[]>(File.ReadAllText(Path.Combine(dataPath, "users.txt"))).Select(r => r.name).ToArray(); }

    /// <summary>
    /// GetField without DeclaredOnly still won't find a private field declared on a base class, so
    /// the field must sit on the object's own runtime type.
    /// </summary>
    static T Hidden<T>(object o, string field) { return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }

    [Fact]
    public void RegisterFillsTheFirstFreeRecord()
    {
        Boot();
        Assert.Equal("注册成功！", Register(Screen(), "new", "pw", "pw"));
        // The starting file holds "test" and three free records. "new" takes the first free one,
        // index 1, and can then log in.
        Assert.Equal(new[] { "test", "new", "-1", "-1" }, Names());
        Assert.True(Datas._instance.LogIn("new", "pw"));
    }

    [Fact]
    public void RegisterRefusesEmptyFieldsDifferentPasswordsATakenNameAndAFullFile()
    {
        Boot();
        SceneManag s = Screen();
        // The same screen is reused for each case in turn: empty name, empty repeat, mismatched
        // repeat, then the taken name "test".
        Assert.Equal(Refused, Register(s, "", "pw", "pw"));
        Assert.Equal(Refused, Register(s, "a", "pw", ""));
        Assert.Equal(Refused, Register(s, "a", "pw", "px"));
        Assert.Equal(Refused, Register(s, "test", "pw", "pw"));
        // These three fill every free record, so the fourth ("d") is refused because the file is
        // full, not because of its inputs. The names show that none of the refused attempts wrote
        // a record.
        foreach (string name in new[] { "a", "b", "c" }) Register(s, name, "pw", "pw");
        Assert.Equal(Refused, Register(s, "d", "pw", "pw"));
        Assert.Equal(new[] { "test", "a", "b", "c" }, Names());
    }

    [Fact]
    public void LogInSendsANewAccountToCharacterSelectAndANamedOneToTheTown()
    {
        Boot();
        Datas._instance.Register("new", "pw", "pw");
        // "new" has a record but no nickname yet and goes to scene 2 with music2. The starting
        // "test" account goes to the town, scene 3, with bg. Both get the same success tip.
        foreach (var (name, pass, scene, music) in new[] { ("new", "pw", 2, "music2"), ("test", "123456", 3, "bg") })
        {
            SceneManag s = Screen();
            s.account.value = name;
            s.passWord.value = pass;
            s.LogIn();
            Assert.Equal("登录成功！正在加载场景......", s.logInTip.text);
            Assert.Equal(scene, Load());
            Assert.Equal(music, Music.clip.name);
        }
    }

    [Fact]
    public void LogInRefusesAWrongPasswordOrAnEmptyFieldAndLoadsNothing()
    {
        InterludeManager im = Boot();
        SceneManag s = Screen();
        foreach (var (name, pass) in new[] { ("test", "654321"), ("test", ""), ("", "123456") })
        {
            s.account.value = name;
            s.passWord.value = pass;
            s.LogIn();
            Assert.Equal("用户名或密码不正确！请重新输入", s.logInTip.text);
        }
        // Three more frames give any load a refused login might have started time to show. The
        // scene must stay 0 and the loading mask must stay hidden.
        Step(3);
        Assert.Equal(0, EngineHost.activeScene);
        Assert.False(im.paneLMask.activeSelf);
    }

    [Fact]
    public async Task LoadingScreenFillsFrameByFrameAndHidesBeforeTheSceneActivates()
    {
        InterludeManager im = Boot();
        // The call runs on a pool thread, and the test fails with a timeout if it has not returned
        // within two seconds, so a call that blocked waiting for frames could not hang the run.
        await Task.Run(() => ChangeScene._instance.ChangedScene(2)).WaitAsync(TimeSpan.FromSeconds(2));
        Assert.True(im.paneLMask.activeSelf);
        Assert.Contains(im.tip.text, Hidden<string[]>(im, "tips"));
        Assert.Contains(im.image.sprite, im.icons);
        Step();
        float last = 0;
        // Each frame must raise the bar by about 0.01, and the label must start with the rounded
        // percent (0.37 gives "37"). The mask must stay up and the scene must not change until the
        // bar reaches 1.
        while (im.slider.value < 1)
        {
            Assert.InRange(im.slider.value - last, 0.009f, 0.011f);
            Assert.StartsWith(Math.Round(im.slider.value * 100) + "", im.text.text);
            Assert.True(im.paneLMask.activeSelf);
            Assert.Equal(0, EngineHost.activeScene);
            last = im.slider.value;
            Step();
        }
        Assert.StartsWith("100", im.text.text);
        // The mask hides one frame after the bar is full, and the scene activates one frame after
        // that, so the loading screen is never seen over the new scene.
        Step();
        Assert.False(im.paneLMask.activeSelf);
        Assert.Equal(0, EngineHost.activeScene);
        Step();
        Assert.Equal(2, EngineHost.activeScene);
    }

    [Fact]
    public void StartingUsersAreCopiedOnFirstRunAndNeverOverASavedFile()
    {
        Boot();
        string saved = Path.Combine(dataPath, "users.txt");
        Assert.Equal(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "users.txt")), File.ReadAllText(saved));
        // The second Boot must leave the saved "[]" alone. With no records left, the starting
        // "test" login fails.
        File.WriteAllText(saved, "[]");
        Boot();
        Assert.Equal("[]", File.ReadAllText(saved));
        Assert.False(Datas._instance.LogIn("test", "123456"));
    }

    [Fact]
    public void ServerButtonCopiesItsLabelUnderTheServerObject()
    {
        GameObject server = Inactive("Server", "Server");
        UILabel chosen = Inactive("Label", parent: server.transform).AddComponent<UILabel>();
        // The label is activated under a still-inactive Server, and then Server itself is
        // activated.
        chosen.gameObject.SetActive(true);
        server.SetActive(true);
        ServerSelect select = Make<ServerSelect>();
        // The button gets a child label whose text the click must copy. SendMessage reaches
        // UIButton's private OnClick, which runs the onClick delegates.
        UIButton button = Make<UIButton>(b => new GameObject("Label").AddComponent<UILabel>().transform.SetParent(b.transform));
        button.GetComponentInChildren<UILabel>().text = "二区";
        button.onClick.Add(new EventDelegate(select.ButtonClick));
        Step();
        button.SendMessage("OnClick");
        Assert.Equal("二区", chosen.text);
    }

    /// <summary>The character select scene: three characters, only the second tagged Player.</summary>
    static CharacterSelect Characters()
    {
        CharacterSelect c = Make<CharacterSelect>(s =>
        {
            // Only Hero1 carries the Player tag, which is what the collider checks in Shown depend
            // on.
            s.playerPrefabs = Enumerable.Range(0, 3).Select(i => Inactive("Hero" + i, i == 1 ? "Player" : "Untagged")).ToArray();
            s.ta = Enumerable.Range(0, 3).Select(i => Inactive("ta" + i)).ToArray();
            // Each position sits at x = i, z = 2, so Shown can tell the three spawn points apart.
            s.pos = Enumerable.Range(0, 3).Select(i => new GameObject("pos" + i) { transform = { position = new Vector3(i, 0, 2) } }.transform).ToArray();
        });
        // The colliders are added only so Shown can check when the start button and the name input
        // take input.
        c.startButton.AddComponent<BoxCollider>();
        c.nickNames.gameObject.AddComponent<BoxCollider>();
        c.tip.gameObject.SetActive(false);
        Step();
        return c;
    }

    static void Shown(CharacterSelect c, int index)
    {
        // The shown characters live in a private array, separate from the prefabs the test passed
        // in.
        GameObject[] players = Hidden<GameObject[]>(c, "players");
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(c.pos[i].position, players[i].transform.position);
            Assert.Equal(i == index, players[i].activeSelf);
            Assert.Equal(i == index, c.ta[i].activeSelf);
        }
        // The colliders are checked a frame later, after Update has had the chance to switch them
        // for the shown character.
        Step();
        Assert.Equal(index == 1, c.startButton.GetComponent<BoxCollider>().enabled);
        Assert.Equal(index == 1, c.nickNames.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void CharacterSelectShowsTheChosenOneWrapsAroundAndTakesInputOnlyWithAPlayer()
    {
        CharacterSelect c = Characters();
        // The sequence starts on 0. Up wraps 0 to 2, Next wraps 2 to 0, then goes to 1, the only
        // one tagged Player.
        Shown(c, 0);
        c.UpButton();
        Shown(c, 2);
        c.NextButton();
        Shown(c, 0);
        c.NextButton();
        Shown(c, 1);
    }

    [Fact]
    public void StartButtonWantsANameThenSavesItAndLoadsTheTown()
    {
        Boot();
        Datas._instance.Register("new", "pw", "pw");
        Datas._instance.LogIn("new", "pw");
        Assert.Equal(2, Load());
        CharacterSelect c = Characters();
        // An empty nickname only shows the tip. The two steps show it still up after the first and
        // gone after the second.
        c.StartButton();
        Assert.True(c.tip.gameObject.activeSelf);
        Step(1, 0.9f);
        Assert.True(c.tip.gameObject.activeSelf);
        Step(1, 0.2f);
        Assert.False(c.tip.gameObject.activeSelf);
        c.RandomName();
        Assert.Contains(c.nickNames.value, Hidden<string[]>(c, "names"));
        // With a random name from the script's private list, the second press saves it as the
        // account's nickname and loads the town with music1.
        c.StartButton();
        Assert.Equal(c.nickNames.value, Datas._instance.GetNickName());
        Assert.Equal(3, Load());
        Assert.Equal("music1", Music.clip.name);
    }
}
