/*
 * Drives one enemy in a fight slot. initCritter resets state, picks a model array by the fight
 * manager's pattern ID, activates one model and binds it to this controller, then sets health and
 * positions the health bar. LookingForEnemy asks the fight manager for a hero every half second
 * until one is found, then switches to Fight. DealDamage hits that target and searches again when
 * it dies. TakeDamage reports only the health actually lost to the fight manager before applying
 * the damage. Death and GetOut flag the next state transition to disable the object, and OnDisable
 * hides the model and asks the fight manager to check the next step.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;

namespace Combo
{
    public class SpineEnemyController : SpineController
    {
        public CritterSpineModel[] models;
        public CritterSpineModel[] models_1;
        /// <summary>
        /// The array that initCritter chooses from the pattern ID; model is taken from it.
        /// </summary>
        [HideInInspector]
        public CritterSpineModel[] currentModels;
        /// <summary>
        /// Zero-valued default stats until initCritter stores the spawned enemy's values.
        /// </summary>
        public Enemy stat = new Enemy().Create(new CoinsCurrrency(0), new CoinsCurrrency(0), new CoinsCurrrency(0), new CoinsCurrrency(0), 0);

        //Boss
        public CoinPackManager BossCoin;
        /// <summary>
        /// Coin pack for regular enemies. Bosses drop through BossCoin, which also receives
        /// stat._spart.
        /// </summary>
        public CoinPackManager EnemyCoin;
        public bool isBoss;

        /// <summary>
        /// The current hero target. Null keeps the enemy out of Fight and keeps LookingForEnemy
        /// retrying.
        /// </summary>
        protected SpineController playerTarget;
        /// <summary>
        /// Skin names for regular model indices 0 to 2, from which initCritter picks one at random.
        /// Boss indices have no entry.
        /// </summary>
        protected Dictionary<int, string[]> modelSkin = new Dictionary<int, string[]>() {
        {0, new string[] {"grey", "red" , "yellow" }},
        {1, new string[] {"grey", "red" , "yellow" }},
        {2, new string[] {"grey", "red" , "yellow" }}
        };

        /// <summary>
        /// Runs on any disable, including the one GoToNextState triggers after Death or GetOut. It
        /// hides the model and lets the fight manager move on.
        /// </summary>
        public virtual void OnDisable()
        {
            model.gameObject.SetActive(false);
            _fightManager.CheckNext();
        }

        public virtual void initCritter(Enemy newStat, int modelIndex, int enemyIndex, FightManager manager, float time = 0)
        {
            _health = GetComponent<Health>();
            _shield = GetComponent<Shield>();
            // Runs before stat is replaced, so the previous model is hidden and the state returns
            // to GetIn.
            ResetCharacter();
            this.stat = newStat;

            //pick enemy partten 
            switch (manager.currrentPartternID)
            {
                case 0:
                    currentModels = this.models;
                    break;
                case 1:
                    currentModels = this.models_1;
                    break;
                case 2:
                    currentModels = this.models;
                    break;
                case 3:
                    currentModels = this.models_1;
                    break;
            }

            // isBoss is only ever set here, never cleared here; it is cleared on death, GetOut or
            // PlayerLose, so a reused controller relies on those to drop the flag.
            if (modelIndex >= 3)
            {
                isBoss = true;
            }
            else
            {
                // Random.Range with int bounds excludes the upper bound, so with three skins the
                // pick is 0, 1 or 2.
                currentModels[modelIndex].skin = modelSkin[modelIndex][Random.Range(0, modelSkin[modelIndex].Length)];
            }

            currentModels[modelIndex].gameObject.SetActive(true);
            model = currentModels[modelIndex].GetComponent<CritterSpineModel>();
            model.controller = this;
            slotIndex = enemyIndex;

            _fightManager = manager;
            // Current and maximum health both start at stat._health, and the model's AudioSource
            // is passed along with them.
            _health.initHealth(stat._health, stat._health, model.GetComponent<AudioSource>());

            // Needs model to be set above, because the health bar is reparented to that model's
            // root bone.
            SetupHealthUI(modelIndex);
            // A time of 0 activates the object now; any other value activates it through ReadyToGo
            // after that many seconds.
            if (time == 0)
            {
                gameObject.SetActive(true);
            }
            else
            {
                Invoke("ReadyToGo", time);
            }
            // Because ResetCharacter left the state at GetIn and the target null, this first call
            // skips the search and schedules a retry in half a second.
            LookingForEnemy();

            switch (slotIndex)
            {
                case 0:
                    model.GetComponent<MeshRenderer>().sortingOrder = 3;
                    break;
                case 1:
                    model.GetComponent<MeshRenderer>().sortingOrder = 2;
                    break;
                case 2:
                    model.GetComponent<MeshRenderer>().sortingOrder = 4;
                    break;
                case 3:
                    model.GetComponent<MeshRenderer>().sortingOrder = 5;
                    break;
                case 4:
                    model.GetComponent<MeshRenderer>().sortingOrder = 1;
                    break;
            }
        }

        public void ReadyToGo()
        {
            gameObject.SetActive(true);
        }

        public void GetOut()
        {
            // Leaves without dying. The next transition disables the object, and CheckNext is
            // called immediately.
            _currentState = State.GetOut;
            isNextStateDisable = true;
            isBoss = false;
            _fightManager.CheckNext();
        }

        /// <summary>
        /// Unlike GetOut, it neither flags the object for disabling nor calls CheckNext. It only
        /// blocks further damage and drops the boss flag.
        /// </summary>
        public void PlayerLose()
        {
            _currentState = State.GetOut;
            isBoss = false;
        }

        public override bool TakeDamage(CoinsCurrrency damage)
        {
            // Enemies that are leaving or already dead take no damage and report that they were
            // not killed.
            if (_currentState == State.GetOut || _currentState == State.Death) { return false; }

            // Only the health actually removed is reported: 300 damage on 120 health adds 120 to
            // the fight total, while the full 300 is still passed to Health.
            CoinsCurrrency lostHealth = damage;
            if (lostHealth > _health.currentHealth)
            {
                lostHealth = _health.currentHealth;
            }

            _fightManager.UpdateTotalHealth(lostHealth);
            // The result is passed through unchanged, and DealDamage treats true as a kill.
            return _health.TakeDamage(damage);
        }

        public override void Death()
        {
            // Acts only when health is zero or below; otherwise it just logs.
            if (_health.currentHealth <= new CoinsCurrrency(0))
            {
                _currentState = State.Death;
                isNextStateDisable = true;

                if (isBoss)
                {
                    //boss
                    isBoss = false;
                    _fightManager.BossDeath();
                    BossCoin.DropCoinPack(stat._coin, stat._spart);
                }
                else
                {
                    EnemyCoin.DropCoinPack(stat._coin);
                }
                CancelInvoke("LookingForEnemy");
            }
            else
            {
                Debug.Log(gameObject.name + "Why ");
            }
        }

        /// <summary>
        /// On a kill, the target is dropped and a new search starts at once instead of waiting for
        /// the retry timer.
        /// </summary>
        public override void  DealDamage()
        {
            if (playerTarget != null)
            {
                bool isPlayerTargetDeath = playerTarget.TakeDamage( GetDamage());
                if (isPlayerTargetDeath)
                {
                    playerTarget = null;
                    LookingForEnemy();
                }
            }
        }

        /// <summary>
        /// nextState maps the finished state to its successor, and a finished Fight with no target
        /// falls back to Idle. When Death or GetOut set isNextStateDisable, the object is switched
        /// off, which fires OnDisable.
        /// </summary>
        public override void GoToNextState(State state)
        {
            _currentState = nextState[state];
            if (state == State.Fight && playerTarget == null)
            {
                _currentState = State.Idle;
            }
            if (isNextStateDisable)
            {
                gameObject.SetActive(false);
            }
        }

        public override void LookingForEnemy()
        {
            // Cancels any pending retry first, so each call leaves at most one scheduled
            // LookingForEnemy.
            CancelInvoke("LookingForEnemy");

            // Only enemies in Idle or Fight search. In other states the previous playerTarget is
            // kept, and a null one leads to a retry.
            if (_currentState == State.Idle || _currentState == State.Fight)
            {
                playerTarget = _fightManager.ChooseNearestHeroOrTaunt(slotIndex);
            }

            if (playerTarget == null)
            {
                if (_currentState == State.Fight)
                    Idle();

                // The blank target name marks that no hero is currently chosen.
                targetName = " ";
                Invoke("LookingForEnemy", 0.5f);
            }
            else
            {
                targetName = playerTarget.gameObject.name;
                Fight();
            }
        }

        public override CoinsCurrrency GetDamage()
        {
            return stat._attack;
        }

        /// <summary>
        /// Leaves isBoss alone, so only initCritter, Death, GetOut and PlayerLose change it.
        /// </summary>
        public void ResetCharacter()
        {
            if (model != null)
            {
                model.gameObject.SetActive(false);
            }
            _currentState = State.GetIn;

            isNextStateDisable = false;
            playerTarget = null;
            healthUI.gameObject.SetActive(false);
        }

        /// <summary>
        /// Parents the bar to the model's root bone, mirrors it on x with a scale of -1 and offsets
        /// it 40 units. It then restores the shadow and slider before applying per-model offsets.
        /// Reads the isBoss value that initCritter has already set.
        /// </summary>
        public virtual void SetupHealthUI(int modelIndex)
        {

            Transform root = model.GetRootBone();
            healthUI.SetParent(root);

            healthUI.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
            healthUI.GetComponent<RectTransform>().localPosition = new Vector3(40f, 0f, 0f);
            healthUI.GetComponent<RectTransform>().sizeDelta = model.GetComponent<RectTransform>().sizeDelta;
            healthUI.transform.Find("shadow").gameObject.SetActive(true);
            healthUI.transform.Find("HealthSlider").gameObject.SetActive(true);

            // Boss indices 3 and 4 get their own offsets; other boss indices keep the defaults set
            // above.
            if (isBoss)
            {
                //boss
                if (modelIndex == 3)
                {
                    healthUI.GetComponent<RectTransform>().localPosition = new Vector3(40f, -50f, 0f);
                    healthUI.transform.Find("shadow").localPosition = new Vector3(0f, -100f, 0f);
                }
                if (modelIndex == 4)
                {
                    healthUI.GetComponent<RectTransform>().localPosition = new Vector3(0f, -20f, 0f);
                    healthUI.transform.Find("shadow").localPosition = new Vector3(0f, -30f, 0f);
                }

            }
            else
            {
                //critter
                if (_fightManager.currrentPartternID == 1 || _fightManager.currrentPartternID == 3)
                {
                    // Patterns 1 and 3 use models_1. There, Critter_1 keeps the default bar and
                    // only lowers its shadow, while other critters get a centred bar and a shifted
                    // shadow.
                    if (this.model.name == "Critter_1")
                    {
                        healthUI.transform.Find("shadow").localPosition = new Vector3(0f, -100f, 0f);
                    }
                    else
                    {
                        healthUI.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);

                        healthUI.transform.Find("shadow").localPosition = new Vector3(20f, -60f, 0f);
                    }
                }
                else
                {
                    healthUI.transform.Find("shadow").localPosition = new Vector3(0f, -100f, 0f);
                    // In the other patterns only Critter_3 gets the centred bar, and its shifted
                    // shadow overrides the shadow set just above.
                    if (this.model.name == "Critter_3")
                    {
                        healthUI.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);

                        healthUI.transform.Find("shadow").localPosition = new Vector3(20f, -60f, 0f);
                    }
                }
            }
        }
    }
}
