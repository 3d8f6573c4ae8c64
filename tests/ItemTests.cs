/*
 * Tests of the power-up items, the shop and its upgrades, the gift strip, ads, effects and the
 * arrow pool. Item stock, upgrade levels and coins live in PlayerPrefs keys such as RAIN, RAINUD
 * and COIN, so tests set them before acting and read them after. Manageritem.UsedItem takes an
 * item's button, found by name, and ad calls print lines that GameTest captures in output. Overlay
 * gives a button's first child, the fill image shown after a use.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ItemTests : GameTest
{
    static GameObject Button(string name) => Find(name);
    static GameObject Overlay(string name) => Find(name).transform.GetChild(0).gameObject;

    [Fact]
    public void RainShakesTheCameraAndArrowsFallOnTheField()
    {
        PlayerPrefs.SetInt("RAIN", 2);
        Play();
        // The camera position before use, to see the shake begin and end.
        Vector3 camera = Camera.main.transform.position;

        Manageritem.instance.UsedItem(Button("ButtonRain"));
        // One use takes RAIN from 2 to 1, and the button's count text shows what is left.
        Assert.Equal(1, PlayerPrefs.GetInt("RAIN"));
        Engine.Run(0.1f);
        Assert.NotEqual(camera, Camera.main.transform.position);
        Assert.Equal("1", Find("ButtonRain").transform.GetChild(1).GetComponent<Text>().text);

        Engine.Run(2.5f);
        Assert.Equal(camera, Camera.main.transform.position);
        // Instantiated copies carry Unity's "(Clone)" suffix; the false argument leaves out
        // inactive objects.
        Arrow[] rain = Object.FindObjectsOfType(typeof(Arrow), false).Cast<Arrow>().Where(a => a.name == "RainArrow(Clone)").ToArray();
        // After 2.6 s all 30 rain arrows lie on the field, between x −8 and 9 and below y −2,
        // without a Rigidbody2D, while the button is part-way through its fill.
        Assert.Equal(30, rain.Length);
        Assert.All(rain, a => Assert.InRange(a.transform.position.x, -8, 9));
        Assert.All(rain, a => Assert.True(!a.GetComponent<Rigidbody2D>() && a.transform.position.y < -2));
        Assert.InRange(Overlay("ButtonRain").GetComponent<Image>().fillAmount, 0.01f, 0.99f);

        // A second press during the fill takes no stock; 1.5 s later the overlay is still up, with
        // its fill at 1.
        Manageritem.instance.UsedItem(Button("ButtonRain"));
        Assert.Equal(1, PlayerPrefs.GetInt("RAIN"));
        Engine.Run(1.5f);
        Assert.True(Overlay("ButtonRain").activeSelf);
        Assert.Equal(1, Overlay("ButtonRain").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void ArmourIsShownForTheDialAndAPressWithNoStockIsIgnored()
    {
        // No coins, and one armour at upgrade level 1.
        PlayerPrefs.SetInt("COIN", 0);
        PlayerPrefs.SetInt("ARMOR", 1);
        PlayerPrefs.SetInt("ARMORUD", 1);
        Play();

        Manageritem.instance.UsedItem(Button("ButtonArour"));
        Assert.Equal(0, PlayerPrefs.GetInt("ARMOR"));
        Assert.True(Controil.instance.armor.activeSelf);
        // At level 1 the armour lasts between 9.8 and 10.2 s, and its overlay goes when it does.
        Engine.Run(9.8f);
        Assert.True(Controil.instance.armor.activeSelf);
        Engine.Run(0.4f);
        Assert.False(Controil.instance.armor.activeSelf);
        Assert.False(Overlay("ButtonArour").activeSelf);

        // With ARMOR at 0 the press changes nothing and armorArcherCount stays 0.
        Manageritem.instance.UsedItem(Button("ButtonArour"));
        Assert.False(Controil.instance.armor.activeSelf);
        Assert.Equal(0, Manageritem.instance.armorArcherCount);
    }

    [Fact]
    public void TheDeathArrowHomesOnTheOldestEnemyAndKillsIt()
    {
        EnamyShoot archer = FirstArcher();

        // Used, DEATHBOW drops to 0 and the arrow appears; 1.5 s later the only archer, first in
        // enamyOnSceen, is dead and scored.
        Manageritem.instance.UsedItem(Button("ButtonArFolow"));
        Assert.Equal(0, PlayerPrefs.GetInt("DEATHBOW"));
        Assert.True(Manageritem.instance.arowDeath.activeSelf);
        Engine.Run(1.5f);
        Assert.True(archer.isdie);
        Assert.Equal(1, Uimanager.instance.score);

        // Five more seconds and the arrow is put away, with isFalseActive set.
        Engine.Run(5);
        Assert.False(Manageritem.instance.arowDeath.activeSelf);
        Assert.True(Manageritem.instance.arowDeath.GetComponent<TestMove>().isFalseActive);
    }

    [Fact]
    public void TheDeathArrowTurnsBackAtTheEdgeOfItsArea()
    {
        Play();
        TestMove death = Manageritem.instance.arowDeath.GetComponent<TestMove>();
        Manageritem.instance.UsedItem(Button("ButtonArFolow"));
        float turns = 0;
        // With no enemy the arrow wanders for 200 frames and must stay within x ±9.5 and y ±5.5 on
        // each one.
        for (int i = 0; i < 200; i++)
        {
            Engine.Frame();
            Assert.InRange(death.transform.position.x, -9.5f, 9.5f);
            Assert.InRange(death.transform.position.y, -5.5f, 5.5f);
            // Turns are counted by the audio sources under ArDeath that are playing, summed over
            // frames; at least one must have played.
            turns += Find("ArDeath").transform.Cast<Transform>().Count(t => t.GetComponent<AudioSource>().isPlaying);
        }
        Assert.True(turns > 0);
    }

    [Fact]
    public void TheHpPickupShowsOnlyWhenHurtAndHealsFiftyUpToAHundred()
    {
        Play();
        // At full health CheckHp leaves the pickup hidden.
        Manageritem.instance.CheckHp(Vector2.zero);
        Assert.False(Manageritem.instance.Hp.activeSelf);

        // A runner's axe takes 100 without killing.
        Controil.instance.checkDie = 140;
        GameObject runner = Object.Instantiate(ManagerEnamy.instance.enamyMove, new Vector3(-5.6f, -1.8f, 0), Quaternion.identity);
        runner.transform.eulerAngles = new Vector3(0, -20, 0);
        Engine.Run(0.1f);
        Object.Destroy(runner);
        // 140 − 100 = 40 leaves the player alive but hurt, so the pickup shows; destroying the
        // runner after 0.1 s keeps it to one strike.
        Assert.Equal(40, Controil.instance.checkDie);
        Assert.False(Controil.instance.isdie);
        Assert.True(Manageritem.instance.Hp.activeSelf);

        // A dx and dy of 0 put the arrow right on the pickup, which hides; 3 s later health is 40
        // + 50 = 90.
        ShootAt(Manageritem.instance.Hp.transform, 0, 0);
        Assert.False(Manageritem.instance.Hp.activeSelf);
        Engine.Run(3);
        Assert.Equal(90, Controil.instance.checkDie);

        // At 90 the pickup shows again; 90 + 50 would be 140, but the heal stops at 100.
        Manageritem.instance.CheckHp(Vector2.zero);
        ShootAt(Manageritem.instance.Hp.transform, 0, 0);
        Engine.Run(3);
        Assert.Equal(100, Controil.instance.checkDie);
    }

    [Fact]
    public void AShotKillAllItemAddsOneOfItsPowerUp()
    {
        EnamyShoot archer = FirstArcher();
        // With haveitem set, the dying archer drops one object tagged dieall, found after a frame.
        archer.haveitem = true;
        archer.OnDie();
        Engine.Frame();
        FlyflowSin item = GameObject.FindGameObjectsWithTag("dieall").Single().GetComponent<FlyflowSin>();
        Assert.True(item.transform.GetChild(0).GetChild(item.StyleItem).gameObject.activeSelf);
        // StyleItem picks both the child shown and the stock key: 0 for ARMOR, 1 for DEATHBOW, 2
        // for RAIN.
        string key = new[] { "ARMOR", "DEATHBOW", "RAIN" }[item.StyleItem];
        float x = item.transform.position.x;
        Engine.Run(1);
        // It drifts 2 units left in a second, to one decimal place.
        Assert.Equal(x - 2, item.transform.position.x, 1);

        ShootAt(item.transform, 0, 0);
        Engine.Run(2);
        Assert.False(item);
        // Shot, it is gone within 2 s and its stock reads 2.
        Assert.Equal(2, PlayerPrefs.GetInt(key));
    }

    [Fact]
    public void TheShopSellsAndUpgradesForSavedCoins()
    {
        PlayerPrefs.SetInt("COIN", 150);
        Engine.Run(0.1f);
        GameObject rain = Find("RAIN");

        // Rain costs 100: 150 − 100 = 50 coins are left, and the stock, the shop line, the button
        // count and the shop's coin text all show the new values.
        Manageritem.instance.BuyItem(rain);
        Assert.Equal(2, PlayerPrefs.GetInt("RAIN"));
        Assert.Equal(50, PlayerPrefs.GetInt("COIN"));
        Assert.Equal("You have: 2", rain.transform.Find("TextYouHave").GetComponent<Text>().text);
        Assert.Equal("2", Find("ButtonRain").transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("50", Manageritem.instance.coinOnShop.text);

        // With 50 coins a second buy fails; the coins stay, and the info panel opens on its first
        // child.
        Manageritem.instance.BuyItem(rain);
        Assert.Equal(50, PlayerPrefs.GetInt("COIN"));
        Assert.True(Manageritem.instance.panelShopInfo.activeSelf);
        Assert.True(Manageritem.instance.panelShopInfo.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void UpgradesCostMoreEachLevelUpToSix()
    {
        PlayerPrefs.SetInt("COIN", 5300);
        Engine.Run(0.1f);
        GameObject upgrade = Find("RAINUD");
        Text price = upgrade.transform.Find("TextPrice").GetComponent<Text>();
        // Each press buys a level and shows the next price, then Full level after the sixth.
        foreach (string next in new[] { "200", "400", "800", "1200", "2500", "Full level" })
        {
            Manageritem.instance.UpdateItem(upgrade);
            Assert.Equal(next, price.text);
        }
        Assert.Equal(6, PlayerPrefs.GetInt("RAINUD"));
        Assert.Equal(6, upgrade.transform.Find("Slider").GetComponent<Slider>().value);
        // The six presses spend 5300 − 100 = 5200; the prices shown add to 200 + 400 + 800 + 1200
        // + 2500 = 5100, so the first level cost 100.
        Assert.Equal(100, PlayerPrefs.GetInt("COIN"));

        // At level 6 a press buys nothing.
        Manageritem.instance.UpdateItem(upgrade);
        Assert.Equal(6, PlayerPrefs.GetInt("RAINUD"));
        Assert.Equal(100, PlayerPrefs.GetInt("COIN"));

        // The 100 left buys one armour level; the second press lacks coins and opens the info
        // panel's first child.
        Manageritem.instance.UpdateItem(Find("ARMORUD"));
        Manageritem.instance.UpdateItem(Find("ARMORUD"));
        Assert.Equal(1, PlayerPrefs.GetInt("ARMORUD"));
        Assert.True(Manageritem.instance.panelShopInfo.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void CoinPacksAndPurchaseResultsShowTheirTexts()
    {
        Engine.Run(0.1f);
        Transform shop = Manageritem.instance.panelShop.transform;
        Transform info = Manageritem.instance.panelShopInfo.transform;

        // Each call switches between the shop's first two children and flips the title between
        // "Get $  " and "Shop ".
        Manageritem.instance.OpenPanelBuyCoin();
        Assert.False(shop.GetChild(0).gameObject.activeSelf);
        Assert.True(shop.GetChild(1).gameObject.activeSelf);
        Assert.Equal("Get $  ", shop.GetChild(2).GetChild(0).GetComponent<Text>().text);
        Manageritem.instance.OpenPanelBuyCoin();
        Assert.Equal("Shop ", shop.GetChild(2).GetChild(0).GetComponent<Text>().text);

        // ShowInfoShop takes an index one above indexInapp (3 gives 2 and 1 gives 0) and shows
        // only the info panel's third child, with that pack's text.
        Manageritem.instance.ShowInfoShop(3);
        Assert.Equal(2, Manageritem.instance.indexInapp);
        Assert.Equal(new[] { false, false, true, false }, info.Cast<Transform>().Select(t => t.gameObject.activeSelf));
        Assert.Equal("Do you want to buy one 20.000 Coins for 2.99$", info.GetChild(2).GetChild(3).GetComponent<Text>().text);

        // A false result shows the fourth child with the success texts; after true, the amount
        // line is empty.
        Manageritem.instance.OnPuchaseCallBack(false);
        Assert.Equal(new[] { false, false, false, true }, info.Cast<Transform>().Select(t => t.gameObject.activeSelf));
        Assert.Equal("Successful purchase", info.GetChild(3).GetChild(2).GetComponent<Text>().text);
        Assert.Equal("You have received 20.000 coins", info.GetChild(3).GetChild(3).GetComponent<Text>().text);

        Manageritem.instance.ShowInfoShop(1);
        Assert.Equal(0, Manageritem.instance.indexInapp);
        Manageritem.instance.OnPuchaseCallBack(true);
        Assert.Equal("", info.GetChild(3).GetChild(3).GetComponent<Text>().text);
    }

    [Fact]
    public void TheGiftVideoSpinsTheStripAndTheNearestSlotPays()
    {
        Play();
        // The player dies, and 2.1 s pass before the gift panel opens.
        Controil.instance.OnDie();
        Engine.Run(2.1f);
        Gift gift = Gift.instance;

        gift.OnOpen(true);
        Assert.True(gift.panelGift.activeSelf);
        Assert.False(gift.panelGift.transform.GetChild(3).gameObject.activeSelf);
        // The video call prints its line and hides the panel while the strip spins leftward.
        gift.ShowVideoADS();
        Assert.Contains("ad: rewarded video shown", output.ToString());
        Assert.False(gift.panelGift.activeSelf);
        Engine.Run(0.5f);
        Assert.InRange(gift.scrollRect.velocity.x, -1800, -3);
        // OnRandum while the strip moves pays nothing and leaves it moving.
        gift.OnRandum();
        Assert.Equal(0, Manageritem.instance.coin);
        Assert.NotEqual(Vector2.zero, gift.scrollRect.velocity);

        // ScrollRect keeps 0.135 of its speed per second and stops under 1: from at most 1800,
        // four seconds leave 1800 × 0.135⁴ ≈ 0.6, so the strip has stopped.
        Engine.Run(4);
        // The slot nearest postTaget pays; its value text reads like "X 2", so Substring(2) leaves
        // "2".
        GameObject nearest = gift.listGift.OrderBy(g => Vector2.Distance(g.transform.position, gift.postTaget.transform.position)).First();
        string label = nearest.transform.GetChild(0).GetChild(2).GetComponent<Text>().text;
        int value = int.Parse(nearest.transform.GetChild(0).GetChild(1).GetComponent<Text>().text.Substring(2));
        gift.OnRandum();
        // On the stopped strip, OnRandum scales that slot to 1.3 and pays coins only for a Coins
        // slot.
        Assert.Equal(1.3f, nearest.transform.localScale.x, 3);
        Assert.Equal(label == "Coins" ? value : 0, Manageritem.instance.coin);

        gift.CloseGift();
        Engine.Run(1);
        Assert.False(gift.panelGift.activeSelf);
        // Closing saves the coins to COIN.
        Assert.Equal(label == "Coins" ? value : 0, PlayerPrefs.GetInt("COIN"));
    }

    [Fact]
    public void EachKindOfGiftPaysItsOwnReward()
    {
        Engine.Run(6);
        Gift gift = Gift.instance;
        GameObject nearest = gift.listGift.OrderBy(g => Vector2.Distance(g.transform.position, gift.postTaget.transform.position)).First();
        Transform info = nearest.transform.GetChild(0);
        // The nearest slot's texts are rewritten to a value of 2 and then to each kind in turn, so
        // each call pays that kind.
        info.GetChild(1).GetComponent<Text>().text = "X 2";
        foreach (string kind in new[] { "Coins", "Armor", "Rain", "Death" })
        {
            info.GetChild(2).GetComponent<Text>().text = kind;
            gift.OnRandum();
        }
        // Each call pays once: 2 coins, and 2 more on each item's stock, which then reads 3;
        // rainArcherCount follows RAIN.
        Assert.Equal(2, Manageritem.instance.coin);
        Assert.Equal(3, PlayerPrefs.GetInt("ARMOR"));
        Assert.Equal(3, PlayerPrefs.GetInt("RAIN"));
        Assert.Equal(3, PlayerPrefs.GetInt("DEATHBOW"));
        Assert.Equal(3, Manageritem.instance.rainArcherCount);
    }

    [Fact]
    public void AdsShowAndHideTheBannerAndTheInterstitial()
    {
        Engine.Run(0.1f);
        AdmodADS.instance.ShowBaner();
        AdmodADS.instance.Hidebaner();
        AdmodADS.instance.ShowFullBaner();
        AdmodADS.instance.ShowFullBaner();
        // Dropping "\r" lets the expected lines match whatever line ending the output uses.
        Assert.EndsWith("ad: banner shown\nad: banner hidden\nad: interstitial shown\nad: interstitial shown\n", output.ToString().Replace("\r", ""));

        AdmodADS.instance.ShowVideo();
        // A rewarded video sets Gift's randum.
        Assert.True(Gift.instance.randum);
        AdmodADS.instance.ShowVideo();
        // Split gives one more piece than there are matches, so two shows give three pieces.
        Assert.Equal(2, output.ToString().Split("ad: rewarded video shown").Length - 1);
    }

    [Fact]
    public void EffectsShakeScrollTurnSolidAndPlayInTurn()
    {
        Engine.Run(1);
        Vector2 offset = Find("Background").GetComponent<Renderer>().materials[0].GetTextureOffset("_MainTex");
        // After 1 s the background texture's x offset is 1, to one decimal place.
        Assert.Equal(1, offset.x, 1);

        EnamyShoot archer = FirstArcher();
        Collider2D hand = archer.transform.Find("Hand").GetComponent<Collider2D>();
        Assert.True(hand.isTrigger);
        // Moving the archer's hand to local x −2 makes its collider solid on the next frame.
        hand.transform.localPosition = new Vector3(-2, 0, 0);
        Engine.Frame();
        Assert.False(hand.isTrigger);

        AudioSource[] scores = Find("score").transform.Cast<Transform>().Select(t => t.GetComponent<AudioSource>()).ToArray();
        // Each GetSoundScore starts the next score sound in child order and leaves the earlier
        // ones playing.
        for (int i = 0; i < scores.Length; i++)
        {
            SoundManager.Instance.GetSoundScore();
            Assert.Equal(i + 1, scores.Count(s => s.isPlaying));
            Assert.True(scores[i].isPlaying);
        }
    }

    [Fact]
    public void ThePoolHandsOutBowArrowsInTurnAndWraps()
    {
        Engine.Run(0.1f);
        // Of eleven requests, the first ten all differ and the eleventh is the first again, so the
        // pool hands out ten arrows in turn and then wraps.
        GameObject[] handed = Enumerable.Range(0, 11).Select(i => Manageritem.instance.GetAchy()).ToArray();
        Assert.Equal(10, handed.Take(10).Distinct().Count());
        Assert.All(handed, a => Assert.True(a.activeSelf));
        Assert.Same(handed[0], handed[10]);

        // A shot with no drag leaves the player's body still.
        Controil.instance.GetComponent<Player>().Shot();
        Assert.Equal(Vector2.zero, Controil.instance.GetComponent<Rigidbody2D>().velocity);
    }
}
