/*
 * Exercises the casino scene and the spin, resurrection, bonus and rate-us windows built by
 * CasinoKit. Casino tests set the casino tutorial flag unless they test the tutorial, spin through
 * CasinoKit.Spin and check the save once the reel stops. Store and ad tests run a LocalServer and
 * poll with WaitFor, because the pack and ad buttons only become active or interactable after an
 * asynchronous step, while Host switches store approval, ad delivery and sign-in.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CasinoKit;

public class CasinoTests : GameTest
{
    static UserSaves Save => UserSaves.instance;

    [Fact]
    public void SpinPaysGivesThePrizeUnderThePointerOfEachKindAndRefillsTheReel()
    {
        // The completed flag skips the tutorial so every button is live.
        Save.SetAbstractStringState(true, "CasinoTutorCompleted");
        Save.Spins = 4;
        var c = Casino();
        Assert.Equal("100 100 5 5 1 1 2 2", Counts(c));
        int money = Save.Money, lives = Save.CountResurrection;

        // One spin costs one: 4 becomes 3, the Rotate trigger fires and the menu and rotate
        // buttons lock until the reel stops.
        Kit.Click(c.buttonExecuteRotate);
        Assert.Equal(3, Save.Spins);
        Assert.Equal("3", c.textCountSpins.text);
        Assert.Contains("SetTrigger:Rotate", c.anim.calls);
        Assert.False(c.buttonToMenu.interactable || c.buttonExecuteRotate.interactable);
        // Slot 0 is blanked to check that the reel is refilled after the prize is paid.
        c.slots[0].textCount.text = "";
        Host.PointerEnter(c.slots[1].gameObject);
        // The prize under the pointer, 100 money at slot 1, is unpaid at 4.5 s but paid by 6 s,
        // when the buttons unlock again.
        Host.Run(4.5f);
        Assert.Equal(money, Save.Money);
        Host.Run(1.5f);
        Assert.Equal(money + 100, Save.Money);
        Assert.True(c.buttonToMenu.interactable && c.buttonExecuteRotate.interactable);
        Assert.Equal("100 100 5 5 1 1 2 2", Counts(c));

        // Slots 2, 5 and 6 hold 5 spins, 1 resurrection and 2 Mine charges: three spins from 3
        // cost 3 and pay back 5, leaving 5.
        Spin(c, 2);
        Spin(c, 5);
        Spin(c, 6);
        Assert.Equal(3 - 3 + 5, Save.Spins);
        Assert.Equal(lives + 1, Save.CountResurrection);
        Assert.Equal(2, Save.GetCountSpells(ID_Spell.Mine));

        // The refill button restores a blanked slot to its group value, 2 for slot 7.
        c.slots[7].textCount.text = "";
        Kit.Click(c.buttonReFillReel);
        Assert.Equal("2", c.slots[7].textCount.text);

        // With no spins the rotate button opens the spin shop instead and charges nothing.
        Save.Spins = 0;
        Assert.Equal("0", c.textCountSpins.text);
        Kit.Click(c.buttonExecuteRotate);
        Assert.NotNull(Kit.Find<UIWindowBuySpins>());
        Assert.Equal(0, Save.Spins);
    }

    [Fact]
    public void ShopHidesTheMenuButtonUntilClosedAndMenuLoadsGamePlayAndPushesTheSave()
    {
        Save.SetAbstractStringState(true, "CasinoTutorCompleted");
        Kit.Prefab<UIWindowShop>("UI/UIWindowShop", s => s.enabled = false);
        var c = Casino();
        // Opening the shop hides the menu button; closing the window shows it again, still
        // interactable.
        Kit.Click(c.buttonToShop);
        Assert.False(c.buttonToMenu.gameObject.activeSelf);
        UIWindowShop.instance.CloseWindow();
        Assert.True(c.buttonToMenu.gameObject.activeSelf);
        Assert.True(c.buttonToMenu.interactable);

        // Signed in so leaving for the menu pushes the save; afterwards the old casino counter no
        // longer follows the save.
        Host.SignIn(true);
        Kit.Click(c.buttonToMenu);
        Host.Frame();
        Assert.Equal("GamePlay", Host.ActiveScene);
        Assert.True(Host.CloudFiles.ContainsKey("UserSave"));
        Save.Spins = 7;
        Assert.NotEqual("7", c.textCountSpins.text);
    }

    [Fact]
    public void FirstVisitRunsTheTutorialTasksInTurnThenGivesTheButtonsBackAndSavesTheFlag()
    {
        Kit.Prefab<UIWindowShop>("UI/UIWindowShop", s => s.enabled = false);
        // Two tutorial tasks run in order: the first leaves only rotate usable, the second only
        // the shop button.
        var c = Casino(Kit.Prefab<Task_Click_Rotate>("T/Rotate"), Kit.Prefab<Task_Click_Shop3>("T/Shop3"));
        Assert.True(c.buttonExecuteRotate.interactable);
        Assert.False(c.buttonToShop.interactable || c.buttonToMenu.interactable || c.buttonReFillReel.interactable);
        // During the tutorial slot 5 reads 1, and landing on it gives a single Mine charge.
        Assert.Equal("1", c.slots[5].textCount.text);

        Save.Spins = 1;
        Spin(c, 5);
        Assert.Equal(1, Save.GetCountSpells(ID_Spell.Mine));
        Assert.NotNull(Kit.Find<Task_Click_Shop3>());
        Assert.True(c.buttonToShop.interactable);
        Assert.False(c.buttonExecuteRotate.interactable || c.buttonToMenu.interactable);
        Assert.False(Save.GetAbstractStringState("CasinoTutorCompleted"));

        // Clicking the shop ends the last task: the shop opens on tab 1, rotate and refill come
        // back and the flag is saved.
        Kit.Click(c.buttonToShop);
        Assert.Equal(1, UIWindowShop.instance.indexSelectedTap);
        Assert.True(c.buttonExecuteRotate.interactable && c.buttonReFillReel.interactable);
        Assert.True(Save.GetAbstractStringState("CasinoTutorCompleted"));
    }

    [Fact]
    public void SpinPackUnpaidAddsNothingApprovedAddsSpinsStampsPushesAndCloses()
    {
        // The local server and store approval let the pack button appear; WaitFor polls until it
        // is active.
        using var web = new LocalServer();
        Host.ApproveStorePurchases(true);
        Host.SignIn(true);
        Start();
        var w = Open<UIWindowBuySpins>(ID_Window.UIWindowBuySpins);
        var pack = w.spinsPacks[0].buttonBuy;
        Assert.True(LocalServer.WaitFor(() => pack.gameObject.activeInHierarchy));

        // An unapproved purchase adds nothing; an approved one adds the pack's 10 spins, stamps
        // the purchase time, pushes the save and the window is gone a second later.
        Host.ApproveStorePurchases(false);
        Kit.Click(pack);
        Assert.Equal(0, Save.Spins);
        Host.ApproveStorePurchases(true);
        Kit.Click(pack);
        Assert.Equal(10, Save.Spins);
        Assert.NotEqual(0, Save.TimePointAnyPurchase);
        Assert.True(Host.CloudFiles.ContainsKey("UserSave"));
        Host.Run(1f);
        Assert.False(w);
    }

    [Fact]
    public void AdFailingGivesTheButtonsBackADeliveredOneAddsSpinsClosesAndStartsTheCooldown()
    {
        using var web = new LocalServer();
        Host.ApproveStorePurchases(true);
        Start();
        var w = Open<UIWindowBuySpins>(ID_Window.UIWindowBuySpins);
        var ad = w.buttonShowADS.buttonBuy;
        Assert.True(LocalServer.WaitFor(() => ad.gameObject.activeInHierarchy));
        // Without delivered ads the click locks the ad and close buttons until the attempt fails,
        // then unlocks them with no spins added.
        Kit.Click(ad);
        Assert.False(ad.interactable || w.buttonClose.interactable);
        Assert.True(LocalServer.WaitFor(() => ad.interactable && w.buttonClose.interactable));
        Assert.Equal(0, Save.Spins);

        // A delivered ad adds the button's 3 spins, stamps the one-spin time and closes the
        // window.
        Host.DeliverAds(true);
        Kit.Click(ad);
        Assert.True(LocalServer.WaitFor(() => Save.Spins == 3));
        Assert.NotEqual(0, Save.TimePointGetOneSpin);
        Host.Run(1f);
        Assert.False(w);

        // Reopened at once, the ad button is locked and the timer shows a cooldown just under 15
        // minutes.
        w = Open<UIWindowBuySpins>(ID_Window.UIWindowBuySpins);
        Assert.False(w.buttonShowADS.buttonBuy.interactable);
        Assert.True(w.textTimer.gameObject.activeSelf);
        Assert.Matches("^(14:5\\d|15:0)$", w.textTimer.text);
    }

    [Fact]
    public void OfflineOrWithoutAStoreTheSpinsWindowShowsTheWarningAndRetry()
    {
        // The last free spin was 16 minutes ago, so the ad button is ready and its timer hidden.
        Save.TimePointGetOneSpin = DateTime.Now.AddMinutes(-16).ToFileTime();
        Start();
        var w = Open<UIWindowBuySpins>(ID_Window.UIWindowBuySpins);
        var pack = w.spinsPacks[0].buttonBuy;
        Assert.True(w.buttonShowADS.buttonBuy.interactable);
        Assert.False(w.textTimer.gameObject.activeSelf);
        // With no server the warning appears and the pack stays hidden; retrying with a server but
        // without store approval locks the retry button until the check ends and keeps the
        // warning.
        Assert.True(Host.RunUntil(() => w.warningMessageObj.activeSelf));
        Assert.False(pack.gameObject.activeInHierarchy);

        using var web = new LocalServer();
        Kit.Click(w.buttonCkeckInternet);
        Assert.False(w.buttonCkeckInternet.interactable);
        Assert.True(LocalServer.WaitFor(() => w.buttonCkeckInternet.interactable));
        Assert.True(w.warningMessageObj.activeSelf);
        Assert.False(pack.gameObject.activeInHierarchy);

        // Once the store approves, the retry reveals the pack and hides the warning.
        Host.ApproveStorePurchases(true);
        Kit.Click(w.buttonCkeckInternet);
        Assert.True(LocalServer.WaitFor(() => pack.gameObject.activeInHierarchy));
        Assert.False(w.warningMessageObj.activeSelf);
    }

    [Fact]
    public void ResurrectionPackAddsLivesStampsPushesAndClosesAndBuyResCloses()
    {
        using var web = new LocalServer();
        Host.ApproveStorePurchases(true);
        Host.SignIn(true);
        Start();
        int lives = Save.CountResurrection;
        var w = Open<UIWindowBuyResurrection>(ID_Window.UIWindowBuyResurrection);
        var pack = w.selledItems[0].buttonBuy;
        Assert.True(LocalServer.WaitFor(() => pack.gameObject.activeInHierarchy));
        // The pack adds its 2 resurrections, stamps the purchase time and pushes the save.
        Kit.Click(pack);
        Assert.Equal(lives + 2, Save.CountResurrection);
        Assert.NotEqual(0, Save.TimePointAnyPurchase);
        Assert.True(Host.CloudFiles.ContainsKey("UserSave"));

        int closed = 0;
        // The close callback passed to MakeWindow runs once when the window closes.
        var res = UIFactory.MakeWindow<UIWindowBuyRes>(ID_Window.UIWindowBuyRes, () => closed++);
        Host.Frame();
        Kit.Click(res.buttonClose);
        Host.Run(1f);
        Assert.Equal(1, closed);
        Assert.False(w || res);
    }

    [Fact]
    public void BonusShowsTheDaysAroundTheSavedDayAndCollectingGivesItsRewardsAndBringsTheHubBack()
    {
        // Saved day 3 makes days 1 and 2 read received, 3 today and 4 tomorrow; only day 3 carries
        // rewards, one of each type.
        Save.savedData.rewardDay = 3;
        int money = Save.Money, spins = Save.Spins, lives = Save.CountResurrection;
        Start(build: () => Kit.Make<UIMetaGame>());
        // The hub is hidden first so the test can see collecting bring it back.
        UIMetaGame.instance.gameObject.SetActive(false);
        Kit.Prefab<UIWindowBonus>("UI/UIWindowBonus", w => w.days = Enumerable.Range(1, 7).Select(d => Day(w, d != 3 ? new UIDayReward.DailyReward[0] : new[] {
            new UIDayReward.DailyReward { type = UIDayReward.TypeReward.Money, count = 50 },
            new UIDayReward.DailyReward { type = UIDayReward.TypeReward.Spins, count = 2 },
            new UIDayReward.DailyReward { type = UIDayReward.TypeReward.Life, count = 1 },
            new UIDayReward.DailyReward { type = UIDayReward.TypeReward.Mine, count = 4 } })).ToArray());
        var bonus = Open<UIWindowBonus>(ID_Window.UIWindowBonus);
        Assert.Equal("RRDMNNN", new string(bonus.days.Select(State).ToArray()));

        Kit.Click(bonus.buttonGetReward);
        // The Mine count is compared to 4 outright, so it is expected to start at 0.
        Assert.Equal((money + 50, spins + 2, lives + 1, 4), (Save.Money, Save.Spins, Save.CountResurrection, Save.GetCountSpells(ID_Spell.Mine)));
        Assert.True(UIMetaGame.instance.gameObject.activeSelf);
        Host.Run(1f);
        Assert.False(bonus);
    }

    [Fact]
    public void RateUsStarLightsStarsUpToItYesOpensTheStorePageAndNoCloses()
    {
        Start();
        Sprite on = new Sprite(), off = new Sprite();
        Kit.Prefab<UIWindowRateUs>("UI/UIWindowRateUs", w =>
        {
            w.buttonsStar = Enumerable.Range(0, 5).Select(_ => Go(w, typeof(Image), typeof(Button)).GetComponent<Button>()).ToArray();
            (w.spriteEnabledStar, w.spriteDisabledStar) = (on, off);
            Set(w, "m_GooglePlayAppUrl", "market://details?id=game");
        });
        var rate = Open<UIWindowRateUs>(ID_Window.UIWindowRateUs);
        // Clicking the second star lights it and every star before it.
        Kit.Click(rate.buttonsStar[1]);
        Assert.Equal(new[] { on, on, off, off, off }, rate.buttonsStar.Select(b => b.GetComponent<Image>().sprite));
        // Yes opens the configured store page and closes; No closes without opening a page, so the
        // URL list keeps one entry.
        Kit.Click(rate.buttonYes);
        Assert.Equal(new[] { "market://details?id=game" }, Host.OpenedUrls);
        Host.Run(1f);
        Assert.False(rate);

        rate = Open<UIWindowRateUs>(ID_Window.UIWindowRateUs);
        Kit.Click(rate.buttonNot);
        Host.Run(1f);
        Assert.False(rate);
        Assert.Single(Host.OpenedUrls);
    }
}
