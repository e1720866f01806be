/*
 * Plays the fight through a Host driven by Play.Run commands (tap, wait, click, quit) and checks
 * HUD texts and the FightManager and GameManager singletons after each step. Each test starts a
 * level with Play.Level, directly or through WithHeroes, which hires heroes by their Hire buttons.
 * ClearWave kills a wave with huge tap damage, ReachBoss jumps to wave 4 and clears it so the boss
 * comes, and ToughEnemies gives the living enemies a known large health so ultimates can be
 * measured without kills.
 */
using System.Linq;
using Combo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Taps, waves and bosses, heroes, ultimates, played through the host.</summary>
    public class FightTests
    {
        /// <summary>
        /// A new level shows 40 here, which the first tap test splits as two enemies of 20: one
        /// point of tap damage leaves 39, with enemy 2 at 19.
        /// </summary>
        const string TotalHp = "HUD/TotalHealth/totalHpText";

        /// <summary>
        /// Both shortcuts read Instance on every use, so they follow whichever instance is current
        /// rather than one held from an earlier test.
        /// </summary>
        static FightManager Fight => FightManager.Instance;
        static GameManager Game => GameManager.Instance;

        /// <summary>
        /// An enemy that is still active but in the Death or GetOut state counts as gone.
        /// </summary>
        static SpineEnemyController[] Living() =>
            Fight.enemies.Where(e => e.gameObject.activeSelf && e._currentState != State.Death && e._currentState != State.GetOut).ToArray();

        /// <summary>Taps with the given tap damage until no enemy of the wave is alive.</summary>
        static void ClearWave(Host host, int damage = 1000000)
        {
            // A million tap damage kills a 20-point enemy in one hit; the loop stops after 200
            // rounds of a tap and 0.3 s, 60 simulated seconds, so a wave that never dies fails the
            // assert below instead of hanging.
            Game.touchWeapon.damage = new CoinsCurrrency(damage);
            for (int i = 0; i < 200 && Living().Length > 0; i++)
            {
                Play.Run(host, "tap");
                Play.Run(host, "wait 0.3");
            }
            Assert.Empty(Living());
        }

        static Host WithHeroes(int count)
        {
            Host host = Play.Level();
            for (int i = 0; i < count; i++)
            {
                Play.Run(host, "click Upgrades/Heroes/Hero" + i + "/LevelUgrade/Lock/Hire");
            }
            return host;
        }

        static SpineController Hero(int slot) => Fight.memberCritter[slot];

        /// <summary>Wave 4 cleared with a big tap, so the boss of the stage comes.</summary>
        static void ReachBoss(Host host)
        {
            // Jumping straight to wave 4 skips three waves; clearing it makes the next wave the
            // boss's (the stage test then reads 5/5), and the 2 s wait gives the boss time to
            // arrive.
            Fight.currentWave = 4;
            ClearWave(host);
            Play.Run(host, "wait 2");
            Assert.NotNull(Fight.currentBoss);
        }

        static void ToughEnemies()
        {
            foreach (SpineEnemyController enemy in Living())
            {
                // Both values are 100000, so an enemy survives the ultimates and the
                // second-ultimate test can compare its health with 100000 minus the team damage.
                enemy._health.SetupHp(new CoinsCurrrency(100000), new CoinsCurrrency(100000));
            }
        }

        // Taps -------------------------------------------------------------------------------

        [Fact]
        public void ATapShootsTheNearestEnemyAndItsCoinsArePaidOnce()
        {
            Host host = Play.Level();
            Assert.Equal("40", host.Text(TotalHp));
            // A press away from the enemies, as a finger on the screen: the shot flies.
            Game.touchWeapon.GetComponent<TouchScript.Gestures.PressGesture>().Press(new Vector3(0f, -3f, 0f));
            // 0.05 s later the shot is in flight and the total is unchanged: damage lands only
            // when the shot hits.
            Play.Run(host, "wait 0.05");
            Assert.NotNull(host.Find("Touch/Shots/touchProjectile"));
            Assert.Equal("40", host.Text(TotalHp));
            // After 1 s the shot is gone and one point has come off enemy 2, the nearest to the
            // press, which went from 20 to 19.
            Play.Run(host, "wait 1");
            Assert.Null(host.Find("Touch/Shots/touchProjectile"));
            Assert.Equal("39", host.Text(TotalHp));
            Assert.Equal("19", Fight.enemies[2]._health.currentHealth.GetText());
            Assert.True(Fight.totalHealth.value < 100f);
            Assert.Equal(1f, Game.touchWeapon.enegrySlider.value);

            // With tap damage 1, the remaining 39 points take at least 39 hits; the coins are then
            // read twice, 3 s apart, to show the kills pay 4 once and not again.
            ClearWave(host, 1);
            Play.Run(host, "wait 3");
            Assert.Equal("4", Game.currentCoins.GetText());
            Assert.Equal("2/5", host.Text("HUD/Wave"));
            Play.Run(host, "wait 3");
            Assert.Equal("4", Game.currentCoins.GetText());
        }

        [Fact]
        public void TheTapAfterAFullEnergyBarDealsElevenTimes()
        {
            Host host = Play.Level();
            // 19 taps of 1 bring the total from 40 to 21.
            for (int i = 0; i < 19; i++)
            {
                Play.Run(host, "tap");
            }
            Play.Run(host, "wait 0.5");
            Assert.Equal("21", host.Text(TotalHp));
            // The twentieth tap fills the energy bar at 20 while still dealing 1.
            Play.Run(host, "tap");
            Play.Run(host, "wait 0.5");
            Assert.Equal(20f, Game.touchWeapon.enegrySlider.value);
            Assert.Equal("20", host.Text(TotalHp));
            // The next tap deals 11 (20 to 9) and the one after is back to 1 (9 to 8), so the
            // boost lasts a single tap.
            Play.Run(host, "tap");
            Play.Run(host, "wait 0.5");
            Assert.Equal("9", host.Text(TotalHp));
            Play.Run(host, "tap");
            Play.Run(host, "wait 0.5");
            Assert.Equal("8", host.Text(TotalHp));
        }

        // Waves and bosses -------------------------------------------------------------------

        [Fact]
        public void ClearedWavesBringTheBossAndKillingItMovesToTheNextStage()
        {
            Host host = Play.Level();
            // Right after the last kill the HUD still shows wave 1; it turns to 2/5 within a
            // second, and the new enemies appear only a second after that.
            ClearWave(host);
            Assert.Equal("1/5", host.Text("HUD/Wave"));
            Play.Run(host, "wait 1");
            Assert.Equal("2/5", host.Text("HUD/Wave"));
            Assert.Empty(Living());
            Play.Run(host, "wait 1");
            Assert.NotEmpty(Living());

            // Stage 9's boss: the tenth stage grows the enemies, changes the map and gives a main point.
            Fight.currentStage = 9;
            // Base health is read before the stage ends, so the 1.375 and 1.45 growth can be
            // checked against it.
            CoinsCurrrency critter = Game.EnemiesBaseStat[0]._health;
            CoinsCurrrency boss = Game.EnemiesBaseStat[3]._health;
            ReachBoss(host);
            Assert.Equal("5/5", host.Text("HUD/Wave"));
            Assert.True(host.Find("HUD/BossTime").activeSelf);
            Assert.True(host.Find("HUD/LeaveBoss").activeSelf);
            Assert.False(host.Find("HUD/CallBoss").activeSelf);
            ClearWave(host);
            Play.Run(host, "wait 5");
            Assert.Equal("10", host.Text("HUD/Stage"));
            Assert.Equal("1/5", host.Text("HUD/Wave"));
            Assert.False(host.Find("HUD/BossTime").activeSelf);
            // 10L because the expected value is boxed and compared as an object: a stored long
            // would not equal an int 10.
            Assert.Equal(10L, Game.singleModeData["currentStage"]);
            Assert.Equal((critter * 1.375f).GetText(), Game.EnemiesBaseStat[0]._health.GetText());
            Assert.Equal((boss * 1.45f).GetText(), Game.EnemiesBaseStat[3]._health.GetText());
            Assert.Equal("map_1", host.Find("Map").GetComponent<Image>().sprite.name);
            Assert.Equal(new[] { 10 }, Fight._updateManager.mainUpdatePoint);
            Assert.Equal(10, Game.playerData.level);
        }

        [Fact]
        public void TheBossLeavesWhenItsThirtySecondsRunOutAndCanBeCalledBack()
        {
            Host host = WithHeroes(1);
            // A boss with zero attack and a trillion health can neither kill the hero nor be
            // killed, so only its timer can end the fight.
            Game.EnemiesBaseStat[3]._attack = new CoinsCurrrency(0);
            Game.EnemiesBaseStat[3]._health = new CoinsCurrrency("1000000000000");
            ReachBoss(host);
            Play.Run(host, "wait 10");
            // Ten seconds in, the countdown reads 20, so the limit is 30 s; 20.5 s more runs past
            // it.
            Assert.Equal("20", host.Text("HUD/BossTime/icon_decepticon/CountDown"));
            Play.Run(host, "wait 20.5");
            Assert.False(host.Find("HUD/BossTime").activeSelf);
            Assert.False(host.Find("HUD/LeaveBoss").activeSelf);
            Assert.True(host.Find("HUD/CallBoss").activeSelf);
            Play.Run(host, "wait 2");
            Assert.Equal("4/5", host.Text("HUD/Wave"));

            // Calling the boss back switches the HUD to 5/5 at once; the boss itself arrives
            // within 2 s, with its timer restarted near 30.
            Play.Run(host, "click HUD/CallBoss");
            Assert.Equal("5/5", host.Text("HUD/Wave"));
            Play.Run(host, "wait 2");
            Assert.True(Fight.currentBoss.isBoss);
            Assert.True(host.Find("HUD/BossTime").activeSelf);
            Assert.True(Fight.bossTimeSlider.value > 29f);
            Play.Run(host, "click HUD/LeaveBoss");
            Assert.True(host.Find("HUD/CallBoss").activeSelf);
        }

        // Heroes -----------------------------------------------------------------------------

        [Fact]
        public void AHiredHeroFightsTheEnemiesByItself()
        {
            Host host = WithHeroes(1);
            Assert.NotNull(host.Find("Map/Fight/" + Art.Heroes[0]));
            Play.Run(host, "wait 5");
            // Within 5 s, with no taps, the hero has hurt the wave and been hit back.
            Assert.NotEqual("40", host.Text(TotalHp));
            Assert.True(Hero(0)._health.currentHealth < Hero(0)._health.startingHealth);
        }

        [Fact]
        public void HeroesTargetTheEnemyOfTheirSlotOrTheFirstLivingOne()
        {
            Host host = WithHeroes(3);
            Play.Run(host, "wait 2");
            // Wave 1 holds enemies in slots 1 and 2: slot 0's hero takes the first living one.
            Assert.Same(Fight.enemies[1], Hero(0).enemyTarget);
            Assert.Same(Fight.enemies[1], Hero(1).enemyTarget);
            Assert.Same(Fight.enemies[2], Hero(2).enemyTarget);
        }

        [Fact]
        public void AHeroAtZeroHealthDiesAndRevivesAfterItsCoolDown()
        {
            Host host = WithHeroes(1);
            Play.Run(host, "wait 1");
            // With one point of health, the enemies are expected to finish the hero within 2 s.
            Hero(0)._health.currentHealth = new CoinsCurrrency(1);
            Play.Run(host, "wait 2");
            Assert.Equal(State.Death, Hero(0)._currentState);
            Assert.False(host.Find("HUD/Skills/Skill0").GetComponent<Button>().interactable);
            Play.Run(host, "wait 4");
            Assert.NotEqual(State.Death, Hero(0)._currentState);
            Assert.True(host.Find("HUD/Skills/Skill0").GetComponent<Button>().interactable);

            Hero(0).critterStat._level = 10; // the top level's cool-down is the last one
            // At level 10 only the death is checked, 3 s after health is set to 1 again.
            Hero(0)._health.currentHealth = new CoinsCurrrency(1);
            Play.Run(host, "wait 3");
            Assert.Equal(State.Death, Hero(0)._currentState);
        }

        [Fact]
        public void ABossThatKillsEveryHeroWinsAndLeaves()
        {
            Host host = WithHeroes(1);
            Game.EnemiesBaseStat[3]._attack = new CoinsCurrrency("1000000000");
            Game.EnemiesBaseStat[3]._health = new CoinsCurrrency("1000000000000");
            ReachBoss(host);
            // Polls in 0.05 s steps for at most 10 s until the call button shows, the sign that
            // the boss has left.
            for (int i = 0; i < 200 && !host.Find("HUD/CallBoss").activeSelf; i++)
            {
                Play.Run(host, "wait 0.05");
            }
            Assert.Equal(State.Death, Hero(0)._currentState);
            // The boss object is still referenced but no longer counts as a boss, and the timer
            // bar is back at its full 30.
            Assert.False(Fight.currentBoss.isBoss);
            Assert.False(host.Find("HUD/BossTime").activeSelf);
            Assert.False(host.Find("HUD/LeaveBoss").activeSelf);
            Assert.Equal(30f, Fight.bossTimeSlider.value);
        }

        // Ultimates --------------------------------------------------------------------------

        [Fact]
        public void TheFirstHeroUltimateSendsTheAutoTapCube()
        {
            Host host = WithHeroes(1);
            Play.Run(host, "wait 2");
            // Tough enemies keep the wave alive, so the cube has something to tap while it is
            // measured.
            ToughEnemies();
            Play.Run(host, "click HUD/Skills/Skill0");
            Play.Run(host, "wait 1.5");
            Assert.True(Game.touchWeapon.autoTapArtifact.activeSelf);
            Assert.False(host.Find("HUD/Skills/Skill0").GetComponent<Button>().interactable);
            // The cool-down label is minutes : seconds, 89 s left about 1.5 s after the click.
            Assert.Equal("01 : 29", host.Text("HUD/Skills/Skill0/number"));
            // Each tap adds one energy (the first tap test sees 1 after one tap), so a rise of 3
            // in 2 s shows the cube tapping by itself.
            float energy = Game.touchWeapon.enegrySlider.value;
            Play.Run(host, "wait 2");
            Assert.True(Game.touchWeapon.enegrySlider.value >= energy + 3);
        }

        [Fact]
        public void TheSecondHeroUltimateHitsEveryEnemyWithTheTeamDamage()
        {
            Host host = WithHeroes(2);
            Play.Run(host, "wait 2");
            ToughEnemies();
            // Team damage is read before the click; every living enemy must then be at least that
            // far below its 100000.
            CoinsCurrrency team = Game.GetAllTeamDamage();
            Play.Run(host, "click HUD/Skills/Skill1");
            Play.Run(host, "wait 2");
            Assert.All(Living(), enemy => Assert.True(enemy._health.currentHealth <= new CoinsCurrrency(100000) - team));
            Assert.False(host.Find("HUD/Skills/Skill1").GetComponent<Button>().interactable);
        }

        [Fact]
        public void TheThirdHeroUltimateHealsShieldsAndTaunts()
        {
            Host host = WithHeroes(3);
            Play.Run(host, "wait 2");
            SpineController third = Hero(2);
            third._health.currentHealth = third._health.startingHealth * 0.5f;
            CoinsCurrrency before = third._health.currentHealth;
            Play.Run(host, "click HUD/Skills/Skill2");
            Play.Run(host, "wait 2");
            Assert.True(third._health.currentHealth > before);
            Assert.True(third._shield.current > new CoinsCurrrency(0));
            Assert.Same(third, Fight.ChooseNearestHeroOrTaunt(0));
        }

        [Fact]
        public void TheFourthHeroUltimateHealsTheTeamAndRevivesTheDead()
        {
            Host host = WithHeroes(4);
            Play.Run(host, "wait 2");
            // A billion damage kills hero 0 at once: Death is checked with no wait.
            Hero(0)._health.TakeDamage(new CoinsCurrrency("1000000000"));
            Hero(1)._health.currentHealth = Hero(1)._health.startingHealth * 0.5f;
            Assert.Equal(State.Death, Hero(0)._currentState);
            Play.Run(host, "click HUD/Skills/Skill3");
            Play.Run(host, "wait 3");
            Assert.NotEqual(State.Death, Hero(0)._currentState);
            Assert.True(Hero(1)._health.currentHealth > Hero(1)._health.startingHealth * 0.7f);
            Assert.Null(host.Find("Map/Fight/HpBall"));
        }

        [Fact]
        public void TheFifthHeroUltimateDropsCoinPacksOnTapsAndBuffsTheTeam()
        {
            Host host = WithHeroes(5);
            Play.Run(host, "wait 2");
            ToughEnemies();
            Play.Run(host, "click HUD/Skills/Skill4");
            Play.Run(host, "wait 3");
            Assert.All(Fight.memberCritter, hero => Assert.True(hero.bonusDamage > 1f));
            CoinsCurrrency coins = Game.currentCoins;
            // The tap drops coin bags at once; within 0.5 s they pay into currentCoins.
            Play.Run(host, "tap");
            Assert.True(host.Find("Touch/CoinBags").transform.childCount > 0);
            Play.Run(host, "wait 0.5");
            Assert.True(Game.currentCoins > coins);
        }

        [Fact]
        public void SkillPointsAreSavedOnQuitAndLoadedOnTheNextStart()
        {
            // One new save is shared by both runs, so the second Play.Level starts from what the
            // quit wrote.
            string save = Play.NewSave();
            Host host = Play.Level(save);
            Play.Run(host, "click Upgrades/Heroes/Hero0/LevelUgrade/Lock/Hire");
            Play.Run(host, "wait 0.5");
            Hero(0).Hero.skillPoint[1].currentPoint = 2;
            Hero(0).Hero.freePointSkill = 3;
            // Quitting is the step that writes the skill points; the second run reads them back
            // after a 0.1 s wait.
            Play.Run(host, "quit");

            host = Play.Level(save);
            Play.Run(host, "wait 0.1");
            Assert.Equal(2, Hero(0).Hero.skillPoint[1].currentPoint);
            Assert.Equal(3, Hero(0).Hero.freePointSkill);
        }
    }
}
