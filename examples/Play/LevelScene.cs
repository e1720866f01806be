// The "Level" scene (the game) and the hero prefabs, built in plain code: the objects the scripts
// look up (inspector fields, transform.Find names, GetComponent, FindObjectOfType) and the buttons
// wired to the methods the scene calls.
using System;
using Combo;
using HutongGames.PlayMaker;
using Spine.Unity;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// Builds the game scene in code: Build creates every object and wires fields and button listeners,
/// Hero makes one hero prefab, and the private helpers make repeated pieces such as health bars,
/// pop-up texts, coin packs, timed effects and message boxes.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Five positions, one per enemy slot: slot i is placed at EnemyPlaces[i] in Build. The first
    /// three also place the auto-tap points, so automatic taps aim at slots 0 to 2. For example,
    /// slot 0 sits at (4, 0), and slots 1 and 2 sit at x = 5, 1.5 above and below it.
    /// </summary>
    static readonly Vector3[] EnemyPlaces =
    {
        new Vector3(4f, 0f, 0f), new Vector3(5f, 1.5f, 0f), new Vector3(5f, -1.5f, 0f), new Vector3(6.5f, 1f, 0f), new Vector3(6.5f, -1f, 0f),
    };

    /// <summary>The install record's APIURL (the start's --install-url); null keeps the code's.</summary>
    public static string InstallUrl;

    /// <summary>A hero prefab (Resources "RoboHero/" + name), as FightManager instantiates it.</summary>
    public static GameObject Hero(string name)
    {
        // The hero is made with no parent, so it is a root object.
        GameObject hero = Node(name, null);
        hero.AddComponent<AudioSource>().clip = new AudioClip(name);
        var controller = hero.AddComponent<SpineController>();
        // Enum.Parse is case-sensitive and throws if name is not a member name of HeroSkill.Hero,
        // so name must match one exactly.
        hero.AddComponent<HeroSkill>().HeroName = (HeroSkill.Hero)Enum.Parse(typeof(HeroSkill.Hero), name);
        // The skeleton comes from Art.Hero(name), so which ultimate events fire depends on the
        // hero's name. Enemies pass false here instead of true.
        controller.model = Model("Model", hero.transform, SkeletonDataAsset.Create(Art.Hero(name)), true);
        // HealthBars puts Health and Shield on the hero itself and returns the "HealthUI" child,
        // which becomes the controller's healthUI.
        controller.healthUI = HealthBars(hero);
        controller.timeEffectObj = Node("TimeEffect", hero.transform, false);
        return hero;
    }

    /// <summary>Health and Shield on owner, their bars and pop-up texts under "HealthUI".</summary>
    static Transform HealthBars(GameObject owner)
    {
        // The bars and texts hang under this child, while the Health and Shield components go on
        // the owner itself.
        Transform ui = Node("HealthUI", owner.transform).transform;
        Node("shadow", ui);
        var health = owner.AddComponent<Health>();
        health.healthSlider = Bar("HealthSlider", ui, 100f);
        health.damageText = PopUp("Damage", ui);
        health.damageImage = Picture("Flash", ui);
        var shield = owner.AddComponent<Shield>();
        shield.slider = Bar("ShieldSlider", ui, 100f, false);
        shield.damageText = PopUp("ShieldDamage", ui);
        // Shield reuses Health's flash Image, so hits on either one flash the same picture.
        shield.damageImage = health.damageImage;
        return ui;
    }

    /// <summary>A damage text template; each hit clones it, and the clone destroys itself.</summary>
    static Text PopUp(string name, Transform parent)
    {
        Text text = Label(name, parent);
        text.gameObject.AddComponent<Animator>();
        // TimedAutoDestroy is disabled on the template, so the template itself is not removed;
        // only the clones made from it should time out.
        text.gameObject.AddComponent<MoreMountains.Tools.TimedAutoDestroy>().enabled = false;
        return text;
    }

    static CoinPackManager Pack(string name, Transform parent)
    {
        // Each pack is a CoinPackManager on its own child of parent, made with false like the
        // other pieces that start hidden.
        return Add<CoinPackManager>(name, parent, false);
    }

    static GameObject Effect(string name, float life)
    {
        // Engine.Prefab takes a factory and returns the prefab object. Each effect made this way
        // carries a TimedAutoDestroy set to life seconds: 1 second for both BeeExplode and Missile
        // below.
        return Engine.Prefab(() =>
        {
            GameObject go = Node(name, null);
            go.AddComponent<MoreMountains.Tools.TimedAutoDestroy>().TimeBeforeDestruction = life;
            return go;
        });
    }

    static MessageBox Box(string name, Transform parent, bool okOnly = false)
    {
        GameObject go = Node(name, parent, false);
        var box = go.AddComponent<MessageBox>();
        box.title = Label("Title", go.transform);
        box.textmsg = Label("Text", go.transform);
        box.amountReward = Label("Amount", go.transform);
        box.cost = Label("Cost", go.transform);
        box.iconReward = Picture("Icon", go.transform);
        // Both buttons only hide the box. Listeners added later, such as the Offline and Quit
        // boxes' OK actions, run after this hide because they are added after it.
        box.btnOk = Btn("Ok", go.transform, "OK", () => go.SetActive(false));
        // With okOnly, no Cancel child is made and btnCancel stays null. Only the Prestige box is
        // built this way.
        box.btnCancel = okOnly ? null : Btn("Cancel", go.transform, "Cancel", () => go.SetActive(false));
        return box;
    }

    /// <summary>
    /// The order of steps matters. The transform.Find calls on "BtnGlobal", "Global", "Settings"
    /// and "Log" only succeed after the menu loop has made those objects. Fields are also filled
    /// before later steps read them, for example fight.offlinePack before the Offline box's
    /// listener.
    /// </summary>
    public static void Build()
    {
        // Kept in a local so the Share, Rate and Prestige listeners can call it.
        GameManager game = Node("GameManager", null).AddComponent<GameManager>();

        // Counters, save and the fader.
        GameObject gui = Node("GUI", null);
        var guiManager = gui.AddComponent<GUIManager>();
        // Each counter field is an array, here holding a single Text.
        guiManager.goldText = new[] { Label("Coins", gui.transform) };
        guiManager.spartText = new[] { Label("Parts", gui.transform) };
        guiManager.gemText = new[] { Label("Gems", gui.transform) };
        guiManager.curTickets = Label("Tickets", gui.transform);
        Btn("Save", gui.transform, "Save", () => guiManager.SaveGame());
        guiManager.Fader = Picture("Fader", gui.transform, false);
        guiManager.Fader.color = Color.black;

        // The map (its Image is the background FightManager changes) with the fight on it.
        GameObject map = Node("Map", null);
        // The same four sprites go to fight.mapBg, and the map starts showing map_0.
        Sprite[] backgrounds = { new Sprite("map_0"), new Sprite("map_1"), new Sprite("map_2"), new Sprite("map_3") };
        map.AddComponent<Image>().sprite = backgrounds[0];
        GameObject fightObj = Node("Fight", map.transform);
        var fight = fightObj.AddComponent<FightManager>();
        fightObj.AddComponent<StageCoinManager>();
        fightObj.AddComponent<AudioSource>().clip = new AudioClip("boss_alarm");
        fightObj.AddComponent<BossTimeHandler>().enabled = false;
        var playLog = fightObj.AddComponent<GamePlayLog>();
        fight.mapBg = backgrounds;
        fight.goldDestination = Node("Gold", map.transform);
        fight.memberObjPoint = new GameObject[5];
        Transform heroPlaces = Node("HeroPlaces", map.transform).transform;
        for (int i = 0; i < 5; i++)
        {
            fight.memberObjPoint[i] = Node("Place" + i, heroPlaces);
            // Place i sits at (-2 - i, (i % 2) * 1.5). That gives (-2, 0), (-3, 1.5), (-4, 0),
            // (-5, 1.5) and (-6, 0): one step left per hero, alternating between two rows.
            fight.memberObjPoint[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(-2f - i, (i % 2) * 1.5f);
        }

        // Five enemy slots, each with five models in two patterns, and the coin packs they drop.
        Transform drops = Node("Drops", map.transform).transform;
        // One boss pack is shared by all five slots, while each slot also gets its own "Pack" + i.
        CoinPackManager bossPack = Pack("BossPack", drops);
        // Two skeleton assets, built once, back all 50 models: 5 slots, each with 5 models in each
        // of two sets. The boss data is built with boss set to true.
        SkeletonDataAsset critter = SkeletonDataAsset.Create(Art.Enemy("Critter", false));
        SkeletonDataAsset boss = SkeletonDataAsset.Create(Art.Enemy("Boss", true));
        // Indices 0 to 2 get the critter data and 3 to 4 the boss data, matching the m < 3 test
        // below.
        string[] modelNames = { "Critter_1", "Critter_2", "Critter_3", "Boss_1", "Boss_2" };
        Transform enemies = Node("Enemies", map.transform).transform;
        fight.enemies = new SpineEnemyController[5];
        fight.enemyObjPoint = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            GameObject slot = Node("Enemy" + i, enemies, false);
            slot.transform.localPosition = EnemyPlaces[i];
            var enemy = slot.AddComponent<SpineEnemyController>();
            enemy.healthUI = HealthBars(slot);
            enemy.models = new CritterSpineModel[5];
            enemy.models_1 = new CritterSpineModel[5];
            // An empty array rather than null, so reading its Length gives 0 until a model set is
            // chosen.
            enemy.currentModels = new CritterSpineModel[0]; // as Unity's serializer leaves it
            Transform models = Node("Models", slot.transform).transform;
            Transform models1 = Node("Models1", slot.transform).transform;
            for (int m = 0; m < 5; m++)
            {
                enemy.models[m] = Model(modelNames[m], models, m < 3 ? critter : boss, false);
                // Both sets reuse the same five names. Only their parents, "Models" and "Models1",
                // tell them apart.
                enemy.models_1[m] = Model(modelNames[m], models1, m < 3 ? critter : boss, false);
            }
            enemy.EnemyCoin = Pack("Pack" + i, drops);
            enemy.BossCoin = bossPack;
            fight.enemies[i] = enemy;
            fight.enemyObjPoint[i] = slot;
        }
        // AddComponent runs on the prefab that Engine.Prefab returns, so the HealthBall is part of
        // the prefab.
        fight.hpBall = Engine.Prefab(() => Node("HpBall", null)).AddComponent<HealthBall>();
        fight.beeExplode = Effect("BeeExplode", 1f);

        // Stage, wave, total health, boss buttons and timer, skill buttons.
        Transform hud = Node("HUD", null).transform;
        fight.curStageText = Label("Stage", hud);
        fight.stageSlider = Bar("StageSlider", hud, 130f);
        fight.curWaveText = Label("Wave", hud);
        fight.totalHealth = Bar("TotalHealth", hud, 100f);
        // This label is a child of the TotalHealth bar, not of the HUD.
        Label("totalHpText", fight.totalHealth.transform);
        fight.callBossBtn = Btn("CallBoss", hud, "Call boss", () => fight.CallBoss(), false);
        fight.leaveBossBtn = Btn("LeaveBoss", hud, "Leave boss", () => fight.LeaveBoss(), false);
        fight.bossTimeSlider = Bar("BossTime", hud, 30f, false);
        // The countdown label sits two levels under the boss timer bar, inside "icon_decepticon".
        Label("CountDown", Node("icon_decepticon", fight.bossTimeSlider.transform).transform);
        Transform skills = Node("Skills", hud).transform;
        fight.BtnSkillContainer = new Button[5];
        for (int i = 0; i < 5; i++)
        {
            // The sprite name counts from 1: Skill0 gets btnSlotCd_1, and Skill4 gets btnSlotCd_5.
            fight.BtnSkillContainer[i] = CoolDown("Skill" + i, skills, "btnSlotCd_" + (i + 1), "Ultimate", false);
        }

        // The courier and the reward packs.
        Button courier = Btn("Courier", null, "Courier", null, false);
        fight.flyObj = courier.gameObject;
        // The three listeners run in the order they are added: hide the courier, count the pack,
        // then log it.
        courier.onClick.AddPersistentListener(() => fight.flyObj.SetActive(false));
        courier.onClick.AddPersistentListener(() => fight.IncreaseFlyPackCount());
        courier.onClick.AddPersistentListener(() => playLog.LogFlyCoins());
        fight.flyObj.AddComponent<Animator>();
        Transform packs = Node("Packs", null).transform;
        fight.flyPack = Pack("Courier", packs);
        fight.offlinePack = Pack("Offline", packs);
        fight.gemPack = Pack("Gems", packs);
        fight.spartPack = Pack("Parts", packs);
        fight.coinsPack = Pack("Coins", packs);

        // Taps: the touch weapon, its projectile, the auto tap and the bonus coin bags.
        GameObject touch = Node("Touch", null);
        // Host.Tap aims from here: it presses at the living enemy nearest to this point, or at
        // this point when there is none.
        touch.transform.position = new Vector3(0f, -3f, 0f);
        // Host.Tap reaches the gesture through the weapon's own object, so the PressGesture must
        // stay on the same object as the TouchWeapon.
        touch.AddComponent<PressGesture>();
        touch.AddComponent<AudioSource>().clip = new AudioClip("tap");
        touch.AddComponent<BoxCollider2D>();
        var weapon = touch.AddComponent<TouchWeapon>();
        var autoTouch = touch.AddComponent<AutoTouchHandler>();
        weapon._fightManager = fight;
        weapon.Speed = 10f;
        weapon.Projectile = Engine.Prefab(() => Node("Shot", null)).AddComponent<PathedProjectile>();
        weapon.coinPackBonusPref = Engine.Prefab(() => Node("CoinBag", null));
        // The coin bag's CoinPackManager is added to the prefab after Engine.Prefab returns, so
        // every clone has one.
        weapon.coinPackBonusPref.AddComponent<CoinPackManager>();
        weapon.Container = Node("Shots", touch.transform).transform;
        weapon.enegrySlider = Bar("Energy", touch.transform, 20f);
        weapon.artifactAnim = Add<Animator>("Artifact", touch.transform);
        weapon.autoTapArtifact = Node("Cube", touch.transform, false);
        weapon.autoTapArtifact.AddComponent<Animator>();
        weapon.autoTapSpawnPoint = Node("CubePlace", touch.transform);
        weapon.artifactCoin = Node("CoinArtifact", touch.transform, false);
        weapon.artifactCoin.AddComponent<Animator>();
        weapon.spawnCoinBonusPoint = Node("CoinPlace", touch.transform);
        weapon.coinCointainer = Node("CoinBags", touch.transform).transform;
        // There are three tap points, placed on the first three enemy positions.
        autoTouch.tapPoint = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            autoTouch.tapPoint[i] = Node("TapPlace" + i, touch.transform);
            autoTouch.tapPoint[i].transform.position = EnemyPlaces[i];
        }
        autoTouch.auttoTapEffect = Node("AutoTime", touch.transform, false).transform;
        Label("countDown", autoTouch.auttoTapEffect);
        // The one button both starts and stops auto tap.
        Btn("Auto", touch.transform, "Auto tap", () => autoTouch.AutoTapStartAndStop());

        // Air strike: the button, the strikes left, and the fire button shown after it.
        GameObject airObj = Node("AirStrike", null);
        var air = airObj.AddComponent<AirStrikeHandle>();
        air._fightManager = fight;
        air.projectile = new[] { Effect("Missile", 1f) };
        air.btnAirStrike = Btn("Button", airObj.transform, "Air strike", () => air.CheckAirStrikeAvailaible());
        air.numberOfAirStrike = Label("Count", airObj.transform);
        Button fire = CoolDown("Fire", Node("Panel", airObj.transform).transform, "btnAirStrike", "Fire");
        // This listener is added to the fire button after CoolDown has built it. Air strike's
        // btnUse is the CoolDownButton found on that same button.
        fire.onClick.AddPersistentListener(() => air.StartAirStrikeEnemies());
        air.btnUse = fire.GetComponent<CoolDownButton>();

        // Upgrades: milestone (main), artifact (ring) and the five hero holders.
        GameObject upgrades = Node("Upgrades", null);
        var parts = upgrades.AddComponent<HeroUpdateObjets>();
        var update = upgrades.AddComponent<UpdateManager>();
        update._heroUpdateObjs = parts;
        update._fightManager = fight;
        // The fight manager and the update manager each hold a reference to the other.
        fight._updateManager = update;
        Transform main = Node("Main", upgrades.transform).transform;
        update.mainBtn = Btn("Update", main, null, () => update.MainUpdate());
        // _MainCost stores the label's GameObject, not its Text, and the label sits under the
        // Update button.
        parts._MainCost = Label("Cost", update.mainBtn.transform).gameObject;
        parts._MainUpdateTitle = Label("Title", main);
        parts._MainUpdateProcess = Bar("Progress", main, 5f);
        parts._MainIconLock = Node("LockIcon", main);
        parts._MainLockBtn = Node("Locked", main);
        parts._MainIconHeart = Node("Health", main);
        parts._MainIconDmg = Node("Damage", main);
        parts._MainIconRingDmg = Node("RingDamage", main);
        Transform ring = Node("Ring", upgrades.transform).transform;
        update.ringBtn = ring;
        parts._RingLeveBtn = Btn("LevelUp", ring, null, () => update.UpdateRingLevel());
        parts._RingCost = Label("Cost", parts._RingLeveBtn.transform);
        parts._RingDmg = Label("Dmg", parts._RingLeveBtn.transform);
        parts._RingSecondLevel = Bar("SecondLevel", ring, 10f);
        parts._RingCurSeconLevel = Label("Current", parts._RingSecondLevel.transform);
        parts._RingAtt = Label("Att", ring);
        parts._RingLevel = Label("Level", ring);
        Transform heroes = Node("Heroes", upgrades.transform).transform;
        update.heroBtnHolder = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            // The for-loop variable is shared by every iteration, so without this copy each
            // level-up listener would run after the loop and see i = 5. The copy pins slot 0 to 4
            // to its own hero. name is declared inside the loop, so each Hire listener already has
            // its own.
            int slot = i;
            string name = Art.Heroes[i];
            Transform holder = Node("Hero" + i, heroes, false).transform;
            Label("Name", holder, name);
            Button level = Btn("LevelUgrade", holder, null, () => update.UpdateHeroLevel(slot));
            Label("Cost", level.transform);
            Label("Dmg", level.transform);
            // The Hire button sits under "Lock", which sits under the level button.
            Btn("Hire", Node("Lock", level.transform).transform, "Hire " + name, () => update.AddNewHero(name));
            Label("CurrentSecondLevel", Bar("SecondLevel", holder, 5f).transform);
            Add<Toggle>("SkillUpgrade", holder);
            Label("CurrentAtt", holder);
            Label("CurrentHp", holder);
            Label("Level", holder);
            // The description nodes are siblings of the holders under "Heroes". Each has cur_level
            // and next_level parts, and each part has skill, dmg and hp labels.
            Transform des = Node("HeroDes (" + i + ")", heroes, false).transform;
            foreach (string part in new[] { "cur_level", "next_level" })
            {
                Transform t = Node(part, des).transform;
                Label("skill", t);
                Label("dmg", t);
                Label("hp", t);
            }
            update.heroBtnHolder[i] = holder;
        }

        // Menus: one window showing one menu at a time, a "Btn<Name>" per menu, the badges.
        GameObject menuObj = Node("Menu", null);
        var menu = menuObj.AddComponent<MenuHandle>();
        menu._updateManager = update;
        menu.upgradeNotify = Label("Badge", upgrades.transform, "!").gameObject;
        menu._dailyGiftWindow = Node("DailyGift", menuObj.transform, false);
        menu._achievementWindow = Node("Achievements", menuObj.transform, false);
        menu.window = Node("Window", menuObj.transform, false);
        var windowFsm = menu.window.AddComponent<PlayMakerFSM>();
        var slide = new HutongGames.PlayMaker.Actions.Wait();
        // Reset restores the action's defaults, so time must be set after it, or the 0.3-second
        // wait would be lost.
        slide.Reset();
        slide.time = 0.3f;
        // When the 0.3-second wait finishes, the FINISHED event moves the machine to "Out", where
        // MoveOut hides the menus and the window.
        windowFsm.AddState("MoveOut", slide).AddTransition("FINISHED", "Out");
        windowFsm.AddState("Out", new MoveOut { menu = menu });
        foreach (string name in Art.Menus)
        {
            GameObject page = Node(name, menu.window.transform, false);
            Label("Title", page.transform, name);
            Btn("Close", page.transform, "Close", () => menu.CloseAllMenu());
            // page is declared inside the loop, so each "Btn" + name button opens its own page.
            Btn("Btn" + name, menuObj.transform, name, () => menu.OpenMenu(page));
        }
        // This only works because the loop above has made "BtnGlobal", which needs Art.Menus to
        // contain "Global". The same holds for "Global", "Settings" and "Log" below.
        menu.globalUpgradeNotify = Label("Badge", menuObj.transform.Find("BtnGlobal"), "!").gameObject;
        Transform global = menu.window.transform.Find("Global");
        // The artifact upgrade manager lives on the Global page.
        menu._artifactUpdateManager = global.gameObject.AddComponent<ArtifactUpdateManager>();
        Transform settings = menu.window.transform.Find("Settings");
        Btn("Restart", settings, "Restart", () => fight.RestartGame());
        Btn("Quit", settings, "Quit", () => menu.QuitApplication());
        Btn("Share", settings, "Share", () => game.ShareFaceBook());
        Btn("Rate", settings, "Rate", () => game.RatingGame());
        guiManager._menuHandle = menu;
        playLog.logHolder = menu.window.transform.Find("Log").gameObject;
        // The log line prefab is a Text, and its clones go under the Log page.
        playLog.logItem = Engine.Prefab(() => Node("Line", null)).AddComponent<Text>();

        // Message boxes.
        GameObject boxes = Node("Boxes", null);
        var boxManager = boxes.AddComponent<MessageBoxManager>();
        fight.adsAskBox = Box("AdsAsk", boxes.transform);
        fight.adsRewardBox = Box("AdsReward", boxes.transform);
        fight.gemRewardBox = Box("GemReward", boxes.transform);
        fight.offlineMessBox = Box("Offline", boxes.transform);
        // OK on the Offline box first hides the box, then shows the offline pack.
        fight.offlineMessBox.btnOk.onClick.AddPersistentListener(() => fight.offlinePack.gameObject.SetActive(true));
        guiManager.messbox = Box("Saved", boxes.transform);
        menu.quitMessBox = Box("Quit", boxes.transform);
        // OK on the Quit box hides it, then quits the way the Settings "Quit" button does.
        menu.quitMessBox.btnOk.onClick.AddPersistentListener(() => menu.QuitApplication());
        MessageBox transformium = Box("Transformium", boxes.transform);
        MessageBox prestigeBox = Box("Prestige", boxes.transform, true);
        boxManager.spartBox = Box("Spart", boxes.transform);
        boxManager.gemBox = Box("Gem", boxes.transform);
        boxManager.askBox = Box("Ask", boxes.transform);

        // Quests, the daily quest, bosses, tutorial.
        var quests = Node("Quests", null).AddComponent<QuestManager>();
        // The Transformium box goes only to the quest manager.
        quests.tranformiumAskBox = transformium;
        fight._questManager = quests;
        air._questManager = quests;
        fight._dailyQuestManager = Node("DailyQuest", null).AddComponent<DailyQuestManager>();
        fight._bossManager = Node("BossDialog", null).AddComponent<BossDialogManager>();
        Node("Tutorial", null).AddComponent<TutorialManager>().fightManager = fight;

        // Prestige: the button (Global menu) and the reward shown after it.
        var drop = Node("RewardDrops", null).AddComponent<UiRewardDropManager>();
        guiManager._UiRewardDropManager = drop;
        GameObject rewardObj = Node("PrestigeReward", null, false);
        var reward = rewardObj.AddComponent<BackTimeReward>();
        reward._UIRewardManager = drop;
        reward.rewardIcon = Picture("Icon", rewardObj.transform);
        reward.rewardAmount = Label("Amount", rewardObj.transform);
        reward.iconSprite = new[] { new Sprite("red_power"), new Sprite("gem") };
        reward.prestigeRewardBox = prestigeBox;
        fight._backTimeReward = reward;
        fight._prestigeObj = rewardObj;
        // The prestige steps run in this order: remove the current heroes, deactivate the enemies,
        // prestige the game, resume the fight, and only then show the reward.
        Btn("Prestige", global, "Prestige", () =>
        {
            fight.DestroyCurrentMember();
            fight.DeactiveAllEnemy();
            game.Prestige();
            fight.ResumeAfterPrestige();
            rewardObj.SetActive(true);
        });

        // Home panel and notifications.
        GameObject homeObj = Node("HomeUI", null);
        var home = homeObj.AddComponent<HomeManager>();
        Btn("Open", homeObj.transform, "Home", () => home.OpenHomePanel());
        GameObject homePanel = Node("Home", homeObj.transform, false);
        Node("Top", homePanel.transform);
        Btn("Resume", homePanel.transform, "Resume", () => home.ResumeGame());
        // The loading panel carries its own Animator and a "Text" label.
        GameObject loading = Node("LoadingHome", homeObj.transform, false);
        loading.AddComponent<Animator>();
        Label("Text", loading.transform, "Loading");
        GameObject notify = Node("Notify", null);
        Label("content", notify.transform);
        Picture("icon", notify.transform);
        notify.AddComponent<NotifyHandler>();

        // Services: Google Analytics and the install record (its APIURL is a setting; it sends only on Android or iOS).
        GameObject services = Node("Services", null);
        services.AddComponent<GoogleAnalyticsV4>();
        SAnalytics install = services.AddComponent<SAnalytics>();
        // The same game ID, 1, is used for Android and iOS.
        install.gameIDAndroid = 1;
        install.gameIDIOS = 1;
        // Program sets InstallUrl from --install-url before Host loads a scene. Left null, APIURL
        // keeps the value SAnalytics already has.
        if (InstallUrl != null)
        {
            install.APIURL = InstallUrl;
        }
    }

    /// <summary>After the window's "MoveOut" slide (MenuHandle.Close): hides its menus and itself.</summary>
    sealed class MoveOut : FsmStateAction
    {
        /// <summary>
        /// Filled in by Build with the scene's MenuHandle.
        /// </summary>
        public MenuHandle menu;

        public override void OnEnter()
        {
            // The menus are hidden first, then the window.
            menu.UnactiveChildren();
            menu.window.SetActive(false);
            // Finish marks the action done, so the state completes.
            Finish();
        }
    }
}
