/*
 * Checks TutorialManager and its tasks. Each test registers task prefabs with Task, boots GamePlay
 * with a list of steps, then clicks, waits or changes the save, reading progress through Done. The
 * manager resumes at the main step before the first undone one and ends each step when its task
 * completes. After the last step it saves AllTutorialsCompleted. Click, shop and battle tasks lock
 * the controls they don't use and give them back afterwards, and most tests finish by requiring
 * Errors to be empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TutorialKit;
using Object = UnityEngine.Object;

public class TutorialTests : GameTest
{
    /// <summary>
    /// Builds one character per step id from 0, '+' when saved as done; "++---" means steps 0 and 1
    /// are done.
    /// </summary>
    static string Done(int count) => new string(Enumerable.Range(0, count).Select(i => Save.IsTutorialCompleted(i) ? '+' : '-').ToArray());
    static string Girl() => Kit.Find<UIWindowGirlTalk>()?.text.text;
    static string Text(string id) => LocalizationFacade.GetTextById(id);

    [Fact]
    public void ManagerResumesAtTheMainStepRunsEachTaskInItsLevelWithTheGirlsTextAndSavesTheFlagAtTheEnd()
    {
        // One Wait prefab, a Task_Empty lasting 1 s, serves every step.
        Task<Task_Empty>(t => t.duration = 1f, "Wait");
        foreach (int id in new[] { 0, 1, 2 }) Save.SetTutorialAsCompleted(id);
        Boot(Step(0, "Wait", main: true), Step(1, "Wait"), Step(2, "Wait", main: true, text: "Upgrade"), Step(3, "Wait", text: "Open"), Step(4, "Wait", level: 1, text: "Max"));
        // Step 3 is the first not done: the main step 2 before it is replayed.
        Assert.Equal("++---", Done(5));
        // Boot has cleared step 2's flag in order to replay it. Exactly one task runs, and the
        // girl shows step 2's text.
        Assert.Single(Object.FindObjectsOfType<Task_Empty>());
        Assert.Equal(Text("Upgrade"), Girl());
        Assert.NotEmpty(Girl());

        // After 1.1 s step 2 ends and step 3 starts with its own text.
        Host.Run(1.1f);
        Assert.Equal("+++--", Done(5));
        Assert.Equal(Text("Open"), Girl());
        Host.Run(3f);
        // Step 4 is of level 1: the talk closes and the task waits for that level.
        Assert.Equal("++++-", Done(5));
        Assert.Null(Girl());
        Assert.Empty(Object.FindObjectsOfType<Task_Empty>());

        // Selecting level 1 lets step 4 start on the next frame. When it ends everything is done,
        // the talk closes and AllTutorialsCompleted is saved.
        Save.IndexSelectedLevel = 1;
        Host.Frame();
        Assert.Equal(Text("Max"), Girl());
        Host.Run(1.1f);
        Assert.Equal("+++++", Done(5));
        Assert.Null(Girl());
        Assert.True(Save.GetAbstractStringState("AllTutorialsCompleted"));

        Restart();
        Boot(Step(0, "Wait", main: true));
        // With that flag saved, no manager remains after boot.
        Assert.Null(Kit.Find<TutorialManager>());
        Assert.Empty(Errors);
    }

    [Fact]
    public void QuittingMidwayMarksEveryStepDoneAndGivesTheUnownedTntWithFiveChargesAndFireJar()
    {
        Task<Task_Empty>(t => t.duration = 10f, "Wait");
        Save.UpgradeSpell(ID_Spell.FireJar);
        Boot(Step(0, "Wait", main: true), Step(1, "Wait"), Step(2, "Wait"));
        // Quitting while step 0 still runs marks all three steps done.
        Application.Quit();
        Assert.Equal("+++", Done(3));
        Assert.True(Save.GetAbstractStringState("AllTutorialsCompleted"));
        // TNT ends at level 0 with 5 charges; FireJar, opened beforehand, stays at level 0 with
        // none.
        Assert.Equal((0, 5, 0, 0), (Save.GetSpellUpgrade(ID_Spell.TNT), Save.GetCountSpells(ID_Spell.TNT), Save.GetSpellUpgrade(ID_Spell.FireJar), Save.GetCountSpells(ID_Spell.FireJar)));
    }

    /// <summary>
    /// Reports what a click did: save values, then the scene if GamePlay was left or "play" if a
    /// battle started, then "window" plus the slot id while the shop is open.
    /// </summary>
    static string Effect() => $"home{Save.HomeUpgrade} shop{Save.ShopUpgrade} factory{Save.FactoryUpgrade} boxes{Save.CountBoxes} money{Save.Money}"
        + (Host.ActiveScene != "GamePlay" ? " " + Host.ActiveScene : !GamePlayManager.instance.IsMetaGame ? " play" : "")
        + (UIWindowShop.instance != null ? " window" + UIWindowShop.instance.currentWeaponSlot?.id : "");

    /// <summary>
    /// Each row gives the task, Live() while it runs, the buttons clicked in order, and Effect()
    /// afterwards.
    /// </summary>
    [Theory]
    [InlineData(typeof(Task_Click_Play), "all", "play", "home1 shop0 factory0 boxes1 money1000 play")]
    [InlineData(typeof(Task_Click_Shop), "shop", "shop", "home1 shop0 factory0 boxes1 money1000 window")]
    [InlineData(typeof(Task_Click_Shop2), "shop2", "shop2", "home1 shop0 factory0 boxes1 money1000 window")]
    [InlineData(typeof(Task_Click_Home), "all", "homeUp", "home2 shop0 factory0 boxes1 money900")]
    [InlineData(typeof(Task_Click_UpgradeShop), "shopUp", "shopUp", "home1 shop1 factory0 boxes1 money900")]
    [InlineData(typeof(Task_Click_UpFactory), "factoryUp", "factoryUp", "home1 shop0 factory1 boxes1 money900")]
    [InlineData(typeof(Task_Click_AddBox), "box", "box", "home1 shop0 factory0 boxes2 money900")]
    [InlineData(typeof(Task_Click_SellBottles), "sell", "sell", "home1 shop0 factory0 boxes1 money1020")]
    [InlineData(typeof(Task_Click_Factory), "all", "sell casino", "home1 shop0 factory0 boxes1 money1020 Casino")]
    [InlineData(typeof(Task_Weapon_slot), "all", "slot1", "home1 shop0 factory0 boxes1 money1000 windowFirstSlot")]
    [InlineData(typeof(TaskWaitShowSecondPos), "all", "slot2", "home1 shop0 factory0 boxes1 money1000 windowSecondSlot")]
    public void ClickStepLeavesItsButtonLiveEndsOnItsClickAndDoesWhatTheButtonDoes(Type task, string live, string clicks, string effect)
    {
        (Save.Money, Save.CountBoxes, Save.HomeUpgrade) = (1000, 1, 1);
        Save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.FirstSlot);
        // The casino task comes first on the factory step's object: the manager listens to it.
        if (task == typeof(Task_Click_Factory)) Task<Task_Click_Casino>(t => t.gameObject.AddComponent<Task_Click_Factory>(), task.Name);
        else Host.RegisterPrefab("Tutorial/" + task.Name, () => { var go = new GameObject(task.Name, typeof(RectTransform)); Kit.Wire((Component)go.AddComponent(task)); return go; });
        // Both branches register the prefab at Tutorial/<type name>, which this single step loads.
        Boot(Step(0, task.Name));
        Host.Frame();
        Assert.Equal(live, Live());
        var buttons = HubButtons();
        buttons["casino"] = UIMetaGame.instance.buttonToCasino;
        // The step must still be open before each click, so only the last click (casino after
        // sell) ends it.
        foreach (string button in clicks.Split(' '))
        {
            Assert.Equal("-", Done(1));
            Kit.Click(buttons[button]);
        }
        Host.Run(0.6f);
        Assert.Equal("+", Done(1));
        Assert.Equal(effect, Effect());
        // Back in the hub, every button is usable again.
        if (Host.ActiveScene == "GamePlay") Assert.Equal("all", Live());
        Assert.Empty(Errors);
    }

    [Fact]
    public void ClickStepEndsAfterItsMaxLifeTimeAndGivesTheButtonsBack()
    {
        Task<Task_Click_Shop>(t => t.maxLifeTime = 2f);
        Boot(Step(0, "Task_Click_Shop"));
        Host.Run(1.9f);
        // At 1.9 s of a 2 s lifetime only the shop button is usable. By 2.1 s the step has ended
        // without a click, all buttons are back and no shop was opened.
        Assert.Equal(("-", "shop"), (Done(1), Live()));
        Host.Run(0.2f);
        Assert.Equal(("+", "all"), (Done(1), Live()));
        Assert.Null(UIWindowShop.instance);
    }

    [Fact]
    public void AfterTheWeaponSlotStepAClickOnTheSlotOpensOneShop()
    {
        Save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.FirstSlot);
        Task<Task_Weapon_slot>();
        Boot(Step(0, "Task_Weapon_slot"));
        var slot = Home.instance.firstWeaponSlot.button;
        Kit.Click(slot);
        Host.Run(0.6f);
        Kit.Click(UIWindowShop.instance.buttonClose);
        Host.Run(0.6f);
        Kit.Click(slot);
        Host.Frame();
        // Once the slot step has ended, the slot's click opens exactly one shop.
        Assert.Single(Object.FindObjectsOfType<UIWindowShop>());
    }

    [Fact]
    public void SpellShopStepsLockTheShopToTheirControlEndWhenItIsUsedAndGiveTheControlsBack()
    {
        Save.UpgradeSpell(ID_Spell.TNT);
        Save.UpgradeSpell(ID_Spell.FireJar);
        Save.AddCountSpell(ID_Spell.FireJar, 1);
        Save.AddCountSpell(ID_Spell.Spikes, 1);
        string[] tasks = { "Task_Open_SpellTab", "Task_Select_Spell", "Task_SelectLocked_Spell", "TaskClickAddSpell", "TaskClickUpgradeSpell", "Task_wait_Close_Shop" };
        Task<Task_Open_SpellTab>(); Task<Task_Select_Spell>(); Task<Task_SelectLocked_Spell>(); Task<TaskClickAddSpell>(); Task<TaskClickUpgradeSpell>(); Task<Task_wait_Close_Shop>();
        Boot(tasks.Select((t, i) => Step(i, t)).ToArray());
        Kit.Click(UIMetaGame.instance.buttonShop);
        Host.Run(0.2f);
        var shop = UIWindowShop.instance;
        // Before step 0 ends, only the spells tab, the two battle slots and scrolling remain.
        Assert.Equal("spells slot slot scroll", ShopLive());
        int calls = 0;
        Kit.Find<Task_Open_SpellTab>().OnCallBack += () => calls++;
        Kit.Click(shop.spellsTap.toggleTap);
        Host.Run(0.1f);
        Assert.Equal("+-----", Done(6));
        // Opening the spells tab ends step 0 and leaves just the slots and the take buttons of
        // rows 1 and 12; scrolling is off.
        Assert.Equal("slot slot take1 take12 -", ShopLive());

        Kit.Click(Row(shop.spellsTap, (int)ID_Spell.FireJar).buttonGetSpellInBatte);
        Host.Run(0.1f);
        Assert.Equal("++----", Done(6));
        // Taking FireJar ends step 1 and locks the slots as well.
        Assert.Equal("take1 take12 -", ShopLive());
        Kit.Click(Row(shop.spellsTap, (int)ID_Spell.Spikes).buttonGetSpellInBatte);
        Host.Run(0.1f);
        Assert.Equal(new[] { ID_Spell.TNT, ID_Spell.Spikes }, Save.SelectedSpells);
        // Taking Spikes puts it beside TNT and unlocks the whole shop.
        Assert.Matches("^close weapons spells coins slot slot buy0 add0 .* scroll$", ShopLive());
        Assert.Equal(5, Save.Money);
        Kit.Click(Row(shop.spellsTap, 0).buttonAdd);
        Host.Run(0.1f);
        Assert.Equal((1, 20), (Save.GetCountSpells(ID_Spell.TNT), Save.Money));
        Kit.Click(Row(shop.spellsTap, 0).buttonBuy);
        Host.Run(0.1f);
        Assert.Equal((1, 0), (Save.GetSpellUpgrade(ID_Spell.TNT), Save.Money));
        // The add and buy clicks on TNT end steps 3 and 4.
        Assert.Equal("+++++-", Done(6));

        // The spells tab no longer calls the first step, now gone.
        Kit.Click(shop.weaponTap.toggleTap);
        Kit.Click(shop.spellsTap.toggleTap);
        // OnCallBack stayed at one call although the tab was selected again.
        Assert.Equal(1, calls);
        Kit.Click(shop.buttonClose);
        Host.Run(0.1f);
        Assert.Equal("++++++", Done(6));
        Assert.Empty(Errors);
    }

    [Fact]
    public void WeaponShopStepsLockTheShopToTheirButtonHighlightTheNextAndEndWhenItIsUsed()
    {
        Save.SetWeaponUpgrade(ID_Weapon.Gun, -1);
        Save.Money = 200;
        Task<Task_Click_Upgrade>(); Task<Task_Instance_Any_Weapon>(name: "TaskWaitInstanceWeapon1"); Task<Task_Wait_Buy_Weapon2>(); Task<Task_Click_Upgrade2>();
        Boot(Step(0, "Task_Click_Upgrade"), Step(1, "TaskWaitInstanceWeapon1"), Step(2, "Task_Wait_Buy_Weapon2"), Step(3, "Task_Click_Upgrade2"));
        Kit.Click(Home.instance.firstWeaponSlot.button);
        Host.Run(0.2f);
        var shop = UIWindowShop.instance;
        // Gun is locked and there are 200 coins, so only Gun's buy button and the slots are
        // usable.
        Assert.Equal("slot slot buy0 -", ShopLive());
        Kit.Click(Row(shop.weaponTap, 0).buttonBuy);
        Host.Run(0.1f);
        // Buying Gun for 50 ends three steps and brings back get0, buy1 and buy2. The get-weapon
        // and Gun2 buy animators are started.
        Assert.Equal((0, 150), (Save.GetWeaponUpgrade(ID_Weapon.Gun), Save.Money));
        Assert.Equal("+++-", Done(4));
        Assert.Equal("slot slot get0 buy1 buy2 -", ShopLive());
        Assert.Equal("Play:ButtonScaing|Play:ButtonScaling", string.Join(",", Row(shop.weaponTap, 0).animatorGetWeapon.calls) + "|" + string.Join(",", Row(shop.weaponTap, 1).animatorBuyWeapon.calls));
        Kit.Click(Row(shop.weaponTap, 2).buttonBuy);
        Assert.Equal((0, 100), (Save.GetWeaponUpgrade(ID_Weapon.Shotgun), Save.Money));
        // Buying row 2 for 50 sets the Gun2 buy animator back to idle. Within 0.6 s the last step
        // ends and the shop closes.
        Assert.Equal("Play:ButtonScaling,Play:ButtonIdle", string.Join(",", Row(shop.weaponTap, 1).animatorBuyWeapon.calls));
        Host.Run(0.6f);
        Assert.Equal("++++", Done(4));
        Assert.True(UIWindowShop.instance == null);
        Assert.Empty(Errors);
    }

    [Fact]
    public void SecondUpgradeStepClosesTheShopAndEndsAtOnceWhenGun2IsUpgraded()
    {
        Save.SetWeaponUpgrade(ID_Weapon.Gun2, 1);
        Task<Task_Click_Shop>();
        Task<Task_Click_Upgrade2>();
        Boot(Step(0, "Task_Click_Shop"), Step(1, "Task_Click_Upgrade2"));
        Kit.Click(UIMetaGame.instance.buttonShop);
        Host.Run(0.7f);
        // Gun2 is already upgraded, so the second step ends at once and closes the shop the first
        // step opened.
        Assert.Equal("++", Done(2));
        Assert.True(UIWindowShop.instance == null);
        Assert.Empty(Errors);
    }

    [Fact]
    public void BattleStepsHoldTheSpawnerAndGunsWhileTheyShowHowAndEndOnTntTheClownsRewardAndAClick()
    {
        Save.AddInstancedWeapon(ID_Weapon.Gun, ID_SlotWeapon.FirstSlot);
        Save.UpgradeSpell(ID_Spell.TNT);
        Save.AddCountSpell(ID_Spell.TNT, 1);
        Save.AddCountSpell(ID_Spell.FireJar, 1);
        // These steps run only in battle, so their prefabs are registered after Boot and before
        // Play is clicked.
        Boot(Step(0, "Task_Apply_Spell", inGame: true), Step(1, "Task_Kill_Clown", inGame: true), Step(2, "Task_Empty", inGame: true));
        // The spell step shows its hint after 3 s and spawns a zombie from its own place at x = 8.
        Task<Task_Apply_Spell>(t => (t.deleyStartAnim, t.prefabZombie, t.placeSpawnZombie, t.transform.position) = (3f, Resources.Load<GameObject>("Zombies/" + default(ID_Zombie)), new[] { t.transform }, new Vector3(8f, 0f, 0f)));
        var clown = Kit.Prefab<Zombie_Bonus>("Clown", z => { Kit.Set(z.gameObject.AddComponent<DamageReceiver>(), "maxHP", 10f); Kit.Set(z, "lifeTime", 20f); z.speed = 1f; z.awards = new Zombie_Bonus.AwardConfig[1]; });
        Task<Task_Kill_Clown>(t => (t.deleyToPause, t.prefabClown, t.placeSpawn, t.transform.position) = (1f, clown.gameObject, t.transform, new Vector3(12f, 0f, 0f)));
        Task<Task_Empty>(t => (t.duration, t.minDuration, t.deactiveWeapon) = (5f, 1f, true));
        UISpellBase tnt = Spell(ID_Spell.TNT), fireJar = Spell(ID_Spell.FireJar);
        Kit.Click(UIMetaGame.instance.buttonPlay);
        Assert.True(Host.RunUntil(() => Kit.Find<Task_Apply_Spell>() != null));
        var pause = UIGamePlay.instance.pauseButton;
        var show = Kit.Find<Task_Apply_Spell>().animShowHowDoIt;
        Host.Run(2.9f);
        var zombie = SceneObjectsRegistry.instance.zombies.Single();
        // At 2.9 s the zombie is untouched, pause is off, the hint is hidden and time runs. By 3.1
        // s the hint shows and time stands still.
        Assert.Equal((10f, false, false, 1f), (zombie.damageReceiver.hp, pause.interactable, show.activeSelf, Time.timeScale));
        Host.Run(0.2f);
        Assert.Equal((true, 0f), (show.activeSelf, Time.timeScale));
        // Using TNT ends step 0 and restores time and the pause button; the zombie dies within
        // another second.
        tnt.TryUseSpell(zombie.transform.position, Quaternion.identity);
        Host.Run(1.1f);
        Assert.Equal(("+--", 1f, true), (Done(3), Time.timeScale, pause.interactable));
        Host.Run(1f);
        Assert.True(zombie == null);

        Assert.True(Host.RunUntil(() => Kit.Find<Zombie_Bonus>() != null));
        Host.Run(2.5f);
        var bonus = Kit.Find<Zombie_Bonus>();
        // The clown stands still with pause off and no other zombie around.
        Assert.Equal((0f, false), (bonus.speed, pause.interactable));
        Assert.Empty(SceneObjectsRegistry.instance.zombies);
        // Another spell used while the clown stands still does not stop the step.
        fireJar.TryUseSpell(bonus.transform.position, Quaternion.identity);
        // Clicking the clown ends step 1 and leaves 5 TNT charges.
        Kit.Click(bonus);
        Host.Run(0.1f);
        Assert.Equal(("++-", 5, true), (Done(3), Save.GetCountSpells(ID_Spell.TNT), pause.interactable));

        var gun = Kit.Find<GunBase>();
        Assert.True(gun.manualControlDisable);
        // The gun ignores manual control during step 2. A click after 0.5 s does not end the step,
        // while one after a further second does and gives control back.
        foreach (float wait in new[] { 0.5f, 1f })
        {
            Assert.Equal("++-", Done(3));
            Host.Run(wait);
            Host.SetMouseButton(0, true);
            Host.Frame();
            Host.SetMouseButton(0, false);
            Host.Frame();
        }
        Assert.Equal(("+++", false), (Done(3), gun.manualControlDisable));
        Assert.Empty(Errors);
    }
}
