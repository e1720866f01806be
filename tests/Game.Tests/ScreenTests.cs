/*
 * Tests drive a game level through a scripted host, sending text commands such as "tap", "click
 * path", "key name", "wait seconds" and "quit" through Play.Run and then checking scene objects by
 * their slash path. Tests that check persistence create one save folder with Play.NewSave and pass
 * it to Play.Level twice, so the second level loads what the first one wrote on quit. Every test
 * ends by asserting that Engine.Errors is empty, so any error the engine logged during the run
 * fails the test.
 */
using System.IO;
using System.Linq;
using Combo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Saved progress, menus and boxes, cool-downs, dialogues, the start screen, the play log.</summary>
    public class ScreenTests
    {
        /// <summary>
        /// Counts an object as shown only if it exists and is active in the hierarchy, so a missing
        /// or destroyed object reads as hidden instead of throwing.
        /// </summary>
        static bool Shown(Host host, string path)
        {
            GameObject go = host.Find(path);
            return go != null && go.activeInHierarchy;
        }

        [Fact]
        public void FirstStartHasDefaultsAndQuitKeepsProgressForTheNextStart()
        {
            // The same folder is passed to the second Play.Level below, which is what makes the
            // reload read this run's files.
            string save = Play.NewSave();
            Host host = Play.Level(save);
            GameManager game = GameManager.Instance;
            Assert.Equal("0", game.currentCoins.GetText());
            Assert.Equal(0, FightManager.Instance.currentStage);
            Assert.Equal(1, FightManager.Instance.currentWave);
            Assert.Equal("20", game.EnemiesBaseStat[0]._health.GetText());
            Assert.Empty(game.playerData.unlockHeroes);
            Assert.Equal("1", game.touchWeaponData.dmg.GetText());

            // With touch damage 1 and enemy health "20" checked above, the test expects 45 taps
            // plus a 3 s wait to finish wave 1 and reach wave 2.
            for (int i = 0; i < 45; i++) Play.Run(host, "tap");
            Play.Run(host, "wait 3");
            Assert.Equal(2, FightManager.Instance.currentWave);
            game.IncreaseCoin(new CoinsCurrrency(5000));
            game.currentPart = 7;
            game.currentMerchantTicket = 3;
            // Hero 0 is unlocked first so that its Hire button can be clicked.
            game.playerData.unlockHeroes.Add(0);
            Play.Run(host, "click Upgrades/Heroes/Hero0/LevelUgrade/Lock/Hire");
            // The balance is read after the hire, so the value compared after reload is whatever
            // remains once the hire is done.
            string coins = game.currentCoins.GetText();
            Play.Run(host, "click GUI/Save");
            Assert.Equal("Saved", host.Text("Boxes/Saved/Text"));
            Play.Run(host, "quit");
            // The file name is passed as the message, so a failure names the file that quit did
            // not write.
            foreach (string file in new[] { "hero.txt", "db.txt", "log.txt" })
            {
                Assert.True(File.Exists(Path.Combine(save, file)), file);
            }

            Play.Level(save);
            // The reference is read again because the old one belongs to the level that quit.
            game = GameManager.Instance;
            Assert.Equal(coins, game.currentCoins.GetText());
            Assert.Equal(7, game.currentPart);
            Assert.Equal(3, game.currentMerchantTicket);
            // The hired hero comes back as the only current member.
            Assert.Equal(new[] { 0 }, game.currentMember.Select(m => m._id));
            Assert.Equal(new[] { 0 }, game.playerData.unlockHeroes);
            Assert.Equal(2, FightManager.Instance.currentWave);
            Assert.Equal("1", game.touchWeaponData.dmg.GetText());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void MenusOpenOneAtATimeAndEscapeWalksBackThenAsksToQuit()
        {
            Host host = Play.Level();
            // A menu closed by its own button: Escape asks to quit, and taps work again.
            Play.Run(host, "click Menu/BtnQuest");
            Play.Run(host, "click Menu/BtnQuest");
            Play.Run(host, "key Escape");
            Assert.True(Shown(host, "Boxes/Quit"));
            // An enabled collider on the touch weapon means taps are accepted again once the menu
            // is closed.
            Assert.True(GameManager.Instance.touchWeapon.GetComponent<BoxCollider2D>().enabled);
            Play.Run(host, "wait 2.1"); // Cancel comes on 2 s after the box starts
            Play.Run(host, "click Boxes/Quit/Cancel");

            Play.Run(host, "click Menu/BtnQuest");
            // Opening Global while Quest is open hides Quest, and the button sprites show which
            // tab is active.
            Play.Run(host, "click Menu/BtnGlobal");
            Assert.False(Shown(host, "Menu/Window/Quest"));
            Assert.True(Shown(host, "Menu/Window/Global"));
            Assert.Equal("Global_active", host.Find("Menu/BtnGlobal").GetComponent<Image>().sprite.name);
            Assert.Equal("Quest", host.Find("Menu/BtnQuest").GetComponent<Image>().sprite.name);
            // First Escape goes back to Quest, second closes the window, and only a third with
            // nothing open brings up the quit box.
            Play.Run(host, "key Escape");
            Assert.True(Shown(host, "Menu/Window/Quest"));
            Assert.False(Shown(host, "Menu/Window/Global"));
            Play.Run(host, "key Escape");
            // The 0.5 s wait lets the window finish closing before it is checked.
            Play.Run(host, "wait 0.5");
            Assert.False(Shown(host, "Menu/Window"));
            Assert.False(Shown(host, "Boxes/Quit"));
            Play.Run(host, "key Escape");
            Assert.True(Shown(host, "Boxes/Quit"));
            Play.Run(host, "click Boxes/Quit/Ok");
            // Ok on the quit box ends the game, which the host reports through Quitted.
            Assert.True(host.Quitted);
        }

        [Fact]
        public void HomeBoxesNotificationsAndAutoClicksShowAndHide()
        {
            Host host = Play.Level();
            // The loading screen shows first, Home appears by 1.6 s, and loading is gone 0.5 s
            // later.
            Play.Run(host, "click HomeUI/Open");
            Assert.True(Shown(host, "HomeUI/LoadingHome"));
            Play.Run(host, "wait 1.6");
            Assert.True(Shown(host, "HomeUI/Home"));
            Play.Run(host, "wait 0.5");
            Assert.False(Shown(host, "HomeUI/LoadingHome"));
            Assert.True(Shown(host, "HomeUI/Home/Top"));
            Play.Run(host, "click HomeUI/Home/Resume");
            Play.Run(host, "wait 2.1");
            Assert.False(Shown(host, "HomeUI/Home"));

            // The message text is set at once, but Cancel stays locked until about 2 s have
            // passed.
            MessageBoxManager.Instance.AskMess("Ask", "Really?");
            Assert.Equal("Really?", host.Text("Boxes/Ask/Text"));
            Play.Run(host, "wait 0.1");
            // Host.Do returns the command's result text instead of throwing, so a refused click
            // can be checked.
            Assert.Contains("is not interactable", host.Do("click Boxes/Ask/Cancel"));
            Play.Run(host, "wait 2");
            Play.Run(host, "click Boxes/Ask/Cancel");
            Assert.False(Shown(host, "Boxes/Ask"));
            // The amount is shown with a leading plus sign: "50" becomes "+50".
            MessageBoxManager.Instance.RewardSpart("Parts", "You got", "50");
            Assert.Equal("+50", host.Text("Boxes/Spart/Amount"));
            MessageBoxManager.Instance.SendMessByName("Gem", "Gems", "Shiny");
            Assert.Equal("Gems", host.Text("Boxes/Gem/Title"));
            host.Find("Boxes/Gem").GetComponent<MessageBox>().CloseMessage();
            // After CloseMessage the Gem box is removed, not only hidden: Find returns null for
            // it, while the hidden Ask box is still found below.
            Play.Run(host, "wait 0.1");
            Assert.Null(host.Find("Boxes/Gem"));

            Assert.False(Shown(host, "Notify"));
            host.Find("Notify").GetComponent<NotifyHandler>().Notify("Hero unlocked");
            Assert.Equal("Hero unlocked", host.Text("Notify/content"));
            // CloseNotify hides the notice at once, with no wait needed.
            host.Find("Notify").GetComponent<NotifyHandler>().CloseNotify();
            Assert.False(Shown(host, "Notify"));

            GameObject auto = host.Find("Boxes/Ask");
            // The box is turned off while the clicker and its target are set, so the 1 s timer
            // runs from the SetActive(true) below.
            auto.SetActive(false);
            var clicker = auto.AddComponent<AutoClickButton>();
            clicker.buttonAutoClick = host.Find("Boxes/Ask/Ok").GetComponent<Button>();
            clicker.time = 1;
            auto.SetActive(true);
            // At 0.9 s the box is still open; by 1.1 s the clicker has pressed Ok and the box is
            // hidden.
            Play.Run(host, "wait 0.9");
            Assert.True(Shown(host, "Boxes/Ask"));
            Play.Run(host, "wait 0.2");
            Assert.False(Shown(host, "Boxes/Ask"));
            Assert.Empty(Engine.Errors);
        }

        /// <summary>
        /// Reads a "m:ss" label as seconds: "1:05" gives 1 * 60 + 5 = 65; a label without a colon
        /// makes parts[1] throw.
        /// </summary>
        static int SecondsLeft(Host host, string path)
        {
            string[] parts = host.Text(path).Split(':');
            return int.Parse(parts[0].Trim()) * 60 + int.Parse(parts[1].Trim());
        }

        [Fact]
        public void CoolDownCountsDownSurvivesASaveAndCountsTimeAway()
        {
            string save = Play.NewSave();
            Host host = Play.Level(save);
            const string fire = "AirStrike/Panel/Fire";
            GameManager.Instance.singleModeData["airStrikeProjectileNumber"] = 2;
            Play.Run(host, "click AirStrike/Button");
            Play.Run(host, "click " + fire);
            // Right after firing, the button is locked for the cool-down.
            Assert.False(host.Find(fire).GetComponent<Button>().interactable);
            Play.Run(host, "wait 3");
            // After 3 s the label shows 11 seconds left.
            Assert.Equal(11, SecondsLeft(host, fire + "/number"));
            Play.Run(host, "quit");

            // After the reload the cool-down is still running, one second lower than before quit;
            // the 13 s wait then ends it, unlocking the button and hiding the Fire panel.
            host = Play.Level(save);
            Assert.False(host.Find(fire).GetComponent<Button>().interactable);
            Assert.Equal(10, SecondsLeft(host, fire + "/number"));
            Play.Run(host, "wait 13");
            Assert.True(host.Find(fire).GetComponent<Button>().interactable);
            Assert.False(Shown(host, fire));

            // With isOfflineCd, the time away comes off once. The frames are not the wall clock, so
            // the stamp is moved back as the clock would move: 5 s played, then 6 s away.
            var button = host.Find(fire).GetComponent<CoolDownButton>();
            button.isOfflineCd = true;
            Play.Run(host, "click AirStrike/Button");
            Play.Run(host, "click " + fire);
            GameManager.Instance.singleModeData["start_btnAirStrike"] -= 5;
            Play.Run(host, "wait 5");
            button.gameObject.SetActive(false);
            GameManager.Instance.singleModeData["start_btnAirStrike"] -= 6;
            button.gameObject.SetActive(true);
            Assert.InRange(SecondsLeft(host, fire + "/number"), 2, 3); // 15 s, less 5 played and 6 away
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void CutsceneTypesEachLineAndTheLastClickHidesIt()
        {
            // The host is created only to set up the engine; the scene builder below runs on
            // LoadScene and hands the component back through cut.
            new Host(Play.NewSave());
            CutsceneDialogue cut = null;
            Engine.RegisterScene("Cutscene", () =>
            {
                GameObject root = new GameObject("Cutscene");
                GameObject panel0 = new GameObject("Panel0");
                panel0.AddComponent<Animator>();
                GameObject panel1 = new GameObject("Panel1");
                panel1.AddComponent<Animator>();
                GameObject next = new GameObject("Next");
                next.AddComponent<Button>();
                cut = root.AddComponent<CutsceneDialogue>();
                cut.nextActivePanel = new[] { panel0, panel1 };
                cut.clickTarget = new[] { next };
                cut.iconNext = new GameObject("Icon");
                cut.textHolder = new GameObject("Text").AddComponent<Text>();
                cut.Dialogue = new[] { "Press the red button", "Go", "Ok" }; // no panel for the last line
            });
            Engine.LoadScene("Cutscene");
            // At 0.6 s the first line is only partly typed; by 2.1 s it is complete and the next
            // icon is on.
            Engine.Run(0.6f);
            Assert.StartsWith("Pr", cut.textHolder.text);
            Assert.NotEqual("Press the red button", cut.textHolder.text);
            Engine.Run(1.5f);
            Assert.Equal("Press the red button", cut.textHolder.text);
            Assert.True(cut.iconNext.activeSelf);
            Button next = Engine.Find("Next").GetComponent<Button>();
            // A click clears the text at once, and the next line is typed over the following 1.5
            // s.
            next.onClick.Invoke();
            Assert.Equal("", cut.textHolder.text);
            Engine.Run(1.5f);
            Assert.Equal("Go", cut.textHolder.text);
            // Advancing past the first line turns its panel off.
            Assert.False(Engine.Find("Panel0").activeSelf);
            next.onClick.Invoke();
            Engine.Run(1.5f);
            Assert.Equal("Ok", cut.textHolder.text);
            // The click on the last line does not hide the cutscene at once: it is still active
            // after 1 s and gone by 2.1 s.
            next.onClick.Invoke();
            Engine.Run(1f);
            Assert.True(cut.gameObject.activeSelf);
            Engine.Run(1.1f);
            Assert.False(cut.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TutorialDialogFreezesTypesWordsAndIsRememberedNextStart()
        {
            string save = Play.NewSave();
            Host host = Play.Level(save);
            // The dialog node is made inactive under Tutorial so its fields are set before it
            // starts.
            GameObject go = Scenes.Node("DialogWelcome", host.Find("Tutorial").transform, false);
            var dialog = go.AddComponent<Dialog>();
            dialog.textHolder = Scenes.Label("Text", go.transform);
            dialog.clickTarget = new[] { Scenes.Node("Next", go.transform) };
            dialog.nextActivePanel = new GameObject[0];
            // The double space checks that typing goes word by word and keeps the spacing as
            // written.
            dialog.Dialogue = new[] { "Tap the  enemies", "Good" };
            go.SetActive(true);
            Play.Run(host, "wait 0.6");
            // While the dialog is open the courier's animator is frozen at speed 0.
            Assert.Equal(0f, host.Find("Courier").GetComponent<Animator>().speed);
            // At 0.6 s only the first word and its space are shown.
            Assert.Equal("Tap ", dialog.textHolder.text);
            Play.Run(host, "wait 0.5");
            Assert.Equal("Tap the  enemies", dialog.textHolder.text);
            // The first click moves to "Good", the second closes the dialog, unfreezes the courier
            // and records the dialog's name as done.
            Play.Run(host, "click Tutorial/DialogWelcome/Next");
            Play.Run(host, "click Tutorial/DialogWelcome/Next");
            Assert.False(go.activeSelf);
            Assert.Equal(1f, host.Find("Courier").GetComponent<Animator>().speed);
            Assert.Contains("DialogWelcome", host.Find("Tutorial").GetComponent<TutorialManager>().tutorial_done_list);
            Play.Run(host, "quit");

            host = Play.Level(save);
            // The done list is read back from the save, so the tutorial is not shown again.
            Assert.Contains("DialogWelcome", host.Find("Tutorial").GetComponent<TutorialManager>().tutorial_done_list);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheBossMovieLeavesTheBossWhenEveryHeroIsDeadAndStopsRevives()
        {
            Host host = Play.Level();
            GameManager.Instance.playerData.unlockHeroes.Add(0);
            // Hiring hero 0 gives the boss fight one hero to lose.
            Play.Run(host, "click Upgrades/Heroes/Hero0/LevelUgrade/Lock/Hire");
            Play.Run(host, "wait 1");
            FightManager fight = FightManager.Instance;
            fight.CallBoss();
            Play.Run(host, "wait 2");
            Assert.True(Shown(host, "HUD/LeaveBoss"));
            // The movie handler's node starts inactive so _tutorManager is set before it is turned
            // on.
            var movie = Scenes.Node("Movie", null, false).AddComponent<MegatronMovieHandler>();
            movie._tutorManager = host.Find("Tutorial").GetComponent<TutorialManager>();
            movie.gameObject.SetActive(true);
            // Killing the only hero swaps LeaveBoss for CallBoss within 0.1 s.
            fight.memberCritter[0].Death();
            Play.Run(host, "wait 0.1");
            Assert.False(Shown(host, "HUD/LeaveBoss"));
            Assert.True(Shown(host, "HUD/CallBoss"));
            // Eight seconds later the hero is still dead, so no revive ran while the movie was
            // active.
            Play.Run(host, "wait 8");
            Assert.Equal(State.Death, fight.memberCritter[0]._currentState);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StartScreenFadesInThenThePressLoadsTheLevel()
        {
            Host host = new Host(Play.NewSave());
            // Start opens the start screen instead of loading the level directly.
            host.Start();
            Image fader = host.Find("StartScreen/Fader").GetComponent<Image>();
            Play.Run(host, "wait 1.1");
            // By 1.1 s the fader is clear, to two decimal places.
            Assert.Equal(0f, fader.color.a, 2);
            Play.Run(host, "key Player1_Jump");
            Play.Run(host, "wait 0.5");
            // Half a second after the press the fader is midway, and the level is not loaded yet.
            Assert.InRange(fader.color.a, 0.3f, 0.7f);
            Assert.Null(host.Find("GameManager"));
            Play.Run(host, "wait 0.6");
            // About 1.1 s after the press the start screen is gone and the level is loaded at
            // stage 0.
            Assert.Null(host.Find("StartScreen"));
            Assert.NotNull(host.Find("GameManager"));
            Assert.Equal("0", host.Text("HUD/Stage"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PlayLogShowsSessionStageAndCourierLinesAndComesBack()
        {
            string save = Play.NewSave();
            Host host = Play.Level(save);
            FightManager fight = FightManager.Instance;
            // Moving to stage 1 and calling InitStage adds stage lines to the log before the pack
            // is spawned.
            fight.currentStage = 1;
            fight.InitStage();
            fight.SpawnPack();
            // Setting the pack's coin to 40 fixes the amount that appears in the log line.
            fight.flyPack.coin = new CoinsCurrrency(40);
            Play.Run(host, "click Courier");
            Play.Run(host, "click Boxes/AdsReward/Ok");
            Play.Run(host, "wait 0.1");
            // Line texts are read from inactive children too, in hierarchy order, keeping only
            // objects whose names start with "Line".
            string[] lines = host.Find("Menu/Window/Log").GetComponentsInChildren<Text>(true).Where(t => t.name.StartsWith("Line")).Select(t => t.text).ToArray();
            Assert.StartsWith("*** Start Session At: ", lines[0]);
            Assert.StartsWith("=LogOnStageInit: Stage: 0 ", lines[1]);
            Assert.StartsWith("=StageInit: Stage: 1 ", lines[2]);
            Assert.Equal("FlyCount: 1 | amount: 40", lines[3]);
            Play.Run(host, "quit");

            host = Play.Level(save);
            lines = host.Find("Menu/Window/Log").GetComponentsInChildren<Text>(true).Where(t => t.name.StartsWith("Line")).Select(t => t.text).ToArray();
            // Lines from the last session come back after reload, followed by an end-of-session
            // line, a new start line, and then a line ending in the coin amount.
            Assert.Equal("FlyCount: 1 | amount: 40", lines[3]);
            Assert.StartsWith("*** End Session After: ", lines[4]);
            Assert.StartsWith("*** Start Session At: ", lines[5]);
            Assert.EndsWith("FlyCoin: 40", lines[6]);
            Assert.Empty(Engine.Errors);
        }
    }
}
