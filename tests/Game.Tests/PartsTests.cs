/*
 * Tests that start the game the way its command line does and check single parts directly. The
 * first test points the install URL at a local HTTP listener and feeds Program.Main scripted
 * standard input through Commands, so the game runs until a record is answered. It starts three
 * times and checks the requests, the PlayerPrefs flag and the printed log. The other tests build a
 * Host or load the "Level" scene, drive the static Engine with clicks and waits, and end by
 * asserting that Engine.Errors is empty. Console streams, PlayerPrefs, GameManager.Instance and
 * the engine are process-wide, so the tests take turns and the first test puts its statics back in
 * a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Combo;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Services at start, PlayMaker actions, the small parts.</summary>
    public class PartsTests
    {
        /// <summary>Standard input for the start: "wait 0.05" (10 ms apart) while the awaited answer is
        /// pending and the polls last, then the commands.</summary>
        sealed class Commands : TextReader
        {
            /// <summary>
            /// Commands handed out once the waiting is over, in order.
            /// </summary>
            readonly Queue<string> lines;
            /// <summary>
            /// Polled before each line; while it returns true the reader keeps answering with a
            /// wait instead of the next command.
            /// </summary>
            readonly Func<bool> pending;
            /// <summary>
            /// Caps how many reads may be spent waiting, so a record that never arrives cannot hang
            /// the run.
            /// </summary>
            int polls;

            public Commands(Func<bool> pending, int polls, params string[] lines)
            {
                this.pending = pending;
                this.polls = polls;
                this.lines = new Queue<string>(lines);
            }

            /// <summary>
            /// Null tells the caller that input has ended, as TextReader.ReadLine does at the end
            /// of a stream.
            /// </summary>
            public override string ReadLine()
            {
                // The post-decrement runs on every call, even when pending() is false. With a
                // budget of 1000 there are at most 1000 waits, about 10 s of real sleep. The sleep
                // lets the listener thread make progress between polls.
                if (polls-- > 0 && pending())
                {
                    Thread.Sleep(10);
                    return "wait 0.05";
                }
                // With no commands left the result is null; with a queue of "wait 0.5" and "quit",
                // the third read after waiting ends is null.
                return lines.Count > 0 ? lines.Dequeue() : null;
            }
        }

        [Fact]
        public void ServicesStartAndTheInstallIsRecordedOnceFromTheStart()
        {
            // Binds port 0 so the OS picks a free loopback port, then releases it for the
            // HttpListener below.
            int port;
            using (var probe = new TcpListener(IPAddress.Loopback, 0))
            {
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/record/");
            var requests = new List<string>();
            // Serves one request at a time until listener.Stop makes GetContext throw, which the
            // catch turns into the end of the thread.
            var serving = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        // The first record is refused, as by a server that is down.
                        context.Response.StatusCode = requests.Count == 0 ? 503 : 200;
                        context.Response.Close();
                        // The entry is added after the response is closed and under the lock,
                        // because the test thread reads the list. Each entry is "METHOD path
                        // body".
                        lock (requests) requests.Add(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery + " " + body);
                    }
                }
                catch (Exception) { }
            });
            // The real console streams are kept so the finally block can restore them whatever
            // fails.
            TextWriter console = Console.Out;
            TextReader input = Console.In;
            var printed = new StringWriter();
            string save = Play.NewSave();
            // The same arguments serve all three starts, so they share one save folder and its
            // PlayerPrefs.
            string[] start = { "--scene", "Level", "--save", save, "--platform", "Android", "--install-url", "http://127.0.0.1:" + port + "/record/" };
            try
            {
                Console.SetOut(printed);
                listener.Start();
                serving.Start();
                // The first answer is an error: the record stays unsent.
                Console.SetIn(new Commands(() => requests.Count == 0, 1000, "wait 0.5", "quit"));
                // Main returns 0 on a normal quit. The refused record leaves the flag at 0, which
                // the next start reads.
                Assert.Equal(0, Program.Main(start));
                Assert.Equal(0, PlayerPrefs.GetInt("sanalytics_requested", 0));

                // On the first of these runs the reader waits until the record succeeds and the
                // flag turns 1. On the second run the flag is already 1, so no wait happens and no
                // third request is sent.
                for (int run = 0; run < 2; run++)
                {
                    Console.SetIn(new Commands(() => PlayerPrefs.GetInt("sanalytics_requested", 0) == 0, 1000, "click Menu/BtnSettings", "click Menu/Window/Settings/Share", "click Menu/Window/Settings/Rate", "quit"));
                    Assert.Equal(0, Program.Main(start));
                    Assert.Equal(1, PlayerPrefs.GetInt("sanalytics_requested", 0));
                }
                // Sent after Main has returned, checking that GameManager.Instance still routes
                // analytics events to the printed log.
                GameManager.Instance.SubmitEvent("Prestige", new Dictionary<string, object> { { "stage", 3 } });
            }
            finally
            {
                // The start arguments chose Android and an install URL. Resetting them keeps those
                // choices out of the other tests, which share the same statics.
                Application.platform = RuntimePlatform.LinuxPlayer;
                LevelScene.InstallUrl = null;
                Console.SetOut(console);
                Console.SetIn(input);
                // Stop makes the blocked GetContext throw, so the serving loop ends and Join
                // returns.
                listener.Stop();
                if (serving.IsAlive) serving.Join();
            }
            Assert.Equal(2, requests.Count); // refused, then recorded; none once recorded
            // Each request, the refused one included, is a POST to the record path with game_id=1
            // and a body of "rnd=" plus digits.
            Assert.All(requests, request => Assert.Matches(@"^POST /record/\?game_id=1 rnd=\d+$", request));
            string log = printed.ToString();
            Assert.DoesNotContain("error:", log);
            Assert.Contains("OneSignal: initialised", log);
            Assert.Contains("IronSource: init", log);
            Assert.Contains("GoogleAnalytics screen: Begin game", log);
            Assert.Contains("GoogleAnalytics event: UserInfo / OnQuit / Stage = 0", log);
            Assert.Contains("Analytics: Prestige {stage=3}", log);
            // Only URLs opened over http count, so other opened addresses in the log are left out.
            string[] opened = log.Split('\n').Where(line => line.StartsWith("Application.OpenURL: http")).ToArray();
            Assert.Equal(4, opened.Length); // Share, then Rate, on each of the two starts
            // The second opened URL is the first run's Rate, which ends in the bundle's id query.
            Assert.EndsWith("?id=" + GameManager.bundleName, opened[1].Trim());
        }

        [Fact]
        public void PlayMakerActionsRunAsTheirStateRunsThem()
        {
            // The host over a fresh save sets up the engine world. The instance itself is not
            // needed afterwards.
            new Host(Play.NewSave());
            var body = new GameObject("Body").AddComponent<Rigidbody>();
            var other = new GameObject("Other").AddComponent<Rigidbody>();
            // Every body starts asleep, so each wake asserted below is caused by an action.
            body.Sleep();
            other.Sleep();
            PlayMakerFSM fsm = new GameObject("Fsm").AddComponent<PlayMakerFSM>();
            fsm.gameObject.AddComponent<Rigidbody>().Sleep();
            var wait = new Wait();
            wait.Reset();
            wait.time = 1f;
            var wake = new WakeUp();
            wake.Reset();
            // An empty FsmOwnerDefault targets the FSM's own object. The check at 155 shows that
            // only its body wakes, while Body stays asleep.
            wake.gameObject = new FsmOwnerDefault();
            var perSecond = new Vector3PerSecond();
            perSecond.Reset();
            perSecond.vector3Variable = new FsmVector3 { Value = new Vector3(10f, 0f, 0f) };
            var turn = new Vector3RotateTowards();
            turn.Reset();
            turn.currentDirection.Value = new Vector3(1f, 0f, 0f);
            turn.targetDirection.Value = new Vector3(0f, 1f, 0f);
            turn.rotateSpeed = 90f;
            var wakeAll = new WakeAllRigidBodies();
            wakeAll.Reset();
            // Wait runs for 1 s, then its FINISHED event moves the machine to Move. WakeUp runs on
            // entry to Wait.
            fsm.AddState("Wait", wait, wake).AddTransition("FINISHED", "Move");
            fsm.AddState("Move", perSecond, turn);
            fsm.AddState("WakeAll", wakeAll);
            fsm.startState = "Wait";

            // After 0.5 s of the 1 s wait the state is still Wait.
            Engine.Run(0.5f);
            Assert.Equal("Wait", fsm.ActiveStateName);
            Assert.False(fsm.GetComponent<Rigidbody>().IsSleeping());
            Assert.True(body.IsSleeping());
            // 1.05 s in total passes the wait, so Move has been entered.
            Engine.Run(0.55f);
            Assert.Equal("Move", fsm.ActiveStateName);
            // The vector's x went from 10 to 0.5 once Move had run.
            Assert.Equal(0.5f, perSecond.vector3Variable.Value.x, 3);
            Engine.Run(0.5f);
            // Converts the current direction to degrees from the x axis: 0 at the start and 90
            // once it reaches the y axis.
            float angle = (float)(Math.Atan2(turn.currentDirection.Value.y, turn.currentDirection.Value.x) * 180.0 / Math.PI);
            Assert.InRange(angle, 45f, 50f); // 90 degrees a second, for half a second and a few frames
            Engine.Run(1f);
            // One more second is enough at 90 degrees a second to finish the turn, leaving the
            // direction on the y axis.
            Assert.Equal(1f, turn.currentDirection.Value.y, 3);

            // SetState runs the entry actions at once, so both stray bodies wake before any frame
            // runs.
            fsm.SetState("WakeAll");
            Assert.False(body.IsSleeping());
            Assert.False(other.IsSleeping());

            // With scaled time frozen, only a wait on real time can finish. 0.2 s of real time
            // passes within the 0.25 s run. Scale is restored before the assertion so that a
            // failure cannot leave it at 0.
            Time.timeScale = 0f;
            var realWait = new Wait();
            realWait.Reset();
            realWait.realTime = true;
            realWait.time = 0.2f;
            fsm.AddState("RealWait", realWait).AddTransition("FINISHED", "Move");
            fsm.SetState("RealWait");
            Engine.Run(0.25f);
            Time.timeScale = 1f;
            Assert.Equal("Move", fsm.ActiveStateName);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StonesRollEachOfTheirFourStats()
        {
            var stone = new MythicStone().Create(0);
            for (int i = 0; i < 200; i++)
            {
                // 200 rolls of 5 each.
                stone.RandomAtribute(5);
            }
            // After 200 rolls each of the four stats has been picked at least once.
            Assert.All(new[] { stone.heroDmg, stone.heroHp, stone.artifactDmg, stone.goldBonus }, stat => Assert.True(stat > 0));
            // 200 x 5 = 1000, so every roll's amount landed on exactly one stat and none was lost.
            Assert.Equal(1000f, stone.heroDmg + stone.heroHp + stone.artifactDmg + stone.goldBonus);
        }

        [Fact]
        public void GameSetupWritesTheTablesTheGameReads()
        {
            string save = Play.NewSave();
            new Host(save);
            // A scene holding only GameSetup, so this one frame runs nothing else.
            Engine.RegisterScene("Setup", () => new GameObject("Setup").AddComponent<GameSetup>());
            Engine.LoadScene("Setup");
            Engine.Step(Host.Frame);
            // The fifth rows of the enemy base stats and quest tables were written under their ES2
            // tags.
            Assert.Equal("276", ES2.LoadList<Enemy>("hero.txt?tag=enemybasestat1")[4]._health.GetText());
            Assert.Equal(42, ES2.LoadList<QuestItem>("db.txt?tag=quest_list")[4].stageRequired);

            // A normal level start from the same save reads those tables back, as the full lists
            // below show.
            Play.Level(save);
            GameManager game = GameManager.Instance;
            Assert.Equal(new[] { "20", "40", "75", "184", "276" }, game.EnemiesBaseStat.Select(e => e._health.GetText()));
            Assert.Equal(new[] { 2, 9, 17, 33, 42 }, GameManager.GetQuestList().Select(q => q.stageRequired));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void GlobalUpdatesRaiseTheTeamTheWeaponAndTheDropsAndResetRebuildsThem()
        {
            Host host = Play.Level();
            GameManager game = GameManager.Instance;
            // A 50% rise: the member's attack goes from the base 12 (seen after reset) to 18, and
            // the touch weapon from 1 to 1.5.
            game.UpdateGlobalAttackStat(50f);
            Assert.Equal("18", game.teamMember[0]._attack.GetText());
            Assert.Equal("2", game.touchWeapon.damage.GetText()); // 1.5, shown rounded up
            // 10% on 2000 health gives 2200, and current health follows the maximum.
            game.UpdateGlobalHealthStat(10f);
            Assert.Equal("2200", game.teamMember[0]._health.GetText());
            Assert.Equal("2200", game.teamMember[0]._currentHealth.GetText());
            // A rate of 1 doubles the stat: 18 becomes 36 and 2200 becomes 4400.
            game.UpdateTeamMemberStat("attack", 1f);
            Assert.Equal("36", game.teamMember[0]._attack.GetText());
            game.UpdateTeamMemberStat("health", 1f);
            Assert.Equal("4400", game.teamMember[0]._health.GetText());
            // A rate of 1 makes each enemy's coin twice its base coin.
            game.UpdateDropCoinValue(1f);
            Assert.Equal((game.EnemiesBaseStat[0]._baseCoin * 2f).GetText(), game.EnemiesBaseStat[0]._coin.GetText());
            // Reset rebuilds the stats from their bases and unlocks heroes 0 to 4.
            game.ResetAllData();
            Assert.Equal("12", game.teamMember[0]._attack.GetText());
            Assert.Equal("2000", game.teamMember[0]._health.GetText());
            Assert.Equal(game.EnemiesBaseStat[0]._baseCoin.GetText(), game.EnemiesBaseStat[0]._coin.GetText());
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, game.playerData.unlockHeroes);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SpritesCritterHealthAndSpawnedCoinsDoTheirPart()
        {
            Host host = Play.Level();
            Assert.Equal("Quest_active", new SpriteCollection("Hero/UI/UI_1").GetSprite("Quest_active").name);

            // Unlocking hero 0 makes its Hire button usable, and hiring spawns the member's
            // critter.
            GameManager.Instance.playerData.unlockHeroes.Add(0);
            Play.Run(host, "click Upgrades/Heroes/Hero0/LevelUgrade/Lock/Hire");
            SpineController hero = FightManager.Instance.memberCritter[0];
            var health = hero.gameObject.AddComponent<CritterHealth>();
            // Shares the slider of the hero's existing Health component so the values can be read
            // there.
            health.healthSlider = hero.GetComponent<Health>().healthSlider;
            health.initHealth(100, 100);
            Assert.False(health.TakeDamage(30));
            Assert.Equal(70f, health.healthSlider.value);
            // 70 minus 80 would be −10; the slider stops at 0 and the call reports the death.
            Assert.True(health.TakeDamage(80));
            Assert.Equal(0f, health.healthSlider.value);
            Assert.Equal(State.Death, hero._currentState);
            Assert.False(health.TakeDamage(10)); // a dead critter does not die again
            // Re-initialising revives the count. Damage of exactly 100 reports death, so reaching
            // 0 counts as dying.
            health.initHealth(100, 100);
            Assert.True(health.TakeDamage(100));

            CoinPackManager pack = host.Find("Packs/Coins").GetComponent<CoinPackManager>();
            // A coin built by hand under the pack, with the collider, body and SpawnItem the pack
            // works on.
            GameObject coin = Scenes.Node("Coin", pack.transform);
            coin.AddComponent<BoxCollider2D>();
            coin.AddComponent<Rigidbody2D>();
            SpawnItem item = coin.AddComponent<SpawnItem>();
            pack.coin = new CoinsCurrrency(9);
            // Activating the pack launches its coin: the collider's y offset is placed between
            // −1650 and 0, and the coin is thrown upward at 3 or more.
            pack.gameObject.SetActive(true);
            Assert.InRange(coin.GetComponent<BoxCollider2D>().offset.y, -1650f, 0f);
            Assert.True(coin.GetComponent<Rigidbody2D>().velocity.y >= 3f);
            // Half a second later the pack's 9 coins have been credited.
            Play.Run(host, "wait 0.5");
            Assert.Equal("9", GameManager.Instance.currentCoins.GetText());
            // Finishing the coin's move hides the coin and, with it, the pack.
            item.FinishMove();
            Assert.False(coin.activeSelf);
            Assert.False(pack.gameObject.activeSelf);
            Assert.Empty(Engine.Errors);
        }
    }
}
