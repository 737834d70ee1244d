/*
 * Drives the town through login and BuildTown and checks combat rules by their numbers: movement,
 * regeneration, the attack combo and its effects, skill costs and cooldowns, enemy chase and
 * bites, kill rewards and level-up, player death and restart, and leaving the town for scene 3.
 * Each test steps frames with a fixed delta, so elapsed time is frames times 0.02 s unless a call
 * passes its own delta.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CombatTests : SceneTest
{
    /// <summary>
    /// Names of the clips recorded on the second AudioSource under Sound's object, which the effect
    /// and skill checks search.
    /// </summary>
    static string[] Effects => Sound._instance.GetComponentsInChildren<AudioSource>()[1].played.Select(c => c.name).ToArray();

    /// <summary>
    /// Builds an enemy whose Enemy component hits for 30, then steps one frame so its start-up code
    /// runs before the test uses it.
    /// </summary>
    static EnemyHealth Spawn()
    {
        EnemyHealth enemy = Make<EnemyHealth>(h =>
        {
            h.pos = h.transform;
            h.gameObject.AddComponent<Animator>();
            h.gameObject.AddComponent<BoxCollider>();
            h.gameObject.AddComponent<Enemy>().attack = 30;
        }, "Enemy");
        Step();
        return enemy;
    }

    [Fact]
    public void EnteringTheTownShowsTheRecordAndIntroOnceCoinsUnchanged()
    {
        // Writes a users file into the data path with every "0"} replaced by "-1"}; after entering
        // the town the test expects the intro shown and backStory reading "0".
        File.WriteAllText(dataPath + "/users.txt",
            File.ReadAllText(Application.streamingAssetsPath + "/users.txt").Replace("\"0\"}", "\"-1\"}"));
        Town town = BuildTown();
        Assert.True(town.info.obg.activeSelf);
        Assert.Equal("0", town.info.backStory);
        Assert.Equal(160, town.info.nextLevelExp);
        LeftTop top = LeftTop._instance;
        // Name, level, attack and bag money as the HUD shows them for the shipped account.
        Assert.Equal(new[] { "空城旧梦", "1", "100", "1000" }, new[] { top.name.text, top.level.text, top.atk.text, town.bag.money.text });
        Assert.Equal(0, ContainerBottom._instance.expSlider.value);
        Assert.Equal(1000, town.info.coin);
    }

    [Fact]
    public void KeysMoveTheBodyUntilReleasedAndTheJoystickRuns()
    {
        Town town = BuildTown();
        Transform t = town.info.transform;
        // Two frames with the axis held and two after release leave x at 0.04, facing +x.
        Input.SetAxis("Horizontal", 1);
        Step(2);
        Input.SetAxis("Horizontal", 0);
        Step(2);
        Assert.Equal(0.04f, t.position.x, 4);
        Assert.Equal(1, t.forward.x, 4);
        // A touch above the joystick's centre then moves the body 0.04 along z in a single frame
        // and sets the Run flag.
        Input.SetTouches(new Vector2(110, 200));
        Step();
        Assert.Equal(0.04f, t.position.z, 4);
        Assert.True(town.anim.GetBool("Run"));
    }

    [Fact]
    public void RegeneratesEveryTwoSecondsCappedWithTheBars()
    {
        PlayerInfo info = BuildTown().info;
        info.currentHP = 50;
        info.currentMP = 99;
        // After 1.9 s nothing has regenerated; the extra 0.1 s completes two seconds, raising HP
        // 50 to 52 and MP 99 to 100, the cap, and the HP bar to 52/100 = 0.52.
        Step(1, 1.9f);
        Assert.Equal(50, info.currentHP);
        Step(1, 0.1f);
        Assert.Equal(new[] { 52f, 100f }, new[] { info.currentHP, info.currentMP });
        Assert.Equal(0.52f, LeftTop._instance.sliderHP.value, 4);
    }

    [Fact]
    public void AttackButtonChainsTheComboAndEventsPlayEffectsAndSounds()
    {
        Town town = BuildTown();
        town.anim.Play("Empty", 1);
        Input.SetAxis("Vertical", 1);
        Step();
        // This click comes while the vertical axis is held; the loop's first check still expects
        // NormalAttack at 0.
        town.attack.SendMessage("OnClick");
        Input.SetAxis("Vertical", 0);
        // In each layer-1 state a click sets NormalAttack to 1 one frame later, so the combo can
        // chain from the empty state and both attack states.
        foreach (string state in new[] { "Empty", "Attack", "Attack1" })
        {
            town.anim.Play(state, 1);
            Step();
            Assert.Equal(0, town.anim.GetInteger("NormalAttack"));
            town.attack.SendMessage("OnClick");
            Step();
            Assert.Equal(1, town.anim.GetInteger("NormalAttack"));
        }
        // Animation events 1 to 3 spawn the skill effects at once; the sphere appears within 20
        // frames (0.4 s) and is gone 10 frames later.
        for (int i = 1; i <= 3; i++) town.info.SendMessage("Attack", i);
        Assert.True(GameObject.Find("skillEffect(Clone)") && GameObject.Find("skillEffect1(Clone)"));
        Step(20);
        Assert.True(GameObject.Find("sphere(Clone)"));
        Step(10);
        Assert.False(GameObject.Find("sphere(Clone)"));
        Effect trail = Make<Effect>();
        trail.TrailStart();
        Assert.True(trail.mwt.Emit);
        Assert.Contains("111", Effects);
        // Sound events 0, 1 and 2 play normalAttack, power and hit in that order on the player's
        // own AudioSource.
        for (int i = 0; i < 3; i++) town.info.SendMessage("NormalAttackSound", i);
        Assert.Equal(new[] { "normalAttack", "power", "hit" }, town.voice.played.Select(c => c.name));
    }

    [Fact]
    public void SkillsCostCoolDownAndTipWhenShortOfMPOrCooling()
    {
        Town town = BuildTown();
        PlayerInfo info = town.info;
        PlayerControl c = town.control;
        MPTip tips = MPTip._instance;
        town.anim.Play("Empty", 1);
        // Skill1 costs 20 MP (100 to 80); one second later its cooldown image reads 0.8, and a
        // second cast while cooling shows the skill tip.
        c.Skill1();
        Assert.Equal(80, info.currentMP);
        Assert.True(town.anim.GetBool("Skill1"));
        Step(1, 1);
        Assert.Equal(0.8f, c.skillImage[0].fillAmount, 3);
        c.Skill1();
        Assert.True(tips.skillTip.activeSelf);
        info.currentHP = 90;
        // Skill3 costs 40 MP (80 to 40), brings HP 90 back to the 100 cap, puts one effect under
        // effectPos2 and plays "skill2".
        c.Skill3();
        Assert.Equal(new[] { 40f, 100f }, new[] { info.currentMP, info.currentHP });
        Assert.Equal(1, c.effectPos2.childCount);
        Assert.Contains("skill2", Effects);
        info.currentMP = 30;
        // With 30 MP Skill2 is refused with the MP tip; one second later both tips are hidden.
        c.Skill2();
        Assert.True(tips.tip.activeSelf);
        Step(1, 1);
        Assert.False(tips.tip.activeSelf || tips.skillTip.activeSelf);
        UISprite sprite = Make<UISprite>();
        Make<SkillCD>().CD(4, sprite, true);
        Assert.Equal(0.75f, sprite.fillAmount, 4);
        // At level 2 the damage skill's addition reads 160 and the recovery skill's 10.
        info.level = 2;
        Assert.Equal(160, ((SkillDamage)SkillLoadData._instance.GetData(0)).Addition);
        Assert.Equal(10, ((SkillRecover)SkillLoadData._instance.GetData(2)).Addition);
    }

    [Fact]
    public void EnemyChasesBitesEveryTwoSecondsAndWandersHomeWhenThePlayerDies()
    {
        Town town = BuildTown();
        town.control.enabled = false;
        // A fixed seed makes the enemy's random wandering repeatable.
        Random.InitState(7);
        town.info.transform.position = new Vector3(20, 0, 0);
        EnemyHealth enemy = Spawn();
        enemy.SendMessage("OnTriggerEnter", town.info.GetComponent<BoxCollider>());
        // With control disabled the player stands still; up to 500 frames let the enemy chase and
        // land its first bite of 30 (100 to 70).
        for (int i = 0; i < 500 && town.info.currentHP == 100; i++) Step();
        Assert.True(DamageWarning._instance.sprite.enabled);
        Step(1, 1.1f);
        Assert.False(DamageWarning._instance.sprite.enabled);
        // 1.1 s plus 1 s after the first bite the second lands, leaving 40, so bites come every
        // two seconds.
        Step(1, 1);
        Assert.Equal(40, town.info.currentHP);
        town.info.currentHP = 0;
        // Once the player is at 0 HP, 6 seconds of frames bring the enemy back within 5 units of
        // the origin.
        Step(300);
        Assert.InRange(enemy.transform.position.x, -5, 5);
        Assert.InRange(enemy.transform.position.z, -5, 5);
    }

    [Fact]
    public void WeaponHitLowersTheEnemyBarAndDeathGivesExpCoinsLevelAndCube()
    {
        Town town = BuildTown();
        PlayerInfo info = town.info;
        EnemyHealth enemy = Spawn();
        enemy.id = 3;
        Transform bars = HPBarManager._instance.transform;
        // The first child under the bar manager is the HP bar following this enemy.
        Assert.Equal(enemy.transform, bars.GetChild(0).GetComponent<UIFollowTarget>().target);
        // A 50-point weapon hit drops the bar to 0.75 and adds a red "-50" to the second child's
        // HUD text.
        Make<EnemyTest>(w => w.damage = 50).SendMessage("OnTriggerEnter", enemy.GetComponent<BoxCollider>());
        Assert.Equal(0.75f, bars.GetChild(0).GetComponentInChildren<UISlider>().value);
        HUDText.Entry hit = bars.GetChild(1).GetComponent<HUDText>().entries[0];
        Assert.Equal(("-50", Color.red), (hit.text, hit.color));
        info.currentExp = 100;
        // 150 more damage, then 50, kill it; with exp at 100 the reward takes the player past 160
        // to level 2 with 140 left over, and money goes 1000 to 2000.
        enemy.TakeDamage(150);
        enemy.TakeDamage(50);
        Assert.True(enemy.GetComponent<Animator>().GetBool("dead"));
        Assert.Equal(new[] { 2, 140, 320, 300, 300, 200, 200, 120, 12 }, new[] { info.level, info.currentExp, info.nextLevelExp,
            info.totalHP, info.currentHP, info.totalMP, info.currentMP, info.totalPower, info.totalDefend }.Select(v => (int)v));
        Assert.Contains(town.voice.played, c => c.name == "level");
        Assert.Equal("2000", town.bag.money.text);
        // The body survives 1.2 s and is gone by 1.3 s, leaving its cube active.
        Step(1, 1.2f);
        Assert.True(enemy);
        Step(1, 0.1f);
        Assert.False(enemy);
        Assert.True(enemy.cube.activeSelf);
    }

    [Fact]
    public void DeathStopsThePlayerRestartRefillsAndBackLoadsScene3()
    {
        Town town = BuildTown();
        town.info.currentMP = 10;
        ContainerBottom._instance.expSlider.value = 0.5f;
        // 120 damage empties the HP bar but leaves the exp bar at 0.5, disables control and shows
        // the death overlay.
        town.info.TakeDamage(120);
        Assert.Equal(new[] { 0f, 0.5f }, new[] { LeftTop._instance.sliderHP.value, ContainerBottom._instance.expSlider.value });
        Assert.False(town.control.enabled);
        Assert.True(town.anim.GetBool("dead"));
        Assert.True(DeadBG._instance.deadBG.activeSelf);
        // ReStart refills HP and MP to 100 and re-enables control; BackMainScene switches the
        // music and, within 200 frames, scene 3 replaces the town.
        DeadBG._instance.ReStart();
        Assert.Equal(new[] { 100f, 100f }, new[] { town.info.currentHP, town.info.currentMP });
        Assert.True(town.control.enabled);
        DeadBG._instance.BackMainScene();
        Assert.Equal("music11", Music.clip.name);
        Step(200);
        Assert.False(town.info);
        Assert.Equal(3, EngineHost.activeScene);
    }

    [Fact]
    public void TownExitSavesAndLoadsScene3MusicPlaysAndMHurts()
    {
        Town town = BuildTown();
        // The M key takes 10 HP (100 to 90).
        Input.PressKey(KeyCode.M);
        Step();
        Assert.Equal(90, town.info.currentHP);
        town.info.UpLevel();
        Make<SceneMain>().SendMessage("OnTriggerEnter", town.info.GetComponent<BoxCollider>());
        Assert.Equal("bbb", Music.clip.name);
        town.info.currentHP = 1;
        town.info.originPower = 100; // as a newly entered town holds
        // With HP at 1 and origin power 100, InitCharacter resets HP to 300; the next level-up
        // gives total power 144.
        Datas._instance.InitCharacter();
        Assert.Equal(300, town.info.currentHP);
        town.info.UpLevel();
        Assert.Equal(144, town.info.totalPower, 3);
        Step(200);
        Assert.False(town.info);
        Assert.Equal(3, EngineHost.activeScene);
        // In scene 3 a new MusicManager plays "battle" after one frame.
        Make<MusicManager>();
        Step();
        Assert.Equal("battle", Music.clip.name);
    }
}
