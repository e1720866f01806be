/*
 * Runs the single-player fight. It spawns hero objects for the saved team, fills up to five enemy
 * slots wave by wave, and advances through stages. Control loops through CheckNext, which acts
 * only once every enemy slot is inactive and then schedules NextWave, SpawnBoss or InitStage by
 * Invoke; the isTry flags stop a second schedule while one is pending. InitStage scales the shared
 * enemy base stats and sets coin drops, background and wave pattern before starting the first
 * wave, while NextWave and SpawnBoss pick model ids from the stage's place in a 20-stage cycle and
 * pass them to ActiveEnemies. Stage, wave and pattern are read from and written back to
 * GameManager's single-mode data, and other members run the boss timer, targeting, skill slow
 * motion, heals, freezing, courier packs and rewarded ads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;
using System.Collections;
using HutongGames.PlayMaker;
using UnityEngine.Advertisements;

namespace Combo
{
	/// <summary>
	/// Scene-wide fight controller reached through the Singleton base; code here indexes enemies 0
	/// to 4, and BtnSkillContainer uses the same slot numbers that InitCritter gives the heroes.
	/// </summary>
	public class FightManager : Singleton<FightManager>
	{
		public GameObject[] memberObjPoint;
		public GameObject[] enemyObjPoint;
		/// <summary>
		/// Handed to the PlayMaker global variable "GoldDestination" in Start.
		/// </summary>
		public GameObject goldDestination;
		public SpineEnemyController[] enemies;
		public Button[] BtnSkillContainer;
		public Button leaveBossBtn;
		public Button callBossBtn;
		public Slider totalHealth;
		/// <summary>
		/// Sum of the health of every enemy in the current wave, rebuilt by ActiveEnemies; Update
		/// remaps totalHealthRealCurrent from 0..this value onto the 0..100 slider.
		/// </summary>
		[HideInInspector]
		public CoinsCurrrency totalHealthReal = new CoinsCurrrency(0);
		/// <summary>
		/// Remaining wave health, lowered by UpdateTotalHealth as damage lands.
		/// </summary>
		[HideInInspector]
		public CoinsCurrrency totalHealthRealCurrent = new CoinsCurrrency(0);
		public Slider bossTimeSlider;
		/// <summary>
		/// Overwritten in Start from saved data, so this default only matters before Start.
		/// </summary>
		public int currentStage = 4;
		public int currentWave = 1;
		public UpdateManager _updateManager;
		public QuestManager _questManager;
		public Text curStageText;
		public Slider stageSlider;
		public Text curWaveText;
		[HideInInspector]
		public List<SpineController> memberCritter = new List<SpineController>();

		/// <summary>
		/// Set when a model id of 3 or more spawns and cleared only by BossDeath and
		/// FightBossDecepticonAgain; while it is non-null, CheckNext pins the wave at bossWave - 1
		/// so the stage cannot advance.
		/// </summary>
		[HideInInspector]
		public SpineEnemyController currentBoss;
		/// <summary>
		/// Invoked by InitStage after the stage is set up and before its first wave.
		/// </summary>
		public delegate void OnInitStage();
		public OnInitStage StageOnInit;
		/// <summary>
		/// Asked by ActiveEnemies for the stats of any model index of 5 or more, which the base
		/// stat list is not read for.
		/// </summary>
		public delegate Enemy OnSetupStat(int modelIndex);
		public OnSetupStat SetupEnemyStat;
		/// <summary>
		/// Receives the boss wave's model ids from SpawnBoss; its return value is what gets
		/// spawned.
		/// </summary>
		public delegate int[] OnSpawnBoss(int[] modelId);
		public OnSpawnBoss SetupBossEvent;

		public GameObject flyObj;
		public CoinPackManager flyPack;
		public CoinPackManager offlinePack;
		public MessageBox offlineMessBox;
		public HealthBall hpBall;
		public GameObject beeExplode;
		/// <summary>
		/// Background index 0 to 3, saved as currentPartternID; InitStage derives it from the stage
		/// and ChangeBackground maps it to mapBg.
		/// </summary>
		[HideInInspector]
		public int currrentPartternID = 1;
		public CoinPackManager gemPack;
		public CoinPackManager spartPack;
		public CoinPackManager coinsPack;
		public MessageBox adsAskBox;
		public MessageBox adsRewardBox;
		public MessageBox gemRewardBox;

		public  BossDialogManager _bossManager;
		public  DailyQuestManager _dailyQuestManager;

		public GameObject _prestigeObj;
		public BackTimeReward _backTimeReward;
	
		protected AudioSource bossAlarm;
		protected string _resourceFolder = "Critter/";
		protected int fightBossDecepticonCount = 0;
		/// <summary>
		/// Each is set while a scheduled SpawnBoss, InitStage or NextWave is pending and is cleared
		/// by that method, so a CheckNext call made before the Invoke fires schedules nothing
		/// twice.
		/// </summary>
		protected bool isTrySpawnBoss = false;
		protected bool isTryInitStage = false;
		protected bool isTryNextWave = false;
		
		/// <summary>
		/// Waves per stage, the last being the boss wave: with 5, waves 1 to 4 are normal. As an
		/// int, bossWave / 2 in InitStage is 2.
		/// </summary>
		protected int bossWave = 5;
		/// <summary>
		/// Applied in InitStage: [0] and [1] multiply attack and health of the first three base
		/// stats, [2] and [3] those of the rest. Replaced each stage from groundConstant.
		/// </summary>
		protected float[] growthConstant_1 = new float [] { 1.3f, 1.375f, 1.4f, 1.45f };
		/// <summary>
		/// One row per stage band, chosen by GetGrowthConstantByStage.
		/// </summary>
		protected List<float [] >groundConstant = new List<float[]> () {
			new float [] { 1.3f, 1.375f, 1.4f, 1.45f },
			new float [] { 1.35f, 1.385f, 1.45f, 1.5f  },
			new float [] { 1.375f, 1.395f, 1.5f, 1.55f },
			new float [] { 1.375f, 1.4f, 1.5f, 1.6f },
			new float [] { 1.385f, 1.4f, 1.55f, 1.6f },
			new float [] { 1.4f, 1.45f, 1.55f, 1.65f }
		};

		protected int bossTime = 5;
		/// <summary>
		/// Set by SetTauntAllMember; while its shield is above zero, ChooseNearestHeroOrTaunt sends
		/// every enemy to it.
		/// </summary>
		protected SpineController memberTauntAll;

		protected Color unActiveColoer = new Color32 (255, 255, 255, 80);
		protected Color activeColoer = new Color32 (217, 151, 82, 255 );

		/// <summary>
		/// Triple the courier pack, fixed in SpawnPack and paid out by both ad reward callbacks.
		/// </summary>
		protected CoinsCurrrency adsDropCoin = new CoinsCurrrency(0);

		/// <summary>
		/// Wave indices that NextWave and SpawnBoss draw from at random; InitStage sets {2,4,5} on
		/// even stages and {1,3,5} on odd ones.
		/// </summary>
		protected int[] currentParttern = { 1, 3, 5 };
		protected StageCoinManager _stageCoinManager;
		public Sprite[] mapBg;

		/// <summary>
		/// Wave line-ups for NextWave, keyed from 0 so Random.Range(0, Count) can reach any entry;
		/// each array holds one model id per enemy and its length is the enemy count. ActiveEnemies
		/// shuffles the chosen array in place, so entries change order between uses but keep their
		/// contents.
		/// </summary>
		protected Dictionary<int, int[]> modelIDCollection_5_10_5 = new Dictionary<int, int[]> () {
			{ 0 , new int[] { 0, 0, 0, 0, 1 } },
			{ 1 , new int[] { 0, 0, 0, 1, 1 } },
			{ 2 , new int[] { 0, 0, 1, 1, 1 } },
			{ 3 , new int[] { 0, 1, 1, 1, 1 } },
			{ 4 , new int[] { 1, 1, 1, 1, 1 } },
			{ 5 , new int[] { 0, 0, 0, 0, 2} },
			{ 6 , new int[] { 0, 0, 0, 1, 2 } },
			{ 7 , new int[] { 0, 0, 1, 1, 2 } }
		};
		/// <summary>
		/// Five-enemy line-ups for cycle values 55 to 70 when the wave index is neither 2 nor 4.
		/// </summary>
		protected Dictionary<int, int[]> modelIDCollection_10_15_5 = new Dictionary<int, int[]> () {
			{ 0 , new int[] { 0, 1, 1, 1, 2 } },
			{ 1 , new int[] { 1, 1, 1, 1, 2 } },
			{ 2 , new int[] { 1, 1, 1, 2, 2 } },
			{ 3 , new int[] { 0, 1, 2, 2, 2 } },
			{ 4 , new int[] { 0, 0, 2, 2, 2 } },
			{ 5 , new int[] { 0, 0, 1, 2, 2 } },
			{ 6 , new int[] { 0, 0, 0, 2, 2 } }
		};
		/// <summary>
		/// Line-ups for cycle values 75 to 95, used for every wave index.
		/// </summary>
		protected Dictionary<int, int[]> modelIDCollection_15_20_5 = new Dictionary<int, int[]> () {
			{ 0 , new int[] { 2, 2, 2, 2, 2 } },
			{ 1 , new int[] { 2, 2, 2, 2, 1 } },
			{ 2 , new int[] { 2, 2, 2, 1, 1 } },
			{ 3 , new int[] { 2, 2, 2, 2, 0 } },
			{ 4 , new int[] { 2, 2, 2, 1, 0 } }
		};

		/// <summary>
		/// Four-enemy line-ups, drawn for cycle values 30 to 50 when the wave index is 2 or 4.
		/// </summary>
		protected Dictionary<int, int[]> modelIDCollection_5_10_4 = new Dictionary<int, int[]> () {
			{ 0 , new int[] { 0, 0, 1, 1 } },
			{ 1 , new int[] { 0, 1, 1, 1 } },
			{ 2 , new int[] { 1, 1, 1, 1 } },
			{ 3 , new int[] { 0, 0, 0, 2 } },
			{ 4 , new int[] { 0, 0, 1, 2 } },
			{ 5 , new int[] { 0, 1, 1, 2 } },
			{ 6 , new int[] { 1, 1, 1, 2 } },
			{ 7 , new int[] { 0, 0, 2, 2 } }
		};

		protected Dictionary<int, int[]> modelIDCollection_10_15_4 = new Dictionary<int, int[]> () {
			{ 0 , new int[] { 2, 2, 2, 2 } },
			{ 1 , new int[] { 2, 2, 1, 0 } },
			{ 2 , new int[] { 2, 2, 1, 1} },
			{ 3 , new int[] { 2, 2, 2, 0 } },
			{ 4 , new int[] { 2, 2, 2, 1 } }
		};

		/// <summary>
		/// Three-enemy line-ups, drawn for cycle values 30 to 50 when the wave index is 1 or 3.
		/// </summary>
		protected Dictionary<int, int[]> modelIDCollection_5_10_3 = new Dictionary<int, int[]> () {
			{ 0 , new int[] { 2, 2, 2 } },
			{ 1 , new int[] { 0, 1, 1 } },
			{ 2 , new int[] { 1, 1, 1} },
			{ 3 , new int[] { 0, 1, 2 } },
			{ 4 , new int[] { 1, 1, 2 } },
		
			{ 5 , new int[] { 0, 2, 2 } },
			{ 6 , new int[] { 1, 2, 2 } }
		};



		/// <summary>
		/// Order matters: the coin tables are scaled before InitStage reads them into flyPack.coin,
		/// and InitStage runs before SetupOfflineEarning, which bases the offline payout on
		/// flyPack.coin.
		/// </summary>
		private void Start()
		{
			_stageCoinManager = GetComponent<StageCoinManager> ();
			UpdateCoinDropByGlobalUpdate (GameManager.Instance.playerData.globalGold); 
			InitCritter();
			currentStage = (int)GameManager.Instance.singleModeData["currentStage"];
			currentWave  = (int)GameManager.Instance.singleModeData["currentWave"];
			curStageText.text = currentStage.ToString();
			stageSlider.value = (float)currentStage;
			currrentPartternID = (int)GameManager.Instance.singleModeData["currentPartternID"];
			StartCoroutine (ChangeBackground (0f, currrentPartternID));
			// A reload never resumes on the boss wave: a saved wave 5 comes back as 4, and the
			// boss follows the next clear.
			currentWave = currentWave < bossWave - 1 ? currentWave : bossWave - 1;
			curWaveText.text = currentWave + "/" + bossWave;
			bossAlarm = GetComponent<AudioSource>();
			// true skips the stat growth that a stage advance applies.
			InitStage (true);
			SetupOfflineEarning ();
			FsmVariables.GlobalVariables.GetFsmGameObject ("GoldDestination").Value = goldDestination;
			// Courier packs repeat every 60 s only for a level above zero; InitStage starts them
			// when the level is 1.
			if (GameManager.Instance.playerData.level > 0) {
				InvokeRepeating ("SpawnPack", 60f, 60f);
			}
			IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		}

		/// <summary>
		/// Rebuilds the fight from saved data, setting the background straight to mapBg[0] without
		/// a fade. It ends in FreezeAll, so the fight stays frozen until UnFreezeAll.
		/// </summary>
		public void ResumeAfterPrestige(){
			_backTimeReward.backTimeStage = currentStage;
			InitCritter();
			// Every unlocked hero comes back, so the team can grow: its upgrade buttons are set up
			// again, as UpdateManager.Start does.
			for (int i = 0; i <= GameManager.Instance.currentMember.Count; i++) {
				// i runs up to and including the member count, and only that last call gets true.
				_updateManager.InitButtonUpdateHeroByIndex (i, i == GameManager.Instance.currentMember.Count);
			}
			currentStage = (int)GameManager.Instance.singleModeData["currentStage"];
			currentWave  =  (int)GameManager.Instance.singleModeData["currentWave"];
			currrentPartternID = (int)GameManager.Instance.singleModeData["currentPartternID"];

			transform.parent.GetComponent<Image> ().sprite = mapBg [0];
			curStageText.text = currentStage.ToString();
			stageSlider.value = (float)currentStage;
			currentWave  =  currentWave <= bossWave - 1 ? currentWave: bossWave - 1;
			curWaveText.text = currentWave + "/" + bossWave;

			InitStage (true);
			FreezeAll ();

			_backTimeReward.SetupRewards (new int[]{ 0 ,1}, new string[]{"200","200"}); 
		}

		/// <summary>
		/// Pausing destroys the hero objects; resuming rebuilds them and the stage from saved data.
		/// _stageCoinManager is set in Start, so a resume before Start has run rebuilds nothing.
		/// </summary>
		void OnApplicationPause(bool pause) {
			if (pause) {
				DestroyCurrentMember ();
			} else {
				if (_stageCoinManager != null) {
					InitCritter ();
					currentStage = (int)GameManager.Instance.singleModeData ["currentStage"];
					currentWave = (int)GameManager.Instance.singleModeData ["currentWave"];
					currrentPartternID = (int)GameManager.Instance.singleModeData ["currentPartternID"];
					InitStage (true);
				}
			}

			if (memberCritter == null || memberCritter.Count == 0) {
				if (_stageCoinManager != null) {
					Debug.Log ("mat du lieu membercritter");
				}
			}
		}

		/// <summary>
		/// Hides every enemy slot whenever the object is enabled, so no stale wave shows before
		/// InitStage spawns one.
		/// </summary>
		void OnEnable(){
			DeactiveAllEnemy();
		}

		/// <summary>
		/// Does nothing while any enemy slot is still active.
		/// </summary>
		public virtual void CheckNext()
		{
			foreach (SpineEnemyController enemy in enemies)
			{
				if (enemy.gameObject.activeSelf)
				{
					return;
				}
			}

			if (!isTrySpawnBoss && !isTryInitStage && !isTryNextWave) {
				// With bossWave 5: clearing wave 3 gives 4 and NextWave; clearing wave 4 gives 5
				// and SpawnBoss; clearing the boss wave gives 6, which starts the next stage at
				// wave 1.
				currentWave++;
				// A boss that was left rather than killed keeps currentBoss set, so normal waves
				// repeat at 4 until the boss is called and defeated.
				if (currentBoss != null) {
					currentWave = bossWave - 1;
				}

				if (currentWave <= bossWave) {
					isTryNextWave = true;
					if (currentWave <= bossWave - 1) {
						Invoke ("NextWave", 1f);
					} else {
						Invoke ("SpawnBoss", 1f);

					}
				} else {
					isTryInitStage = true;
					currentWave = 1;
					currentStage++;

					// Stage is capped at 130; InitStage indexes waveCoins by stage, so that table
					// needs more than 130 entries.
					if (currentStage > 130) {
						currentStage = 130;
					}
					GameManager.Instance.singleModeData ["currentStage"] = currentStage;
					Invoke ("InitStage", 2f);
				}
				curWaveText.text = currentWave + "/" + bossWave;

				GameManager.Instance.singleModeData["currentWave"] = currentWave;


			}
		}

		void Update(){
			totalHealth.value = CoinsCurrrency.Remap (totalHealthRealCurrent, new CoinsCurrrency(0), totalHealthReal, 0, 100);
		}

		/// <summary>
		/// Moves the boss timer down by Time.deltaTime per call, so when called once per frame it
		/// drops one per second from the 30 set in SpawnBoss. At zero it calls LeaveBoss.
		/// </summary>
		public void OnUpdateBossTime(){
			if (currentBoss != null && currentBoss.isBoss) {
				bossTimeSlider.value = Mathf.MoveTowards (bossTimeSlider.value, 0, 1 * Time.deltaTime);
				(bossTimeSlider.transform.Find ("icon_decepticon").Find ("CountDown").GetComponent<Text> ()).text = Mathf.Round(bossTimeSlider.value).ToString ();
				// The exact comparison works because MoveTowards returns the target itself once
				// within one step.
				if (bossTimeSlider.value == 0) {
					LeaveBoss ();
				}
			}
		}

		/// <summary>
		/// Slot numbers count only non-null members, matching the slots InitCritter gave the hero
		/// objects.
		/// </summary>
		public void UpdateMemberStat(){
			if (GameManager.Instance.currentMember.Count <= 0) {
				return;
			}
			int slot = 0;
			foreach (Member mem in GameManager.Instance.currentMember) {
				if (mem != null) {
					UpdateMemberStatBySlot (slot);
					slot++;
				}
			}
		}

		public virtual void UpdateMemberStatBySlot(int slotIndex){
			memberCritter [slotIndex].baseDamage = memberCritter [slotIndex].critterStat._attack;
			// Adds the rise in max health since the last setup to current health: a max going from
			// 100 to 120 with 50 left gives 70.
			memberCritter [slotIndex].critterStat._currentHealth += (memberCritter [slotIndex].critterStat._health - memberCritter [slotIndex]._health.startingHealth);
			memberCritter [slotIndex]._health.SetupHp (memberCritter [slotIndex].critterStat._health, 
								memberCritter [slotIndex].critterStat._currentHealth);

		}


		/// <summary>
		/// Appends one hero without rebuilding the list and fills its health first; unlike
		/// InitCritter, it does not clear existing listeners on the slot's button.
		/// </summary>
		public void AddNewMember(int slotIndex, Member mem){
			GameObject prefab = Instantiate(Resources.Load("RoboHero/" + mem._name ,typeof(GameObject)), transform) as GameObject;
			SpineController _controller = prefab.GetComponent<SpineController>();
			_controller.name = mem._name;

			mem._currentHealth = mem._health;

			_controller.initCritter(this, mem, slotIndex);
			memberCritter.Add(_controller);

			BtnSkillContainer [slotIndex].onClick.AddListener (delegate { _controller.UltimateStart(); });

			BtnSkillContainer [slotIndex].gameObject.SetActive (true);
		}

		/// <summary>
		/// Builds a new memberCritter list; with an empty team it returns before replacing the old
		/// list. Earlier hero objects are not destroyed here.
		/// </summary>
		public void InitCritter () {
			if (GameManager.Instance.currentMember.Count <= 0) {
				return;
			}
			memberCritter = new List<SpineController> ();
			int slot = 0;
			foreach (Member mem in GameManager.Instance.currentMember) {

				if (mem != null) {
					GameObject prefab = Instantiate (Resources.Load ("RoboHero/" + mem._name , typeof(GameObject)), transform) as GameObject;
					SpineController _controller = prefab.GetComponent<SpineController> ();
					prefab.name = mem._name;

					_controller.initCritter (this, mem, slot);
					memberCritter.Add (_controller);

					// Clearing first keeps a rebuilt team from stacking a second UltimateStart
					// call on the same button.
					BtnSkillContainer [slot].onClick.RemoveAllListeners ();
					BtnSkillContainer [slot].interactable = true;
					BtnSkillContainer [slot].onClick.AddListener (delegate { _controller.UltimateStart (); });

					BtnSkillContainer [slot].gameObject.SetActive (true);
					slot++;
				}
			}
		}

		public void NextWave()
		{
			CancelInvoke ("NextWave");

			List<Enemy> currentEnemyStat  = GameManager.Instance.EnemiesBaseStat;

			int[] parttern = currentParttern;
			int waveIndex = parttern[UnityEngine.Random.Range (0, parttern.Length)];

			int[] modelId = new int[0];
			// min is the stage's place in a 20-stage cycle times 5: stage 23 gives 1.15, fraction
			// 0.15, so 15; stage 40 gives 0. Rounding absorbs float error in the fraction.
			float min = currentStage / 20f;
			min = Mathf.RoundToInt((min - Mathf.FloorToInt (min)) * 100);

			// Cycle values 0 to 25 get fixed line-ups; larger ones pick from the dictionaries: 30
			// to 50 (cycle stages 6 to 10), 55 to 70 (11 to 14) and 75 to 95 (15 to 19).
			if (min == 0) {
				modelId = new int[] {
					0, 0
				}; 
			} else if (min == 5) {
				// Stage 21 is odd, so the pattern is {1,3,5} and wave index 1 comes up one time in
				// three.
				if (waveIndex == 1) {
					modelId = new int[] {
						1
					};
				} else {
					modelId = new int[] {
						0, 0, 0
					};
				}
			} else if (min == 10) {
				if (waveIndex == 2) {
					modelId = new int[] {
						1, 1
					};
				} else {
					modelId = new int[] {
						0, 0, 0, 0
					};
				}
			} else if (min == 15) {
				if (waveIndex == 1 || waveIndex == 3) {
					modelId = new int[] {
						1, 1, 0
					};
				} else {
					modelId = new int[] {
						0, 0, 0, 0, 0
					};
				}
			} else if (min == 20) {
				if (waveIndex == 4 || waveIndex == 2) {
					modelId = new int[] {
						0, 0, 1, 1
					}; 
				} else {
					modelId = new int[] {
						2
					};

				}
			} else if (min == 25) {
				if (waveIndex == 1 || waveIndex == 3) {

					modelId = new int[] {
						1, 1, 1
					}; 
				} else {
					modelId = new int[] {
						0, 0, 1, 0, 0
					}; 
				}
			} else if (min > 25 && min < 55) {
				// Wave index 5 matches neither pair and takes a five-enemy set.
				if (waveIndex == 1 || waveIndex == 3) {	
					modelId = modelIDCollection_5_10_3 [UnityEngine.Random.Range (0, modelIDCollection_5_10_3.Count)];
				} else if (waveIndex == 2 || waveIndex == 4){
					modelId = modelIDCollection_5_10_4 [UnityEngine.Random.Range (0, modelIDCollection_5_10_4.Count)];
				}else {
					modelId = modelIDCollection_5_10_5 [UnityEngine.Random.Range (0, modelIDCollection_5_10_5.Count)];
				}
			} else if (min >= 55 && min < 75) {
				if (waveIndex == 2 || waveIndex == 4) {	
					modelId = modelIDCollection_10_15_4 [UnityEngine.Random.Range (0, modelIDCollection_10_15_4.Count)];
				} else {
					modelId = modelIDCollection_10_15_5 [UnityEngine.Random.Range (0, modelIDCollection_10_15_5.Count)];
				}
			} else if (min >= 75 && min <= 100) {
				modelId = modelIDCollection_15_20_5 [UnityEngine.Random.Range (0, modelIDCollection_15_20_5.Count)];
			}
		
			// Cleared before spawning so CheckNext can schedule the next step once this wave is
			// gone.
			isTryNextWave = false;
			ActiveEnemies (modelId, currentEnemyStat);
		}

		/// <summary>
		/// Parameterless overload, so Invoke("InitStage") from CheckNext has a target; it counts as
		/// a stage advance.
		/// </summary>
		public virtual void InitStage()
		{
			InitStage(false);
		}

		/// <summary>
		/// Bands: up to 30, 31 to 50, 51 to 70, 71 to 90, 91 to 110 and above 110 select rows 0 to
		/// 5.
		/// </summary>
		public float[] GetGrowthConstantByStage(){
			if (currentStage <= 30) {
				return this.groundConstant [0];
			} else if (currentStage > 30 && currentStage <= 50) {
				return this.groundConstant [1];
			} else if (currentStage > 50 && currentStage <= 70) {
				return this.groundConstant [2];
			} else if (currentStage > 70 && currentStage <= 90) {
				return this.groundConstant [3];
			} else if (currentStage > 90 && currentStage <= 110) {
				return this.groundConstant [4];
			} else if (currentStage > 110 ) {
				return this.groundConstant [5];
			}


			return this.groundConstant [0];
		}
		public virtual void InitStage(bool isInit = false)
		{
			// Cancels a pending scheduled call when this runs directly.
			CancelInvoke ("InitStage");
			DeactiveAllEnemy();
			flyPack.coin = new CoinsCurrrency (0);

			// Growth compounds: every stage advance multiplies the shared base stats again. At
			// stage 40, for example, the first three have attack times 1.35 and health times
			// 1.385. Stage 0 and initial calls skip it.
			if (currentStage != 0 && !isInit) {
				int index = 0;
				growthConstant_1 = GetGrowthConstantByStage ();

				foreach (Enemy value in GameManager.Instance.EnemiesBaseStat) {

					if (index < 3) {
						GameManager.Instance.EnemiesBaseStat [index]._attack = value._attack * growthConstant_1[0];
						GameManager.Instance.EnemiesBaseStat [index]._health = value._health * growthConstant_1[1];
					} else {
						GameManager.Instance.EnemiesBaseStat [index]._attack = value._attack * growthConstant_1[2];
						GameManager.Instance.EnemiesBaseStat [index]._health = value._health * growthConstant_1[3];
					}
					index++;
				}
			}

			// bossWave / 2 is integer division, so the courier pack is worth twice one wave's
			// coins.
			flyPack.coin = _stageCoinManager.waveCoins [currentStage] * (float) (bossWave / 2);


		
			// Stage / 10 is reduced by 4 until it is at most 3: stage 57 gives 5, then 1. The
			// background changes every 10 stages and repeats every 40.
			int newPartternID = Mathf.FloorToInt(currentStage / 10);
			for (; newPartternID > 3; newPartternID -= 4) {
			}

			// The background fades only when the index changes, and the new index is saved.
			if (currrentPartternID != newPartternID) {

				GameManager.Instance.singleModeData ["currentPartternID"] =  currrentPartternID = newPartternID;
				StartCoroutine (ChangeBackground (2f,newPartternID));
			}
		
			int[] newParttern;
			if (currentStage % 2 == 0) {
				newParttern = new int[] {
					2, 4, 5
				};
			} else {
				newParttern = new int[] {
					1, 3, 5
				};
			}

			currentParttern = newParttern;

			// Every fifth stage grants a main upgrade point.
			if (currentStage % 5 == 0) {
				_updateManager.AddMainUpdatePoint (currentStage);
			}

			isTryInitStage = false;
			// Level follows the highest stage reached.
			if (GameManager.Instance.playerData.level < currentStage) {
				GameManager.Instance.playerData.level = currentStage;
			}
				
			if (_questManager.currentQuest != null && _questManager.currentQuest.questType != null) {
				_questManager.CheckCurrentQuest ();
			}
			curStageText.text = currentStage.ToString ();
			stageSlider.value = (float)currentStage;

			if (StageOnInit != null) {
				StageOnInit ();
			}
			// The first wave starts at once, not through CheckNext.
			NextWave ();

			if (GameManager.Instance.playerData.level == 1) {
				InvokeRepeating ("SpawnPack", 60f, 60f);
			}

			if (currentStage == 30 && GoogleAnalyticsV4.instance != null) {
				GoogleAnalyticsV4.instance.LogEvent ("Goals", "Reach_30","Stage", 1);
			}
		}
		/// <summary>
		/// Builds the boss wave from the same cycle value as NextWave. Each line-up built here
		/// starts with model 3 or 4, and cycle values 45, 70 and 95 (stages 9, 14 and 19 of each
		/// cycle) use 4.
		/// </summary>
		public void SpawnBoss()
		{
			CancelInvoke ("SpawnBoss");

			List<Enemy> currentEnemyStat  = GameManager.Instance.EnemiesBaseStat;

			int[] parttern = currentParttern;
			int waveIndex = parttern[UnityEngine.Random.Range (0, parttern.Length)];

			int[] modelId = new int[0];
			float min = currentStage / 20f;
			min = Mathf.RoundToInt((min - Mathf.FloorToInt (min)) * 100);

			if (min == 0) {
				modelId = new int[] {
					3
				}; 
			} else if (min == 5) {
				modelId = new int[] {
					3
				}; 
			} else if (min == 10) {
				modelId = new int[] {
					3
				}; 
			} else if (min == 15) {
				modelId = new int[] {
					3, 0
				}; 
			} else if (min == 20) {
				modelId = new int[] {
					4
				}; 
			} else if (min == 25) {
				if (waveIndex == 1 || waveIndex == 3) {

					modelId = new int[] {
						3, 0
					}; 
				} else {
					modelId = new int[] {
						3, 1, 0
					}; 
				}
			} else if (min > 25 && min < 55) {
				if (waveIndex == 1 || waveIndex == 3) {	
					modelId = new int[] {
						3, 0, 1
					}; 
				} else if (waveIndex == 2 || waveIndex == 4) {
					modelId = new int[] {
						3, 2, 0, 0
					}; 

				}else {
					modelId = new int[] {
						3, 0, 0, 1, 0
					}; 
				}
				if (min == 45) {
					modelId = new int[] {
						4, 0, 0, 1, 0
					}; 
				}
			} else if (min >= 55 && min < 75) {
				if (waveIndex == 2 || waveIndex == 4) {	
					modelId = new int[] {
						3, 2, 2, 0
					}; 
				} else {
					modelId = new int[] {
						3, 0, 2, 1, 1
					};
				}

				if (min == 70) {
					modelId = new int[] {
						4, 1, 2, 0
					}; 
				}
			} else if (min >= 75 && min <= 100) {
				modelId = new int[] {
					3, 1, 2, 1, 1
				}; 

				if (min == 95) {
					modelId = new int[] {
						4, 1, 2, 0, 2
					}; 
				}
			}

			// The array actually spawned is the one SetupBossEvent returns.
			modelId = SetupBossEvent != null ? SetupBossEvent (modelId) : null;
			bossAlarm.Play ();
			ActiveEnemies (modelId, currentEnemyStat);
			isTryNextWave = false;
			isTrySpawnBoss = false;
			// The boss gets 30 timer units, counted down by OnUpdateBossTime.
			bossTimeSlider.maxValue = 30;
			bossTimeSlider.value = bossTimeSlider.maxValue;
		}

		/// <summary>
		/// Shows the courier and chooses what tapping it does. When an ad is ready, pack counts 9,
		/// 12, 15 and on offer triple coins through an ad; otherwise the plain reward box opens.
		/// </summary>
		public void SpawnPack(){
			flyObj.GetComponent<Button> ().onClick.RemoveAllListeners ();

			if (Advertisement.IsReady("rewardedVideo") || IronSource.Agent.isRewardedVideoAvailable()){
				if(GameManager.Instance.flyPackCount > 6  && (GameManager.Instance.flyPackCount % 3 == 0) ) {
					adsDropCoin = flyPack.coin * 3;
					flyObj.GetComponent<Button>().onClick.AddListener(delegate {
						SetupAdsForAdsAskBox();
					});
				} else {
					flyObj.GetComponent<Button>().onClick.AddListener(delegate {
						ShowCourierPower();
					});
				}
			} else {
				flyObj.GetComponent<Button>().onClick.AddListener(delegate {
					ShowCourierPower();
				});
			}
			flyObj.SetActive (true);



		}

		/// <summary>
		/// Unity Ads is used when ready, otherwise IronSource.
		/// </summary>
		public void SetupAdsForAdsAskBox(){
			adsAskBox.ShowMessageWithTitle ("X3 COURIER's REWARD", "Watch Movie Ads to receive X3 courier's reward", adsDropCoin.GetFormatted());
			if (Advertisement.IsReady ("rewardedVideo")) {
				adsAskBox.btnOk.onClick.AddListener (() => {
					ShowRewardedAd ();
				});
			} else if (IronSource.Agent.isRewardedVideoAvailable ()) {
				adsAskBox.btnOk.onClick.AddListener (() => {
					IronSource.Agent.showRewardedVideo();
				});
			}
		}

		public void TestRewardIronSource(){
			Debug.Log (IronSource.Agent.isRewardedVideoAvailable());
			IronSource.Agent.showRewardedVideo ();
		}

		public void TestRewardUnityAds(){
			Debug.Log(Advertisement.IsReady ("rewardedVideo"));
			ShowRewardedAd ();
		}

		/// <summary>
		/// Confirming the box activates flyPack, which pays flyPack.coin.
		/// </summary>
		public void ShowCourierPower() {
			adsRewardBox.ShowMessageWithTitle("COURIER's REWARD", "You receive " + flyPack.coin.GetFormatted() + " \"GREEN POWER\" form the Courier", flyPack.coin.GetFormatted());
			adsRewardBox.btnOk.onClick.AddListener(() => {
				flyPack.gameObject.SetActive(true);
			});
		}

		/// <summary>
		/// Counts the pack globally and for the daily quest, then rechecks the daily reward.
		/// </summary>
		public void IncreaseFlyPackCount(){
			GameManager.Instance.flyPackCount++;
			_dailyQuestManager.dailyFlypackCount++;
			_dailyQuestManager.CheckCurConditionReward ();

		}

		public  void ShowRewardedAd()
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleShowResult;
			Advertisement.Show ("rewardedVideo", options);
		}

		/// <summary>
		/// Only a finished video pays; a skipped or failed one gives nothing.
		/// </summary>
		void HandleShowResult (ShowResult result)
		{
			if (result == ShowResult.Finished) {
				adsRewardBox.ShowMessageWithTitle ("X3 COURIER's REWARD", "Thank you for support us", adsDropCoin.GetFormatted());
				adsRewardBox.btnOk.onClick.AddListener (() => {
					DropCoins (adsDropCoin); 
				});
			}
		}

		/// <summary>
		/// IronSource's reward callback, subscribed in Start; it pays the same as a finished Unity
		/// Ads video.
		/// </summary>
		void RewardedVideoAdRewardedEvent(IronSourcePlacement placement) {
			adsRewardBox.ShowMessageWithTitle ("X3 COURIER's REWARD", "Thank you for support us", adsDropCoin.GetFormatted());
			adsRewardBox.btnOk.onClick.AddListener (() => {
				DropCoins (adsDropCoin); 
			});
		}
			
		public void PlayerLose()
		{
			_bossManager.PlayerLose ();
		}

		/// <summary>
		/// Indexes slots 0 to 4, so enemies must hold at least five.
		/// </summary>
		public void DeactiveAllEnemy()
		{
			for (int slotIndex = 0; slotIndex < 5; slotIndex++)
			{
				enemies [slotIndex].gameObject.SetActive(false);
			}
		}
		public void DestroyAllChilObject(){
			foreach(Transform child in transform){
				Destroy (child.gameObject);
			}
		}

		public void  ResetCombat()
		{
		}
		/// <summary>
		/// Returns the enemy in the given slot if it is active and not dying, dead or leaving;
		/// otherwise the first such enemy in slot order, or null when none is left.
		/// </summary>
		public virtual SpineEnemyController GetEnemyBySlotIndex(int index){
			
			//if the cirle is empty then change the target
			if (!enemies [index].gameObject.activeSelf || enemies [index]._currentState == State.Death || enemies [index]._currentState == State.GetOut || enemies [index]._currentState == State.StartDeath) {
				for (int i = 0; i < 5; i++) {
					if (enemies [i].gameObject.activeSelf && enemies [i]._currentState != State.Death  && enemies [i]._currentState != State.GetOut && enemies [i]._currentState != State.StartDeath) {
						return enemies[i];
					}
				}
			} else {
				return enemies [index];
			}
			return null;
		}

		/// <summary>
		/// Returns the nearest active enemy not in Death. When none qualifies it falls back to
		/// enemies[0], and unlike GetEnemyBySlotIndex it still accepts enemies that are leaving or
		/// starting to die.
		/// </summary>
		public SpineEnemyController GetEnemyByNearestPoint(Vector3 hitPoint){
			float newDistance = 0f;
			float nearestDistance = 100000f;

			SpineEnemyController nearestEnemy = enemies [0];

			foreach (SpineEnemyController enemy in enemies) {
				if (enemy.gameObject.activeSelf && enemy._currentState != State.Death) {
					newDistance = Vector3.Distance(enemy.transform.position, hitPoint);
					if (newDistance < nearestDistance) {
						nearestDistance = newDistance;
						nearestEnemy = enemy;
					}
				}
			}
			return nearestEnemy;
		}

		/// <summary>
		/// A taunting hero wins while its shield is above zero. Next comes the hero in the same
		/// slot if not dead, then the first living hero, and null when all are dead.
		/// </summary>
		public SpineController ChooseNearestHeroOrTaunt(int index){
			if (memberTauntAll != null && memberTauntAll._shield.current > new CoinsCurrrency(0)) {
				return memberTauntAll;
			}
			if (memberCritter == null) {
				return null;
			}
			if (index < memberCritter.Count) {
				
				if (memberCritter [index]._currentState != State.Death) {
					return memberCritter [index];
				}
			}

			for (int i = 0; i < memberCritter.Count; i ++) {
				if (memberCritter [i]._currentState != State.Death) {
					return memberCritter [i];
				}
			}
			return null;
		}

		/// <summary>
		/// shuffle Array
		/// </summary>
		/// <param name="arr">Array.</param>
		public void ShuffleArray<T>(T[] arr) {
			// Walking from the end, each position swaps with a random position at or before it, so
			// every order is equally likely.
			for (int i = arr.Length - 1; i > 0; i--) {
				int r = UnityEngine.Random.Range(0, i + 1);
				T tmp = arr[i];
				arr[i] = arr[r];
				arr[r] = tmp;
			}
		}

		// by model Id
		public virtual void ActiveEnemies(int[] models, List<Enemy> stat)
		{
			// Resets the wave total before adding up the new enemies' health.
			totalHealthReal = new CoinsCurrrency(0);
			ShuffleArray<int> (models);
			int[] posSlot = { 0, 1, 2, 3, 4 }; 
			// One enemy goes to slot 0, two to slots 1 and 2, three to 0 to 2, four to 1, 2, 4 and
			// 3, and five keep slots 0 to 4.
			if (models.Length == 1) {
				posSlot = new int[] { 0 };
			} else if (models.Length == 2) {
				posSlot = new int[] { 1, 2 };
			} else if (models.Length == 4) { 
				posSlot = new int[] { 1, 2, 4, 3};
			} else if (models.Length == 3) {
				posSlot = new int[] { 0, 1, 2  };
			}
			int index = 0;
			int slotIndex = 0;

			totalHealth.maxValue = totalHealth.minValue = totalHealth.value = 0;
			float spawnDelay = 0f;
		
			for (int i = 0; i < models.Length; i++)
			{
				spawnDelay = 0f;
				// The last two of five, or of four, enemies come in 0.5 s later.
				if ((i >= 3 && models.Length == 5 ) || (i >= 2 && models.Length == 4))  {
					spawnDelay = 0.5f;
				}
				index = models [i];
				slotIndex = posSlot [i];

				Enemy currentStat = new Enemy ();

				// Ids under 5 read the shared base stats; higher ids take their stats from
				// SetupEnemyStat.
				if (index < 5) {
					currentStat = stat [index];
				} else {
					currentStat = SetupEnemyStat != null ? SetupEnemyStat (index) : null;
				}

				// Each enemy carries an equal share of the wave's coins: with four enemies, each
				// gets a quarter of waveCoins[currentStage].
				currentStat._coin = _stageCoinManager.waveCoins [currentStage]*(1f/models.Length);

				enemies [slotIndex].initCritter(currentStat, index, slotIndex, this, spawnDelay);

				// Ids 3 and up are bosses: the call button hides, the timer starts, and leaving is
				// offered unless this is a decepticon boss.
				if (index >= 3) {
					currentBoss = enemies [slotIndex];
					callBossBtn.gameObject.SetActive (false);
					bossTimeSlider.gameObject.SetActive (true);
					GetComponent<BossTimeHandler> ().enabled =  true;
					if (!_bossManager.isBossDecepticon){
						leaveBossBtn.gameObject.SetActive (true);
					}
				}
				totalHealthReal += currentStat._health;
			}

			totalHealthRealCurrent = totalHealthReal;
			// The slider was zeroed before spawning and is set full here; Update then tracks the
			// remaining share.
			totalHealth.value = totalHealth.maxValue = 100;
			totalHealth.transform.Find ("totalHpText").GetComponent<Text>().text = totalHealthReal.GetFormatted();

			if (WaveOnActiveEnemies != null) {
				WaveOnActiveEnemies ();
			}

		}
		public delegate void OnActiveEnemies ();
		public OnActiveEnemies WaveOnActiveEnemies;
		/// <summary>
		/// A normal boss walks out and can be called again through callBossBtn; for a decepticon
		/// boss, running out of time means the player loses. currentBoss stays set, which keeps
		/// CheckNext on wave 4.
		/// </summary>
		public virtual void LeaveBoss()
		{
			if (!_bossManager.isBossDecepticon) {
				currentBoss.GetOut ();
				leaveBossBtn.gameObject.SetActive (false);
				callBossBtn.gameObject.SetActive (true);
			} else {
				currentBoss.PlayerLose ();
			}
			bossTimeSlider.gameObject.SetActive (false);
			GetComponent<BossTimeHandler> ().enabled =  false;
			bossTimeSlider.value = bossTimeSlider.maxValue;
			bossAlarm.Stop ();
		}

		/// <summary>
		/// isTrySpawnBoss stops CheckNext from scheduling a wave while the current enemies leave;
		/// SpawnBoss clears it 1.5 s later.
		/// </summary>
		public void CallBoss()
		{
			isTrySpawnBoss = true;
			DisableWave ();
			Invoke ("SpawnBoss", 1.5f);
			currentWave = bossWave;
			curWaveText.text = currentWave + "/" + bossWave;
		}

		/// <summary>
		/// Clearing currentBoss lets CheckNext move past the boss wave to the next stage.
		/// </summary>
		public virtual void  BossDeath()
		{
			currentBoss = null;
			leaveBossBtn.gameObject.SetActive (false);
			bossTimeSlider.gameObject.SetActive (false);
			GetComponent<BossTimeHandler> ().enabled =  false;
			bossAlarm.Stop ();
		}
		public void DisableWave()
		{
			foreach (SpineEnemyController enemy in enemies)
			{
				if (enemy.gameObject.activeSelf)
				{
					enemy.GetOut();
				}
			}
		}
		/// <summary>
		/// Only the text updates here; the slider follows in Update.
		/// </summary>
		public void UpdateTotalHealth(CoinsCurrrency amount){
			totalHealthRealCurrent -= amount;
			totalHealth.transform.Find ("totalHpText").GetComponent<Text> ().text = totalHealthRealCurrent.GetFormatted();
		}

		/// <summary>
		/// Highlights the caster and slows everything else to 0.2 until CastSkillDone.
		/// </summary>
		public void CastSkill(SpineController member)
		{
			GUIManager.Instance.HightlighMember (member);
			SetSpeedAllCharacterExceptOne (member, 0.2f);
		}

		/// <summary>
		/// At 0.2, GameManager gets a time scale of 0.2 and the caster's skeleton runs at (1 / 0.2)
		/// / 2 = 2.5 times its own rate. At 1, both return to 1.
		/// </summary>
		public void SetSpeedAllCharacterExceptOne(SpineController member, float speed)
		{
			GameManager.Instance.SetTimeScale (speed);
			if (speed < 1f) {
				member.model.skeletonAnimation.timeScale = (1f/speed) / 2f;
			} else {
				member.model.skeletonAnimation.timeScale = speed;
			}

		}

		public void ResetSpeedAllModel()
		{
			GameManager.Instance.SetTimeScale (1);
		}

		public void CastSkillDone(SpineController member)
		{
			GUIManager.Instance.HighLightMemberOff (member);
			SetSpeedAllCharacterExceptOne (member, 1f);
		}

		/// <summary>
		/// The explosion effect appears at the first enemy point only when isBumbleBee is true;
		/// every active enemy takes the same damage.
		/// </summary>
		public void DamageAllEnemy(CoinsCurrrency dame, bool isBumbleBee = true)
		{
			if (isBumbleBee) {
				Instantiate (beeExplode, enemyObjPoint [0].transform.position, enemyObjPoint [0].transform.rotation);
			}
			foreach (SpineEnemyController enemy in enemies)
			{
				if (enemy.gameObject.activeSelf)
				{
					enemy.TakeDamage(dame);
				}
			}
		}

		/// <summary>
		/// Collects slot indexes of heroes that are dead or starting to die.
		/// </summary>
		public List<int> GetDeadMember(){
			List<int> DeadMes = new List<int> ();
			foreach (SpineController member in memberCritter) {
				if (member._currentState == State.Death || member._currentState == State.StartDeath) {
					DeadMes.Add (member.slotIndex);
				}
			}
			return DeadMes;
		}

		/// <summary>
		/// slotIndex is used as a list index, which matches the slot numbers because InitCritter
		/// adds heroes in slot order.
		/// </summary>
		public void ReviveMember(int slotIndex){
			memberCritter [slotIndex].Revive ();
		}

		/// <summary>
		/// Each hero gets a health ball carrying startingHealth * healRate, for example 100 for a
		/// 500 max at 0.2, spawned at this object's position; the overload below spawns at
		/// spawnPos.
		/// </summary>
		public void HealAllTeam(float healRate){
			foreach (SpineController member in memberCritter) {
				CoinsCurrrency healAmount = member._health.startingHealth * healRate;
				Transform root = member.model.GetRootBone ();

				HealthBall hp = Instantiate (hpBall, transform.position, transform.rotation);
				hp.transform.parent = transform;
				hp.name = "HpBall";
				hp.transform.localScale = Vector3.one;
				hp.Initialize (root, member , healAmount);
			}
		}

		public void HealAllTeam(float healRate, Vector3 spawnPos){
			foreach (SpineController member in memberCritter) {
				CoinsCurrrency healAmount = member._health.startingHealth * healRate;
				Transform root = member.model.GetRootBone ();

				HealthBall hp = Instantiate (hpBall, spawnPos, transform.rotation);
				hp.transform.parent = transform;
				hp.name = "HpBall";
				hp.transform.localScale = Vector3.one;
				hp.Initialize (root, member, healAmount);
			}
		}

		public void BuffAttAllMember(float dameBonusRate, float time){
			foreach (SpineController member in memberCritter) {
				member.ReceiveBuffDamage (dameBonusRate, time);
			}
		}

		public virtual CoinsCurrrency GetCoinPackOfCurrentStage(){
			return _stageCoinManager.waveCoins [currentStage];
		}

		public void SetTauntAllMember(SpineController member){
			memberTauntAll = member;
		}

		/// <summary>
		/// formTime holds the seconds since 1970 saved at exit. The payout is 30 courier packs
		/// scaled by time away, capped at 8 hours: 4 hours gives 0.5, so 15 packs.
		/// </summary>
		public virtual void SetupOfflineEarning ()
		{
			if (GameManager.Instance.singleModeData ["formTime"] > 0) {

				CoinsCurrrency offlineCoin = (flyPack.coin * 10) * 3 ;
				float maxFormTime = 28800f;
				double saveTime = GameManager.Instance.singleModeData ["formTime"];
				double dateTime = (DateTime.Now - new DateTime (1970, 1, 1)).TotalSeconds;
				double distanceTime = dateTime - saveTime;
				float clampDistanceTime = (float)distanceTime < maxFormTime ? (float)distanceTime : maxFormTime;

				float distance = clampDistanceTime / maxFormTime;
				// Absences of 15 minutes or less pay nothing.
				if (distanceTime > 900) {
					offlinePack.coin = offlineCoin * distance;
					offlineMessBox.OfflineMess (offlinePack.coin.GetFormatted());
				}
				// Reset so the same absence is paid once.
				GameManager.Instance.singleModeData ["formTime"] = 0;
			}
		}

		public void BoostSpeed(int speed = 1){
			GameManager.Instance.SetTimeScale (speed);
		}


		/// <summary>
		/// Adds a fixed large amount to the current coins.
		/// </summary>
		public void AddCoin(){
			GameManager.Instance.currentCoins += new CoinsCurrrency("10000000000000000000000" );
		}

		/// <summary>
		/// Fades out over the duration, swaps the sprite and fades back in; ids outside 0 to 3 get
		/// mapBg[0].
		/// </summary>
		IEnumerator ChangeBackground(float durantion, int partternID){
			GUIManager.Instance.FaderOn (true, durantion, 1);

			Sprite newMap = mapBg [0];
			yield return new WaitForSeconds (durantion);
			switch (partternID) {
			case 0:
				newMap = mapBg [0];
				break;
			case 1:
				newMap = mapBg [1];
				break;
			case 2:
				newMap = mapBg [2];
				break;
			case 3:
				newMap = mapBg [3];
				break;
			default:
				break;
			}

			transform.parent.GetComponent<Image> ().sprite = newMap;

			GUIManager.Instance.FaderOnIn (false, durantion);
		}

		/// <summary>
		/// Each Drop method sets the pack's amount before activating it.
		/// </summary>
		public void DropGem(int value){
			gemPack.gem = value;
			gemPack.gameObject.SetActive (true);
		}

		public void DropSpart(int value){
			spartPack.part = value;
			spartPack.gameObject.SetActive (true);
		}

		public void DropCoins(CoinsCurrrency value){
			coinsPack.coin = value;
			coinsPack.gameObject.SetActive (true);
		}

		/// <summary>
		/// CancelInvoke with no name cancels every pending call on this component, including the
		/// repeating SpawnPack and any scheduled wave or stage.
		/// </summary>
		public void StopFight(){
			if (currentBoss != null) {
				LeaveBoss ();
			}
			CancelInvoke ();
			DeactiveAllEnemy ();
			foreach (SpineController member in memberCritter) {
				member.IdleStopFight	();
			}
		}
		/// <summary>
		/// Destroys the hero objects; InitCritter builds a new list when the fight resumes.
		/// </summary>
		public void DestroyCurrentMember(){
			foreach (SpineController member in memberCritter) {
				Destroy (member.gameObject);
			}
		}

		/// <summary>
		/// Pauses touch weapon, heroes, enemies and the courier animation; UnFreezeAll undoes each.
		/// </summary>
		public virtual void FreezeAll(){
			GameManager.Instance.touchWeapon.Freeze ();

			foreach (SpineController member in memberCritter) {
				member.model.skeletonAnimation.timeScale = 0;
			}

			foreach (SpineEnemyController enemy in enemies) {
				foreach (CritterSpineModel model in enemy.currentModels) {
					model.SetSpeed (0);
				}
			}

			flyObj.GetComponent<Animator> ().speed = 0;
		}

		/// <summary>
		/// Enemies go back to their own speed through ResetSpeed rather than a fixed 1.
		/// </summary>
		public virtual void UnFreezeAll(){
			flyObj.GetComponent<Animator> ().speed = 1;

			GameManager.Instance.touchWeapon.UnFreeze ();
			foreach(SpineController member in memberCritter) {
				member.model.skeletonAnimation.timeScale = 1;
			}

			foreach (SpineEnemyController enemy in enemies) {
				foreach (CritterSpineModel model in enemy.currentModels) {
					model.ResetSpeed ();
				}
			}
		}

		/// <summary>
		/// Scales every entry from its base: a stat of 50 gives (50 + 100) / 100 = 1.5 times the
		/// base coins.
		/// </summary>
		public void UpdateCoinDropByGlobalUpdate(float stat){
			for (int i = 0; i < _stageCoinManager.waveCoins.Length; i++) {
				_stageCoinManager.waveCoins [i] =_stageCoinManager.baseWaveCoins [i] * ((stat + 100 ) / 100);
			}
		}

		/// <summary>
		/// Removes the decepticon boss and restarts the stage at wave 1 after 1 s, unfreezing the
		/// fight and counting the retry.
		/// </summary>
		public void FightBossDecepticonAgain(){
			currentBoss.gameObject.SetActive (false);
			currentBoss = null;

			currentWave = 1;
			curWaveText.text = currentWave + "/" + bossWave;
			Invoke ("NextWave", 1f);
			UnFreezeAll ();
			fightBossDecepticonCount = fightBossDecepticonCount + 1;
		}

		/// <summary>
		/// Passes the restart to GameManager.
		/// </summary>
		public void RestartGame(){
			GameManager.Instance.RestartGame ();
		}

		public void ResumeGameAfterCutsceneLog(){
	
		}
	}
}
