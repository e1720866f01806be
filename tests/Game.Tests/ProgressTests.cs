/*
 * Progress tests played through the host, each starting the "Level" scene from a new save or a
 * reused one. Restart changes the live GameManager, quits so the quit saves, and starts again from
 * the same save. Away does the same with a saved formTime moved back, and PlayTo taps with huge
 * damage until a stage is reached. The shortcuts below are looked up again on each use, since
 * every start replaces the managers. Expected texts and coins come from worked costs and rates,
 * and each test ends with no engine errors.
 */
using System;
using System.Linq;
using Combo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Upgrades, quests, courier, offline earnings, auto tap, air strike,
    /// prestige and restart, played through the host.</summary>
    public class ProgressTests
    {
        /// <summary>
        /// Read again on each use: after a restart these return the new scene's managers, not the
        /// ones a test held earlier.
        /// </summary>
        static GameManager Game => GameManager.Instance;
        static FightManager Fight => FightManager.Instance;
        static UpdateManager Upgrades => UnityEngine.Object.FindObjectOfType<UpdateManager>();

        /// <summary>
        /// Paths use the scene's own names; these are hero slot 0's level button, its hire button
        /// and the ring's level button.
        /// </summary>
        const string HeroLevel = "Upgrades/Heroes/Hero0/LevelUgrade";
        const string Hire = "Upgrades/Heroes/Hero0/LevelUgrade/Lock/Hire";
        const string Ring = "Upgrades/Ring/LevelUp";

        /// <summary>
        /// Coins are read as displayed text, so sums are checked with int.Parse.
        /// </summary>
        static string Coins => Game.currentCoins.GetText();

        static bool Badge(Host host) => host.Find("Upgrades/Badge").activeSelf;

        /// <summary>Quits, then starts again from the same save after changing its saved state.</summary>
        static Host Restart(Host host, string save, Action<GameManager> change = null)
        {
            // The change goes to the live managers before the quit, because the quit writes the
            // save that the next start reads.
            change?.Invoke(Game);
            Play.Run(host, "quit");
            return Play.Level(save);
        }

        /// <summary>A save last written that many seconds ago (formTime moved back).</summary>
        static Host Away(long seconds)
        {
            // A first start and quit create the save file that is then edited.
            string save = Play.NewSave();
            Play.Run(Play.Level(save), "quit");
            var single = ES2.LoadDictionary<string, long>("hero.txt?tag=singleMode");
            // Moving formTime back by the given seconds makes the save look that old to the next
            // start. Away(3600) gives an hour.
            single["formTime"] -= seconds;
            ES2.Save<string, long>(single, "hero.txt?tag=singleMode");
            return Play.Level(save);
        }

        /// <summary>Taps with a huge damage until the fight reaches that stage.</summary>
        static void PlayTo(Host host, int stage)
        {
            // Every tap then kills whatever it hits.
            Game.touchWeapon.damage = new CoinsCurrrency(100000000);
            // At most 300 taps of half a second each, so a stage that is never reached ends in the
            // assertion rather than a hang.
            for (int i = 0; i < 300 && Fight.currentStage < stage; i++)
            {
                Play.Run(host, "tap");
                Play.Run(host, "wait 0.5");
            }
            Assert.Equal(stage, Fight.currentStage);
            // Lets what follows the stage change run before the caller checks the result.
            Play.Run(host, "wait 3");
        }

        // Upgrades ---------------------------------------------------------------------------

        [Fact]
        public void UpgradesTakeTheirCostAndRaiseTheStatsByTheirSteps()
        {
            Host host = Play.Level();
            // Enough for two hires and every purchase below.
            Game.IncreaseCoin(new CoinsCurrrency(100000));
            Play.Run(host, "click " + Hire);
            Play.Run(host, "click Upgrades/Heroes/Hero1/LevelUgrade/Lock/Hire");
            Member first = Game.currentMember[0], second = Game.currentMember[1];
            Assert.Equal("384", second._attack.GetText()); // 16 x the slot rate 24
            // 384 x 1.3 = 499.2, shown as 499.
            Assert.Equal("Dmg: <color=#e48f48>499</color>", host.Text("Upgrades/Heroes/HeroDes (1)/next_level/dmg")); // the rate is in already

            // Slot 0 below level 2: a step (x1.3) costs twice the last (20, 40...); the sixth, the
            // promotion, costs 4.5x and multiplies the stats by 5.
            Play.Run(host, "click " + HeroLevel);
            // The first step costs 20: 100000 − 20.
            Assert.Equal("99980", Coins);
            // 12 x 1.3 = 15.6, shown as 16.
            Assert.Equal("16", first._attack.GetText());
            Assert.Equal("1", host.Text("Upgrades/Heroes/Hero0/SecondLevel/CurrentSecondLevel"));
            // Three more steps, at 40, 80 and 160.
            for (int i = 0; i < 3; i++) Play.Run(host, "click " + HeroLevel);
            Assert.Equal("+12", host.Text(HeroLevel + "/Dmg")); // the fifth step is x1.3 too, whatever the float error of the level
            Play.Run(host, "click " + HeroLevel);
            // Five steps cost 20 + 40 + 80 + 160 + 320 = 620.
            Assert.Equal(100000 - 620, int.Parse(Coins));
            Assert.Equal("49", first._attack.GetText());
            // The promotion costs 4.5 x the last step: 320 x 4.5 = 1440.
            Assert.Equal("1.44K", host.Text(HeroLevel + "/Cost"));
            Play.Run(host, "click " + HeroLevel);
            Assert.Equal(2f, first._level);
            // The promotion multiplies 49 by 5.
            Assert.Equal("245", first._attack.GetText());
            Assert.Equal("2", host.Text("Upgrades/Heroes/Hero0/Level"));

            // Another slot: 1.5x the base 1150 a step, stats x1.3.
            Assert.Equal("1.72K", host.Text("Upgrades/Heroes/Hero1/LevelUgrade/Cost"));
            string before = Coins;
            Play.Run(host, "click Upgrades/Heroes/Hero1/LevelUgrade");
            // 1150 x 1.5 = 1725.
            Assert.Equal(int.Parse(before) - 1725, int.Parse(Coins));
            // 384 x 1.3 = 499.2, shown as 499.
            Assert.Equal("499", second._attack.GetText());

            // The ring: x1.25 a step below level 2 (whole coins), then the eleventh click levels it up, x7.12.
            before = Coins;
            Play.Run(host, "click " + Ring);
            // The first ring step costs 14.
            Assert.Equal(int.Parse(before) - 14, int.Parse(Coins));
            Assert.Equal("2", host.Text("Upgrades/Ring/Att"));
            Assert.Equal("2", Game.touchWeapon.damage.GetText());
            // Nine more steps bring the second level to 10, with weapon damage 24.
            for (int i = 0; i < 9; i++) Play.Run(host, "click " + Ring);
            Assert.Equal("10", host.Text("Upgrades/Ring/SecondLevel/Current"));
            Assert.Equal("24", Game.touchWeaponData.dmg.GetText());
            CoinsCurrrency last = Game.touchWeaponData.lastUpdateCost;
            // The next click, the level-up, costs ten times the last step.
            Assert.Equal((last * 10f).GetFormatted(), host.Text(Ring + "/Cost"));
            Play.Run(host, "click " + Ring);
            Assert.Equal(2, Game.touchWeaponData.level);
            Assert.Equal("0", host.Text("Upgrades/Ring/SecondLevel/Current"));
            Assert.Equal("170", Game.touchWeaponData.dmg.GetText()); // 24 x7.12
            Assert.Equal(Game.touchWeaponData.dmg.GetText(), Game.touchWeapon.damage.GetText());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MilestonesCostMoreEachTimeAndRaiseHealthThenDamage()
        {
            string save = Play.NewSave();
            Host host = Restart(Play.Level(save), save, game =>
            {
                // Stage 10 makes the 5 and 10 milestones both due.
                game.singleModeData["currentStage"] = 10;
                game.currentCoins = new CoinsCurrrency(2000);
            });
            Assert.Equal(new[] { 5, 10 }, Upgrades.mainUpdatePoint);
            Assert.Equal("+50% Herobot Health", host.Text("Upgrades/Main/Title"));
            // The first milestone costs 284, and the badge shows because 2000 coins cover it.
            Assert.Equal("284", host.Text("Upgrades/Main/Update/Cost"));
            Assert.True(Badge(host));

            Play.Run(host, "click Upgrades/Main/Update");
            // 2000 − 284.
            Assert.Equal("1716", Coins);
            // +50% on 2000 health.
            Assert.Equal("3000", Game.teamMember[0]._health.GetText());
            Assert.Equal("+50% Herobot Damage", host.Text("Upgrades/Main/Title"));
            Assert.Equal("1.60K", host.Text("Upgrades/Main/Update/Cost")); // 284 x 5.666

            Play.Run(host, "click Upgrades/Main/Update");
            // +50% on the base attack of 12.
            Assert.Equal("18", Game.teamMember[0]._attack.GetText());
            // Both milestones are taken, and the next one is at 15.
            Assert.Equal(10, Game.singleModeData["mainUpdatePoint"]);
            Assert.Equal("Next update level 15", host.Text("Upgrades/Main/Title"));
            Assert.False(host.Find("Upgrades/Main/Update").GetComponent<Button>().interactable);

            // Past the end of a bonus table its last bonus repeats: the ninth weapon milestone.
            Game.singleModeData["mainUpdatePoint"] = 130;
            // A milestone whose bonus is read past the end of the weapon table.
            Upgrades.AddMainUpdatePoint(135);
            Game.currentCoins = new CoinsCurrrency("1000000000");
            // Lets the panel refresh its title and button for the new point and coins.
            Play.Run(host, "wait 0.1");
            Assert.Equal("+1000% Artifact Damage", host.Text("Upgrades/Main/Title"));
            Play.Run(host, "click Upgrades/Main/Update");
            // +1000% on a touch damage of 1 gives 11.
            Assert.Equal("11", Game.touchWeapon.damage.GetText());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WithoutEnoughCoinsTheButtonsAreOffAndNothingChanges()
        {
            string save = Play.NewSave();
            Host host = Restart(Play.Level(save), save, game => game.singleModeData["currentStage"] = 5);
            Play.Run(host, "click " + Hire);
            // Coins now stand at 20 (the 13 left after taking 7 shows it).
            Game.IncreaseCoin(new CoinsCurrrency(20));
            Play.Run(host, "wait 0.1");
            // At 20 coins the hero step (20) and the ring step (14) are affordable, but no
            // milestone is.
            Assert.True(host.Find(HeroLevel).GetComponent<Button>().interactable);
            Assert.True(host.Find(Ring).GetComponent<Button>().interactable);
            Assert.False(host.Find("Upgrades/Main/Update").GetComponent<Button>().interactable);

            Game.DecreaseCoin(new CoinsCurrrency(7));
            Play.Run(host, "wait 0.1");
            // At 13 coins neither step is affordable, and the buttons turn off.
            Assert.False(host.Find(HeroLevel).GetComponent<Button>().interactable);
            Assert.False(host.Find(Ring).GetComponent<Button>().interactable);
            // Calling the methods directly, as the buttons would, changes nothing either: coins,
            // hero level, ring second level and the milestone list stay as they were.
            Upgrades.UpdateHeroLevel(0);
            Upgrades.UpdateRingLevel();
            Upgrades.MainUpdate();
            Assert.Equal("13", Coins);
            Assert.Equal(1f, Game.currentMember[0]._level);
            Assert.Equal(0, Game.touchWeaponData.secondLevel);
            Assert.Equal(new[] { 5 }, Upgrades.mainUpdatePoint);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheUpgradeBadgeShowsAnAffordableHireOrPromotion()
        {
            Host host = Play.Level();
            Game.IncreaseCoin(new CoinsCurrrency(50));
            Play.Run(host, "wait 0.1");
            Assert.False(Badge(host)); // no hero unlocked
            Game.playerData.unlockHeroes.Add(0);
            Play.Run(host, "wait 0.1");
            Assert.True(Badge(host)); // hire of slot 0 at 50
            // 49 coins are not enough for the hire of 50.
            Game.DecreaseCoin(new CoinsCurrrency(1));
            Play.Run(host, "wait 0.1");
            Assert.False(Badge(host));

            Play.Run(host, "click " + Hire);
            Game.IncreaseCoin(new CoinsCurrrency(5000));
            // Five steps cost 620 of the 5050, which leaves more than the promotion's 1440.
            for (int i = 0; i < 5; i++) Play.Run(host, "click " + HeroLevel);
            Assert.True(Badge(host)); // the promotion (1.44K) is next
            Game.currentCoins = new CoinsCurrrency(1440);
            Play.Run(host, "wait 0.1");
            Assert.False(Badge(host)); // the check is strictly more than the cost

            Assert.False(host.Find("Menu/BtnGlobal/Badge").activeSelf);
            Game.IncreasePart(1); // red power to spend on a global upgrade
            Play.Run(host, "wait 0.1");
            Assert.True(host.Find("Menu/BtnGlobal/Badge").activeSelf);
            Assert.Empty(Engine.Errors);
        }

        // Quests -----------------------------------------------------------------------------

        [Fact]
        public void EachQuestFromStageTwoTo42UnlocksItsHeroThenNoneIsLeft()
        {
            string save = Play.NewSave();
            Host host = Restart(Play.Level(save), save, game =>
            {
                game.singleModeData["currentStage"] = 1;
                game.singleModeData["currentWave"] = 4;
            });
            Assert.Equal(2, Fight._questManager.currentQuest.stageRequired);
            Assert.Empty(Game.playerData.unlockHeroes);

            PlayTo(host, 2);
            // Reaching stage 2 rewards its quest, which unlocks hero 0, and moves the current
            // quest on to stage 9.
            Assert.Equal(new[] { 0 }, Game.playerData.unlockHeroes);
            Assert.Equal(new[] { 2 }, Game.playerData.rewardedQuest);
            Assert.Equal(9, Fight._questManager.currentQuest.stageRequired);

            host = Restart(host, save, game => game.singleModeData["currentStage"] = 41);
            // Starting at stage 41 rewards every quest up to stage 33 at once, and hero 4 waits
            // for stage 42.
            Assert.Equal(new[] { 0, 1, 2, 3 }, Game.playerData.unlockHeroes);
            Assert.Equal(42, Fight._questManager.currentQuest.stageRequired);

            Restart(host, save, game => game.singleModeData["currentStage"] = 42);
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Game.playerData.unlockHeroes);
            Assert.Equal(new[] { 2, 9, 17, 33, 42 }, Game.playerData.rewardedQuest);
            // After the last quest there is no current quest.
            Assert.Null(Fight._questManager.currentQuest);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void QuestRulesCheckTheLevelAndMarkTheStageRewarded()
        {
            Play.Level();
            Game.playerData.level = 5;
            // The item's stage is 5 and its reward value is 7. With level 5, the two checks below
            // that pass are met at the stage itself.
            var item = new QuestItem().Create("Function", 5, "icon", "FunctionQuest", 7);
            Assert.True(new CurrencyQuest(item).CheckCondition());
            Assert.True(new UnlockQuest(item).CheckCondition());
            Assert.False(new FunctionQuest(item).CheckCondition()); // strictly past the stage

            Game.playerData.level = 6;
            var function = new FunctionQuest(item);
            Assert.True(function.CheckCondition());
            // The reward adds the value 7 to the unlocked functions and the stage 5 to the
            // rewarded quests.
            function.Reward();
            Assert.Equal(new[] { 7 }, Game.playerData.unlockFunction);
            Assert.Equal(new[] { 5 }, Game.playerData.rewardedQuest);
            // Once a stage is rewarded, no quest type offers it again.
            Assert.False(function.CheckCondition());
            Assert.False(new CurrencyQuest(item).CheckCondition());
        }

        // Courier ----------------------------------------------------------------------------

        [Fact]
        public void EachCourierIsCountedAndLoggedAndEveryThirdPastTheSixthOffersThreeTimesForAnAd()
        {
            string save = Play.NewSave();
            Host host = Restart(Play.Level(save), save, game =>
            {
                // Level 1 and nine couriers so far make the next courier the tenth.
                game.playerData.level = 1;
                game.flyPackCount = 9;
            });
            Fight._dailyQuestManager.dailyFlypackCount = 9;
            // At 59 s no courier is shown, and at 60.1 s one is.
            Play.Run(host, "wait 59");
            Assert.False(host.Find("Courier").activeSelf);
            Play.Run(host, "wait 1.1");
            string coins = Coins;
            Play.Run(host, "click Courier");
            Assert.False(host.Find("Courier").activeSelf);
            Assert.Equal(10, Game.flyPackCount);
            Assert.Equal(10, Fight._dailyQuestManager.dailyFlypackCount);
            // The day's tenth courier also pays 10 gems through the daily quest box.
            Assert.Equal("DAILY QUEST", host.Text("Boxes/GemReward/Title")); // the day's tenth
            Assert.Equal(10, GameManager.GetCurrentGem());
            Assert.Equal("X3 COURIER's REWARD", host.Text("Boxes/AdsAsk/Title"));
            Assert.Equal("+24", host.Text("Boxes/AdsAsk/Amount")); // stage 0: 4 coins x 2, x3
            Play.Run(host, "click Boxes/AdsAsk/Ok"); // the stand-in ad is watched
            Assert.Equal("Thank you for support us", host.Text("Boxes/AdsReward/Text"));
            Play.Run(host, "click Boxes/AdsReward/Ok");
            Assert.Equal(int.Parse(coins) + 24, int.Parse(Coins));
            Play.Run(host, "click Menu/BtnLog");
            // The log line records the courier with the plain amount of 8, not the ad-tripled 24.
            Assert.Equal(new[] { "Menu/Window/Log/Line(Clone): FlyCount: 1 | amount: 8" },
                host.Look().Split('\n').Where(line => line.Contains("FlyCount")));

            Play.Run(host, "wait 60"); // the tenth: a plain reward
            coins = Coins;
            Play.Run(host, "click Courier");
            Assert.Equal("COURIER's REWARD", host.Text("Boxes/AdsReward/Title"));
            // A plain courier pays 8 at stage 0, with no ad offer.
            Assert.Equal("+8", host.Text("Boxes/AdsReward/Amount"));
            Play.Run(host, "click Boxes/AdsReward/Ok");
            Assert.Equal(int.Parse(coins) + 8, int.Parse(Coins));
            Assert.Equal(11, Game.flyPackCount);

            Play.Run(host, "wait 60");
            Play.Run(host, "click Courier");
            Play.Run(host, "click Boxes/AdsReward/Ok");
            Play.Run(host, "wait 60"); // the twelfth offers the ad again; cancelled, it is counted too
            coins = Coins;
            Play.Run(host, "click Courier");
            Play.Run(host, "click Boxes/AdsAsk/Cancel");
            Assert.False(host.Find("Boxes/AdsAsk").activeSelf);
            // Cancelling the ad pays nothing at all, yet both counters still go up, and no further
            // gems are given.
            Assert.Equal(coins, Coins);
            Assert.Equal(13, Game.flyPackCount);
            Assert.Equal(13, Fight._dailyQuestManager.dailyFlypackCount);
            Assert.Equal(10, GameManager.GetCurrentGem());
            Assert.Empty(Engine.Errors);
        }

        // Offline earnings -------------------------------------------------------------------

        [Fact]
        public void OfflinePayIsPartOfThirtyCourierPacksCappedAtEightHoursAndNoneForAQuarterHour()
        {
            Host host = Away(3600);
            Assert.True(host.Find("Boxes/Offline").activeSelf);
            // One courier pack at stage 0 is 8 coins, so thirty of them make the 240 cap.
            Assert.Equal("8", Fight.flyPack.coin.GetText());
            // 240 x 3600/28800 = 30 (31 when the save's cut-off fraction of a second counts)
            int pay = int.Parse(Fight.offlinePack.coin.GetText());
            Assert.InRange(pay, 30, 31);
            Assert.Equal("+" + pay, host.Text("Boxes/Offline/Amount"));
            Play.Run(host, "click Boxes/Offline/Ok");
            // The fresh save had no coins, so the coins now equal the offline pay.
            Assert.Equal(pay, int.Parse(Coins));
            // Collecting the pay clears formTime.
            Assert.Equal(0, Game.singleModeData["formTime"]);

            Away(3 * 86400);
            // Three days are capped at eight hours: the full 240.
            Assert.Equal("240", Fight.offlinePack.coin.GetText());

            // 890 s is under a quarter hour (900 s), so no box is shown and nothing is paid, yet
            // formTime is still cleared.
            host = Away(890);
            Assert.False(host.Find("Boxes/Offline").activeSelf);
            Assert.Equal("0", Fight.offlinePack.coin.GetText());
            Assert.Equal(0, Game.singleModeData["formTime"]);
            Assert.Empty(Engine.Errors);
        }

        // Auto tap ---------------------------------------------------------------------------

        [Fact]
        public void AutoTapCountsDownStopsAndGoesOnAfterARestart()
        {
            string save = Play.NewSave();
            Host host = Play.Level(save);
            // Auto tap runs for five minutes.
            Play.Run(host, "click Touch/Auto");
            Assert.Equal("05 : 00", host.Text("Touch/AutoTime/countDown"));
            Play.Run(host, "wait 10");
            Assert.Equal("04 : 50", host.Text("Touch/AutoTime/countDown"));
            // The wave's 40 health less about one tap of 1 a second over 10 s.
            Assert.InRange(int.Parse(host.Text("HUD/TotalHealth/totalHpText")), 29, 30); // a tap a second

            Play.Run(host, "click Touch/Auto");
            string hp = host.Text("HUD/TotalHealth/totalHpText");
            Play.Run(host, "wait 2");
            Assert.False(host.Find("Touch/AutoTime").activeSelf);
            // Stopped, auto tap takes at most one more hit off the health in 2 s, and its timer is
            // hidden.
            Assert.InRange(int.Parse(host.Text("HUD/TotalHealth/totalHpText")), int.Parse(hp) - 1, int.Parse(hp));

            Play.Run(host, "click Touch/Auto");
            Play.Run(host, "wait 20");
            host = Restart(host, save);
            Assert.True(host.Find("Touch/AutoTime").activeSelf);
            // The countdown survives the quit and goes on from the save.
            Assert.Equal("04 : 39", host.Text("Touch/AutoTime/countDown"));
            // 285 s more runs out the remaining countdown, and the timer hides.
            Play.Run(host, "wait 285");
            Assert.False(host.Find("Touch/AutoTime").activeSelf);
            Assert.Empty(Engine.Errors);
        }

        // Air strike -------------------------------------------------------------------------

        [Fact]
        public void AnAirStrikeHitsEveryEnemyAndNoneLeftAsksForTheQuestMenu()
        {
            Host host = Play.Level();
            Play.Run(host, "click AirStrike/Button");
            // With no strikes left, the button asks instead; its OK opens the quest window.
            Assert.Equal("THERE IS NO AIR STRIKE LEFT", host.Text("Boxes/Transformium/Title"));
            Play.Run(host, "click Boxes/Transformium/Ok");
            Assert.True(host.Find("Menu/Window/Quest").activeInHierarchy);

            Game.singleModeData["airStrikeProjectileNumber"] = 2;
            // Lets the panel pick up the new count.
            Play.Run(host, "wait 0.1");
            Assert.Equal("2", host.Text("AirStrike/Count"));
            Assert.True(host.Find("AirStrike/Panel").activeSelf);
            Play.Run(host, "click AirStrike/Panel/Fire");
            Play.Run(host, "wait 0.1");
            // 15% of the wave's 40 = 6 on each critter a missile, two critters of 20 each.
            Assert.Equal("28", host.Text("HUD/TotalHealth/totalHpText"));
            Play.Run(host, "wait 1.5");
            // Within 1.5 s the missiles have killed every enemy, and one strike is spent.
            Assert.Equal("0", host.Text("HUD/TotalHealth/totalHpText"));
            Assert.Equal("1", host.Text("AirStrike/Count"));
            // The button is off for a cooldown that is over within 15 s, after which the panel is
            // hidden again.
            Assert.False(host.Find("AirStrike/Button").GetComponent<Button>().interactable);
            Play.Run(host, "wait 15");
            Assert.True(host.Find("AirStrike/Button").GetComponent<Button>().interactable);
            Assert.False(host.Find("AirStrike/Panel").activeSelf);
            Assert.Empty(Engine.Errors);
        }

        // Prestige ---------------------------------------------------------------------------

        [Fact]
        public void PrestigeStartsTheWarAgainAndPaysRedPowerForTheStageReached()
        {
            string save = Play.NewSave();
            Host host = Restart(Play.Level(save), save, game =>
            {
                game.singleModeData["currentStage"] = 70;
                game.currentCoins = new CoinsCurrrency(5000);
                // A prestige bonus of 50% on attack, which the hero stats after prestige include.
                game.playerData.globalAttack = 50;
            });
            Assert.Equal(70, Fight.currentStage);
            Play.Run(host, "click Menu/BtnGlobal");
            Play.Run(host, "click Menu/Window/Global/Prestige");
            Assert.Equal(0, Fight.currentStage);
            // Prestige clears the stage and the coins.
            Assert.Equal("0", Coins);
            Assert.Equal(5, Game.currentMember.Count); // every unlocked hero, at its base stats
            Assert.Equal("18", Game.currentMember[0]._attack.GetText()); // 12 with the prestige bonus of 50%
            Assert.Equal("576", Game.currentMember[1]._attack.GetText()); // 16 x the slot rate 24, +50%
            // The player level keeps the stage reached.
            Assert.Equal(70, Game.playerData.level);
            Assert.Equal("+98", host.Text("Boxes/Prestige/Amount")); // CaculateSpart(70)
            Assert.Null(host.Find("Boxes/Prestige/Cancel")); // OK only: the reward unfreezes the fight
            // The fight stays frozen until the reward is taken.
            Assert.Equal(0f, Fight.memberCritter[0].model.skeletonAnimation.timeScale);

            Play.Run(host, "click Boxes/Prestige/Ok");
            Play.Run(host, "wait 1");
            // The 98 red power from the box is added once the reward has played out.
            Assert.Equal(98, Game.currentPart);
            Assert.False(host.Find("PrestigeReward").activeSelf);
            Assert.Equal(1f, Fight.memberCritter[0].model.skeletonAnimation.timeScale);
            Assert.Empty(Engine.Errors);
        }

        // Restart ----------------------------------------------------------------------------

        [Fact]
        public void RestartClearsTheSavesAndGemsAndLoadsTheLevelAgain()
        {
            string save = Play.NewSave();
            Host host = Restart(Play.Level(save), save, game =>
            {
                game.singleModeData["currentStage"] = 12;
                game.currentCoins = new CoinsCurrrency(5000);
                game.currentPart = 7;
                game.IncreaseGem(30);
            });
            FightManager before = Fight;
            // At stage 12 the quests for stages 2 and 9 have unlocked heroes 0 and 1.
            Assert.Equal(new[] { 0, 1 }, Game.playerData.unlockHeroes);
            Play.Run(host, "click Menu/BtnSettings");
            Play.Run(host, "click Menu/Window/Settings/Restart");
            // Restart loads the level again, so a new FightManager replaces the old one.
            Assert.NotSame(before, Fight);
            Assert.Equal(0, Fight.currentStage);
            Assert.Equal("0", Coins);
            Assert.Equal(0, Game.currentPart);
            Assert.Equal(0, GameManager.GetCurrentGem());
            Assert.Empty(Game.currentMember);
            Assert.Empty(Game.playerData.unlockHeroes);
            // The HUD shows the cleared stage.
            Assert.Equal("HUD/Stage: 0", host.Look().Split('\n').Single(line => line.StartsWith("HUD/Stage")));

            // The cleared state was saved: starting again from the same save stays at stage 0 with
            // no gems.
            host = Restart(host, save);
            Assert.Equal(0, Fight.currentStage);
            Assert.Equal(0, GameManager.GetCurrentGem());
            Assert.Empty(Engine.Errors);
        }
    }
}
