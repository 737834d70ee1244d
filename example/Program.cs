// The start: plays the host's part for the first scene and the login screen, logs in with the account
// and password from the command line and prints the tip, the music and the scene reached.
// Usage: dotnet run --project example -- ACCOUNT PASSWORD [--data DIR]  (or GAME_DATA=DIR)
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: ACCOUNT PASSWORD [--data DIR]");
            return 2;
        }
        int dataOption = Array.IndexOf(args, "--data");
        string data = dataOption >= 0 && dataOption + 1 < args.Length ? args[dataOption + 1]
            : Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Path.GetTempPath(), "game-example");
        EngineHost.Reset(data);

        SceneManag login = null;
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.buildIndex == 1) login = BuildLogin(); };
        BuildFirstScene();
        for (int i = 0; i < 10 && login == null; i++) EngineHost.Step();

        login.account.value = args[0];
        login.passWord.value = args[1];
        login.LogIn();
        Console.WriteLine("tip: " + login.logInTip.text);
        for (int i = 0; i < 300 && EngineHost.activeScene == 1; i++) EngineHost.Step();
        Console.WriteLine("music: " + Sound._instance.GetComponent<AudioSource>().clip.name);
        Console.WriteLine("scene: " + EngineHost.activeScene);
        return 0;
    }

    static T Child<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    static void BuildFirstScene()
    {
        GameObject go = new GameObject("GameManager");
        go.SetActive(false);
        go.AddComponent<Sound>();
        go.AddComponent<Datas>();
        go.AddComponent<ChangeScene>();
        InterludeManager im = go.AddComponent<InterludeManager>();
        im.paneLMask = new GameObject("Mask");
        im.paneLMask.transform.SetParent(go.transform);
        im.icons = Enumerable.Range(0, 4).Select(i => new Sprite { name = "icon" + i }).ToArray();
        im.text = Child<Text>(im.paneLMask, "Percent");
        im.tip = Child<Text>(im.paneLMask, "Tip");
        im.image = Child<Image>(im.paneLMask, "Icon");
        im.slider = Child<Slider>(im.paneLMask, "Slider");
        im.slider.onValueChanged.AddListener(v => im.SliderShow());
        go.SetActive(true);
    }

    static SceneManag BuildLogin()
    {
        GameObject go = new GameObject("SceneManag");
        go.SetActive(false);
        SceneManag login = go.AddComponent<SceneManag>();
        login.account = Child<UIInput>(go, "Account");
        login.passWord = Child<UIInput>(go, "PassWord");
        login.logInTip = Child<UILabel>(go, "LogInTip");
        login.account_Register = Child<UIInput>(go, "AccountRegister");
        login.passWord_Register = Child<UIInput>(go, "PassWordRegister");
        login.repeatPassWord = Child<UIInput>(go, "RepeatPassWord");
        login.register_Tip = Child<UILabel>(go, "RegisterTip");
        go.SetActive(true);
        return login;
    }
}
