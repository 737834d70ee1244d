/*
 * Tests the town's bag and equipment through a town built by SceneTest.BuildTown: starting items,
 * stacking, arranging, wearing, selling and dragging. It also covers the shop, the sound settings
 * and the dungeon portal, including which of these save Bag.xml, Character.xml and users.txt. At,
 * Worn, Press and Wear read a cell, read an equipped slot, press a key or wear an item and then
 * step a frame. Saved strips all whitespace from a saved file, so the asserted XML and JSON pieces
 * don't depend on indentation.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BagTests : SceneTest
{
    /// <summary>
    /// Gives null for an empty cell, which the tests use to check that a cell was vacated.
    /// </summary>
    static Item At(Town t, int cell) { return t.cells[cell].GetComponentInChildren<Item>(); }

    static int Worn(Town t, int part) { return t.equipCells[part].GetComponentInChildren<GetId>().id; }

    static void Press(KeyCode key) { Input.PressKey(key); Step(); }

    /// <summary>
    /// OnClick opens the tooltip for this item, and WearEquip then acts on that same item, so the
    /// tooltip must be open before wearing.
    /// </summary>
    static void Wear(Item item)
    {
        item.SendMessage("OnClick");
        TipsManager._instance.WearEquip();
        Step();
    }

    string Saved(string file) { return string.Concat(File.ReadAllText(Path.Combine(dataPath, file)).Where(c => !char.IsWhiteSpace(c))); }

    [Fact]
    public void FirstRunCopiesTheStartingBagAndOSavesWhatANewBagReadsBack()
    {
        Town t = BuildTown();
        Assert.Equal(new[] { 0, 1, 2 }, t.cells.Take(3).Select(c => c.GetComponentInChildren<Item>().id));
        Assert.Equal("shoes01", At(t, 2).icon.spriteName);
        Assert.Equal("2", At(t, 2).count.text);
        Make<TipsManager>();
        Wear(At(t, 0));
        Press(KeyCode.O);
        // After wearing the sword, cell 0 is saved as empty (-1/-1) and the armor's cell follows
        // it. The sword is saved as worn part 0.
        Assert.Contains("<Cell><id>-1</id><count>-1</count></Cell><Cell><id>1</id>", Saved("Bag.xml"));
        Assert.Contains("<Part><id>0</id></Part>", Saved("Character.xml"));

        // Resetting the world and building a second town reads the saved files back instead of the
        // starting ones: cell 0 stays empty, the shoes keep 2, and slot 0 shows the sword.
        EngineHost.Reset(dataPath);
        Town again = BuildTown();
        Assert.Null(At(again, 0));
        Assert.Equal("2", At(again, 2).count.text);
        Assert.Equal(0, Worn(again, 0));
        Assert.Equal("sword01", again.equipCells[0].GetComponentInChildren<UISprite>().spriteName);
    }

    [Fact]
    public void PStacksOrTakesTheFirstEmptyCellWrapsAndAddsNothingToAFullBag()
    {
        Town t = BuildTown();
        for (int i = 0; i < 4; i++) Press(KeyCode.P);
        // After four presses, cells 0 to 2 have each gone up by one and a helmet has taken cell 3,
        // the first empty cell.
        Assert.Equal(new[] { "2", "2", "3", "1" }, t.cells.Take(4).Select(c => c.GetComponentInChildren<Item>().count.text));
        Assert.Equal("helmet01", At(t, 3).icon.spriteName);
        Assert.Null(At(t, 4));

        // Filling every remaining cell with a copy of the prefab leaves no empty cell. The next
        // four presses must then add no new item (none with id 4 or more) and no second child in
        // any cell.
        foreach (GameObject cell in t.cells.Skip(4)) NGUITools.AddChild(cell, t.bag.itemPrefab);
        for (int i = 0; i < 4; i++) Press(KeyCode.P);
        Assert.All(t.cells, c => Assert.Equal(1, c.transform.childCount));
        Assert.DoesNotContain(t.cells, c => c.GetComponentInChildren<Item>().id >= 4);
        // The ninth press stacks onto the sword in cell 0 again (3), so the sequence of presses
        // has wrapped back to the first item.
        Press(KeyCode.P);
        Assert.Equal("3", At(t, 0).count.text);
    }

    [Fact]
    public void ArrangeMovesTheItemsToTheFrontInOrder()
    {
        Town t = BuildTown();
        // The sword is moved to cell 7, leaving a gap at cell 0. Arrange must pack the items into
        // cells 0 to 2 in cell order (1, 2, 0) and leave the rest empty.
        At(t, 0).transform.SetParent(t.cells[7].transform);
        t.bag.Arrange();
        Assert.Equal(new[] { 1, 2, 0 }, t.cells.Take(3).Select(c => c.GetComponentInChildren<Item>().id));
        Assert.All(t.cells.Skip(3), c => Assert.Equal(0, c.transform.childCount));
    }

    [Fact]
    public void ClickShowsTheTooltipAndWearingFillsTheSlotRepeatsAndSwaps()
    {
        Town t = BuildTown();
        TipsManager tips = Make<TipsManager>();
        At(t, 1).SendMessage("OnClick");
        Assert.True(tips.panel.activeSelf);
        Assert.Equal(new[] { "armor01", "皮甲", "轻便的皮甲", "0", "15" },
            new[] { tips.sprite.spriteName, tips.name.text, tips.des.text, tips.atk.text, tips.def.text });

        // Wearing the armor moves it from cell 1 into equip slot 1 and adds its 15 defence.
        tips.WearEquip();
        Step();
        Assert.Equal(1, Worn(t, 1));
        Assert.Null(At(t, 1));
        Assert.Equal(15, t.info.addDefend);

        Wear(At(t, 2));
        // The second wear of the shoes is refused with tipWear, so one of the two stays in the bag
        // and defence stays at 20 (15 armor + 5 shoes).
        Wear(At(t, 2));
        Assert.True(tips.tipWear.activeSelf);
        Assert.Equal("1", At(t, 2).count.text);
        Assert.Equal(20, t.info.addDefend);
        Step(60);
        Assert.False(tips.tipWear.activeSelf);

        // Item 6 lands in cell 1, the first empty cell. Wearing it replaces the shoes in slot 2,
        // which go back onto their stack (2). The totals become 5 power and 25 defence, which is
        // 20 - 5 + 10.
        t.bag.AddItem(6);
        Wear(At(t, 1));
        Assert.Equal(6, Worn(t, 2));
        Assert.Equal(new[] { 5f, 25f }, new[] { t.info.addPower, t.info.addDefend });
        Assert.Equal("2", At(t, 2).count.text);
        Assert.Null(At(t, 1));
    }

    [Fact]
    public void SellingTakesTheWholeStackForCountTimesTheSellPrice()
    {
        Town t = BuildTown();
        TipsManager tips = Make<TipsManager>();
        At(t, 2).SendMessage("OnClick");
        tips.Sell();
        Step();
        Assert.Null(At(t, 2));
        // Both shoes go for one sale: 1000 starting coins + 2 × 40 = 1080, and the money label
        // shows the same value.
        Assert.Equal(1080, t.info.coin);
        Assert.Equal("1080", t.bag.money.text);
    }

    [Fact]
    public void DraggedItemsMoveToACellSwapWithAnItemOrGoBack()
    {
        Town t = BuildTown();
        Item sword = At(t, 0), armor = At(t, 1);
        sword.SendMessage("OnDragStart");
        // Dragging raises the icon and the count above the other widgets (27, 28 become 28, 29).
        // Dropping puts them back.
        Assert.Equal(new[] { 28, 29 }, new[] { sword.icon.depth, sword.count.depth });
        UICamera.hoveredObject = t.cells[5];
        sword.SendMessage("OnDragEnd");
        Assert.Equal(t.cells[5].transform, sword.transform.parent);
        Assert.Equal(new[] { 27, 28 }, new[] { sword.icon.depth, sword.count.depth });

        armor.SendMessage("OnDragStart");
        // Dropping onto another item swaps the two: the armor takes cell 5 and the sword goes to
        // cell 1.
        UICamera.hoveredObject = sword.gameObject;
        armor.SendMessage("OnDragEnd");
        Assert.Equal(t.cells[5].transform, armor.transform.parent);
        Assert.Equal(t.cells[1].transform, sword.transform.parent);

        sword.SendMessage("OnDragStart");
        // The sword is reparented by hand before the drop, so the return to cell 1 shows the item
        // remembers its cell. A drop on an equip cell, and a drop on nothing further down, both
        // send it back there.
        sword.transform.SetParent(t.bag.transform);
        UICamera.hoveredObject = t.equipCells[3];
        sword.SendMessage("OnDragEnd");
        Assert.Equal(t.cells[1].transform, sword.transform.parent);

        sword.SendMessage("OnDragStart");
        UICamera.hoveredObject = null;
        sword.SendMessage("OnDragEnd");
        Assert.Equal(new[] { 27, 28 }, new[] { sword.icon.depth, sword.count.depth });
        Assert.Equal(t.cells[1].transform, sword.transform.parent);
    }

    [Fact]
    public void ShopListsProductsBuysWithEnoughCoinsAndTweensIn()
    {
        Town t = BuildTown();
        TipsManager tips = Make<TipsManager>();
        GameObject product = Inactive("Product");
        // The product prefab stays inactive, so the shop's copies come from a template that itself
        // runs no scripts.
        Fill(product.AddComponent<ShopIcons>());
        ShopUIManager shop = Make<ShopUIManager>(s =>
        {
            s.gameObject.AddComponent<TweenAlpha>();
            s.grid = new GameObject("Grid");
            s.grid.AddComponent<UIGrid>();
            s.itemPrefab = product;
        });
        Step();
        ShopIcons[] icons = shop.grid.GetComponentsInChildren<ShopIcons>();
        Assert.Equal(Enumerable.Range(0, 6), icons.Select(i => i.id));
        Assert.Equal(new[] { "sword02", "烈焰剑", "300", "40", "0" },
            new[] { icons[4].icon.spriteName, icons[4].name.text, icons[4].price.text, icons[4].atk.text, icons[4].def.text });

        icons[1].Buy();
        // Nine of product 1 cost more than the 1000 coins, so the coin tip shows and no money is
        // taken.
        shop.count.text = "9";
        shop.ButtonYes();
        Assert.True(tips.coinTip.activeSelf);
        Assert.Equal(1000, t.info.coin);

        icons[5].Buy();
        shop.count.text = "2";
        // Two of product 5 cost 640 (1000 - 360, so 320 each) and go into cell 3, the first free
        // cell, as one stack of 2.
        shop.ButtonYes();
        Assert.Equal(360, t.info.coin);
        Assert.Equal(5, At(t, 3).id);
        Assert.Equal("2", At(t, 3).count.text);
        Assert.False(shop.buyBG.activeSelf);
        Assert.True(tips.buy.activeSelf);
        Step(60);
        Assert.False(tips.buy.activeSelf || tips.coinTip.activeSelf);

        // The scroll bar is moved away from 0 first, so the check after Show proves that Show
        // resets it.
        shop.scrollBar.value = 0.5f;
        shop.Show();
        Step(60);
        Assert.Equal(1, shop.GetComponent<TweenAlpha>().value);
        Assert.Equal(0, shop.scrollBar.value);
        shop.Hide();
        Step(60);
        Assert.Equal(0, shop.GetComponent<TweenAlpha>().value);
    }

    [Fact]
    public void SoundSlidersAndMuteSetSoundAndGameOverQuitsAndSaves()
    {
        Town t = BuildTown();
        SoundManager settings = Make<SoundManager>();
        UISlider music = Make<UISlider>(), effect = Make<UISlider>();
        UIToggle mute = Make<UIToggle>();
        music.onChange.Add(new EventDelegate(settings.SetBGVolume));
        effect.onChange.Add(new EventDelegate(settings.SetEffectVolume));
        mute.onChange.Add(new EventDelegate(settings.SetMute));
        // The value setters run their onChange delegates at once, so these assignments call into
        // SoundManager as a slider drag or toggle click would.
        music.value = 0.3f;
        effect.value = 0.6f;
        mute.value = true;
        Assert.Equal(new[] { 0.3f, 0.6f }, new[] { Sound._instance.BGVolum, Sound._instance.EffectVolum });
        Assert.All(Sound._instance.GetComponentsInChildren<AudioSource>(), a => Assert.True(a.mute));

        // Money 1000 + 234 and the added item 3 must both be on disk after GameOver, which also
        // asks the application to quit.
        t.info.UpdateMoney(234);
        t.bag.AddItem(3);
        settings.GameOver();
        Assert.True(Application.quitRequested);
        Assert.Contains("\"money\":\"1234\"", Saved("users.txt"));
        Assert.Contains("<id>3</id>", Saved("Bag.xml"));
    }

    [Fact]
    public void ThePlayerEnteringTheDungeonPortalLoadsScene4AndSaves()
    {
        Town t = BuildTown();
        FuBen portal = Make<FuBen>();
        t.info.UpdateMoney(234);
        t.bag.AddItem(3);
        // The player's own collider is sent into the portal's trigger. Entering must save the same
        // money and bag as GameOver before loading scene 4.
        portal.SendMessage("OnTriggerEnter", t.info.GetComponent<BoxCollider>());
        Assert.Contains("\"money\":\"1234\"", Saved("users.txt"));
        Assert.Contains("<id>3</id>", Saved("Bag.xml"));
        Assert.Equal(4, Load());
    }
}
