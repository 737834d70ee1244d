using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the host: each test starts from a cleared world and a fresh persistentDataPath, builds objects as
/// a scene would (inactive, components added, fields wired, then activated) and steps frames.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        EngineHost.Reset(dataPath);
        NewProcess(false);
    }

    public void Dispose()
    {
        EngineHost.Reset(dataPath);
        Directory.Delete(dataPath, true);
    }

    /// <summary>Sound.isStart lives for the process; a test that boots the game as a new process clears it.</summary>
    protected static void NewProcess(bool fresh)
    {
        typeof(Sound).GetField("isStart", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, !fresh);
    }

    protected static void Step(int frames = 1, float deltaTime = 0.02f) { EngineHost.Step(deltaTime, frames); }

    protected static GameObject Inactive(string name, string tag = "Untagged", Transform parent = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        go.tag = tag;
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>Wires every empty widget, object and transform field with a child of the component's object.</summary>
    protected static void Fill(params Component[] components)
    {
        foreach (Component c in components)
            foreach (FieldInfo f in c.GetType().GetFields().Where(f => f.GetValue(c) == null))
            {
                Type t = f.FieldType;
                if (t == typeof(GameObject)) f.SetValue(c, Inactive(f.Name, parent: c.transform));
                else if (t == typeof(Transform)) f.SetValue(c, new GameObject(f.Name).transform);
                else if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly == typeof(UILabel).Assembly)
                {
                    GameObject child = new GameObject(f.Name);
                    child.transform.SetParent(c.transform);
                    f.SetValue(c, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(child, null));
                }
            }
    }

    /// <summary>One object carrying T, wired by the test and then by Fill, then activated.</summary>
    protected static T Make<T>(Action<T> wire = null, string tag = "Untagged") where T : Component, new()
    {
        GameObject go = Inactive(typeof(T).Name, tag);
        T c = go.AddComponent<T>();
        wire?.Invoke(c);
        Fill(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>The first scene's object: Sound, Datas, ChangeScene and InterludeManager with its overlay.</summary>
    protected static InterludeManager Boot()
    {
        GameObject go = Inactive("GameManager");
        go.AddComponent<Sound>();
        go.AddComponent<Datas>();
        go.AddComponent<ChangeScene>();
        InterludeManager im = go.AddComponent<InterludeManager>();
        im.icons = Enumerable.Range(0, 4).Select(i => new Sprite { name = "icon" + i }).ToArray();
        Fill(im);
        im.slider.onValueChanged.AddListener(v => im.SliderShow());
        go.SetActive(true);
        Step();
        return im;
    }

    /// <summary>Sound's first AudioSource, the music.</summary>
    protected static AudioSource Music { get { return Sound._instance.GetComponent<AudioSource>(); } }

    /// <summary>Steps until the pending scene becomes active and returns it.</summary>
    protected static int Load()
    {
        int from = EngineHost.activeScene;
        for (int i = 0; i < 200 && EngineHost.activeScene == from; i++) Step();
        return EngineHost.activeScene;
    }

    /// <summary>Logs the shipped account in and steps through the loading screen into the town.</summary>
    protected static void LogIn()
    {
        Boot();
        Assert.True(Datas._instance.LogIn("test", "123456"));
        Load();
    }

    protected class Town
    {
        public PlayerInfo info;
        public PlayerControl control;
        public Animator anim;
        public AudioSource voice;
        public BagManager bag;
        public GameObject[] cells, equipCells;
        public UIButton attack;
    }

    /// <summary>Logs in and builds the town: HUD, bag with twelve cells and four slots, and the player.</summary>
    protected static Town BuildTown()
    {
        LogIn();
        Town town = new Town();
        Make<LeftTop>();
        Make<ContainerBottom>();
        Make<MPTip>();
        Make<DeadBG>();
        Make<DamageWarning>();
        Make<SkillLoadData>();
        town.attack = Make<UIButton>(tag: "NormalAttack");
        Make<HPBarManager>(h =>
        {
            h.HPSliderPrefab = Inactive("HPBar");
            h.HPSliderPrefab.AddComponent<UIFollowTarget>();
            GameObject slider = new GameObject("Slider");
            slider.transform.SetParent(h.HPSliderPrefab.transform);
            slider.AddComponent<UISlider>();
            h.hudTextPrefab = Inactive("HUD");
            h.hudTextPrefab.AddComponent<UIFollowTarget>();
            h.hudTextPrefab.AddComponent<HUDText>();
        });
        town.bag = Make<BagManager>(b =>
        {
            b.cells = town.cells = Enumerable.Range(0, 12).Select(i => Inactive("Cell" + i, "Cell")).ToArray();
            b.equipCell = town.equipCells = Enumerable.Range(0, 4).Select(i => Inactive("Part" + i)).ToArray();
            foreach (GameObject cell in b.cells.Concat(b.equipCell)) cell.SetActive(true);
            for (int i = 0; i < 4; i++) b.equipCell[i].AddComponent<Cell>().part = i;
            b.itemPrefab = Inactive("Item", "Item");
            Item item = b.itemPrefab.AddComponent<Item>();
            item.icon = b.itemPrefab.AddComponent<UISprite>();
            Fill(item);
            item.count.text = "1";
            b.itemPrefab_C = Inactive("Equipped");
            b.itemPrefab_C.AddComponent<UISprite>();
            b.itemPrefab_C.AddComponent<GetId>();
        });
        GameObject player = Inactive("Player", "Player");
        town.anim = player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        town.voice = player.AddComponent<AudioSource>();
        player.AddComponent<BoxCollider>();
        town.info = player.AddComponent<PlayerInfo>();
        town.control = player.AddComponent<PlayerControl>();
        PlayerSound sound = player.AddComponent<PlayerSound>();
        foreach (string clip in new[] { "level", "hurt", "die", "normalAttack", "power", "hit" })
            typeof(PlayerSound).GetField(clip).SetValue(sound, new AudioClip { name = clip });
        town.control.skillImage = new[] { Make<UISprite>(), Make<UISprite>(), Make<UISprite>() };
        Fill(town.info, town.control);
        player.SetActive(true);
        Step(2);
        return town;
    }
}
