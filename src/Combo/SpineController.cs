/*
 * Runs one party member in a fight. It holds the member's state, stats, health and shield, chooses
 * an enemy target, deals and takes damage, and handles death, revival, buffs and skills. The
 * controller only writes _currentState, and CritterSpineModel reads it each frame to choose an
 * animation. The model calls back through animation events such as DealDamage, GoToNextState,
 * UltimateStartDone and the skill hits. Timed behaviour uses Invoke by method name, so each
 * CancelInvoke decides which pending actions survive a state change. initCritter must run first
 * because it fetches the components and links the model.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine.Unity;


namespace Combo
{
	public class SpineController : MonoBehaviour {

        public GameObject timeEffectObj;

	    public CritterSpineModel model;
        [HideInInspector]
        public Health _health;
        [HideInInspector]
        public Shield _shield;
        /// <summary>
        /// Read every frame by CritterSpineModel. Changing it is what switches the looping
        /// animation on track 0.
        /// </summary>
        public State _currentState = State.GetIn;

      
        public string targetName = string.Empty;
        public int slotIndex;
        public Member critterStat;
        public CoinsCurrrency baseDamage = new CoinsCurrrency(0);
        public float shield;
        public string effectStr = string.Empty;

        public Transform healthUI;

        public SpineEnemyController enemyTarget;
        public Button ultimateBtn;
        protected RectTransform _rectTransform;

        [HideInInspector]
        public FightManager _fightManager;

        public HeroSkill Hero;

        public int sortingOrder = 1;

        public float bonusDamage = 1f;
        protected bool isNextStateDisable;

        /// <summary>
        /// Maps the state whose animation fired "ChangeState" to the state that follows, for
        /// example GetIn to Fight and StopFight to Idle. A state missing from the map makes the
        /// indexer throw KeyNotFoundException.
        /// </summary>
        protected Dictionary<State, State> nextState = new Dictionary<State, State>() { 
            { State.Idle, State.Idle },
            { State.GetIn, State.Fight },
            { State.GetOut, State.Idle },
            { State.Fight, State.Fight },
            { State.StartFight, State.Fight },
            { State.StopFight, State.Idle },
            { State.Death, State.Death },
            { State.StartDeath, State.Death },
            { State.Stun, State.Idle },
            { State.SkillLeft, State.Idle },
            { State.SKillRight, State.Idle },
            { State.UltimateStart, State.UltimateAttack},
            { State.UltimateWait, State.UltimateAttack},
            { State.UltimateAttack, State.UltimateAttack},
        };

        /// <summary>
        /// Revive delay in seconds, indexed by the rounded critter level, so levels 0–9 give 5 to
        /// 180 s; a higher level takes the last entry.
        /// </summary>
        private int[] deadCoolDown = new int[]{ 5, 5, 10 , 15 , 30 , 60, 90, 120 , 150, 180 };


        /// <summary>
        /// index must be a valid slot in both manager.memberObjPoint and BtnSkillContainer. The
        /// critter is placed over that slot's anchored position.
        /// </summary>
        public virtual void initCritter(FightManager manager,Member stat, int index){

            _rectTransform = GetComponent<RectTransform> ();
            Hero = GetComponent<HeroSkill> ();
            _health = GetComponent<Health> ();
            _shield = GetComponent<Shield> ();


            _fightManager = manager;
            _rectTransform.localPosition = Vector3.zero;
            _rectTransform.anchoredPosition = manager.memberObjPoint [index].GetComponent<RectTransform> ().anchoredPosition;

            critterStat = stat;
            baseDamage = critterStat._attack;
            _health.initHealth(critterStat._health,critterStat._currentHealth, model.GetComponent<AudioSource>());

            slotIndex = index;

            // While the state is still GetIn, the enemy lookup is skipped. With no earlier target,
            // this call only starts the one-second polling.
            LookingForEnemy();

            ultimateBtn = _fightManager.BtnSkillContainer [index];

            model.controller = this;

            // Sets the draw order per slot: 0 to 3, 1 to 2, 2 to 4, 3 to 5 and 4 to 1. Any other
            // index keeps the renderer's existing order.
            switch (slotIndex)
            {
                case 0:
                    model.GetComponent<MeshRenderer> ().sortingOrder = 3;
                    sortingOrder = 3;
                    break;

                case 1:
                    model.GetComponent<MeshRenderer> ().sortingOrder = 2;
                    sortingOrder = 2;
                    break;

                case 2:
                    model.GetComponent<MeshRenderer> ().sortingOrder = 4;
                    sortingOrder = 4;
                    break;

                case 3:
                    model.GetComponent<MeshRenderer> ().sortingOrder = 5;
                    sortingOrder = 5;
                    break;

                case 4:
                    model.GetComponent<MeshRenderer> ().sortingOrder = 1;
                    sortingOrder = 1;
                    break;
            }
		}

        public virtual void Idle(){
            _currentState = State.Idle;
		}

        /// <summary>
        /// Cancels every pending Invoke on this component, including a scheduled Revive, enemy
        /// polling and the stun timer.
        /// </summary>
        public virtual void IdleStopFight()
        {
            CancelInvoke();
            _currentState = State.Idle;
        }

        public virtual void GetIn(){
            _currentState = State.GetIn;
		}

        /// <summary>
        /// Shows the time effect and deactivates this object after 1.3 s. GetOutTimePortal instead
        /// schedules ActiveByTime.
        /// </summary>
        public virtual void GetInTimePortal(){
            timeEffectObj.SetActive(true);
            Invoke("InActiveByTime",1.3f);
        }
        public virtual void GetOutTimePortal(){
            timeEffectObj.SetActive(true);
            Invoke("ActiveByTime",1.3f);
        }

        public void ActiveByTime()
        {
            this.gameObject.SetActive(true);
        }

        public void InActiveByTime()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Cancelling all invokes before scheduling Revive lets only the revive timer survive. The
        /// delay comes from the level: level 3 waits deadCoolDown[3] = 15 s, and level 12 is capped
        /// at index 9, which is 180 s.
        /// </summary>
        public virtual void Death(){

            // Dying mid-ultimate still reports the cast as finished to the fight manager.
            if (_currentState == State.UltimateStart)
            {
                _fightManager.CastSkillDone(this);
            }

            ultimateBtn.interactable = false;
            _currentState = State.Death;
            bonusDamage = 1f;
            CancelInvoke ();
            RemoveBuffDamage();
            model.CancelInvoke("ResetSpeed");


            Invoke ("Revive", deadCoolDown[Mathf.Min(Mathf.RoundToInt( critterStat._level), deadCoolDown.Length - 1)]);

		}

        public virtual void Fight(){
            _currentState = State.Fight;
		
		}

        public void CastSkillLeft()
        {
            _fightManager.CastSkill(this);
            _currentState = State.SkillLeft;
            
        }

        public void CastSkillRight()
        {
            _fightManager.CastSkill(this);
            _currentState = State.SKillRight;
        }

        /// <summary>
        /// Retries every 0.2 s with the button disabled until the critter is in Fight, and gives up
        /// if it dies. On success it starts the cooldown, stops enemy polling, notifies the manager
        /// and schedules the model's speed reset.
        /// </summary>
        public virtual void UltimateStart()
        {
            CancelInvoke("UltimateStart");

            if (_currentState == State.Death)
            {
                ultimateBtn.interactable = false;
                return;
            }
            if(_currentState != State.Fight)
            {
                ultimateBtn.interactable = false;
                Invoke("UltimateStart", 0.2f);
                return;
            }
            Hero.current_ultimate_cd = this.Hero.skill_Ultimate_coolDown;
            ultimateBtn.GetComponent<CoolDownButton> ().StartCoolDown (Hero.skill_Ultimate_coolDown);

            CancelInvoke("LookingForEnemy");

            _fightManager.CastSkill (this);
            _currentState = State.UltimateStart;
            model.Invoke("ResetSpeed", 1.5f);
        }

        /// <summary>
        /// Triggered by the "UltimateStartDone" animation event. It stops retries and the pending
        /// speed reset, and does nothing more if the critter has died.
        /// </summary>
        public virtual void UltimateStartDone()
        {
            CancelInvoke("UltimateStart");
            model.CancelInvoke("ResetSpeed");

            if (_currentState == State.Death)
            {
                return;
            }
            UltimateAttack();
            Hero.Skill.CastSkillUltimate();
            _fightManager.CastSkillDone (this);
        }

        public virtual void UltimateWait(){
            _currentState = State.UltimateWait;
        }

        public virtual void UltimateAttack(){
            _currentState = State.UltimateAttack;
		}

        /// <summary>
        /// Returns to Idle after time seconds through Invoke. A CancelInvoke in Death or
        /// IdleStopFight drops that return.
        /// </summary>
        public virtual void Stun(float time){
            _currentState = State.Stun;
            Invoke("Idle",time);
		}

        public virtual void StartFight(){
            _currentState = State.StartFight;
		}

        public virtual void StopFight(){
            _currentState = State.StopFight;
		}

        public virtual void StartDeath(){
            _currentState = State.Death;
		}

        /// <summary>
        /// Restores full health, returns to Idle and searches for a target. The ultimate button is
        /// re-enabled only if its cooldown has already run out.
        /// </summary>
        public virtual void Revive()
        {
            CancelInvoke("Revive");
            critterStat._currentHealth = critterStat._health;
            Idle ();

            LookingForEnemy ();

            _health.initHealth (critterStat._health,critterStat._health,model.GetComponent<AudioSource>());
            Hero.ReviveUpdate ();
            if(ultimateBtn.GetComponent<CoolDownButton>().coolDownTime <= 0)
            {
                ultimateBtn.interactable = true;
            }
        }

       

        /// <summary>
        /// Buffs add up: a 0.5 rate takes bonusDamage from 1 to 1.5. The first timer to fire ends
        /// all of them, because RemoveBuffDamage cancels the other pending timers and resets the
        /// bonus to 1.
        /// </summary>
        public virtual void ReceiveBuffDamage(float dameBonusRate,float time){
            bonusDamage +=   dameBonusRate;
            model.PlayAnimationOnTrack("6_MagnusBuff",2);

            Invoke ("RemoveBuffDamage",time);
        }

        public virtual void RemoveBuffDamage(){
            CancelInvoke ("RemoveBuffDamage");

            model.ClearAnimationOnTrack(2);
            bonusDamage = 1f;
		}

        /// <summary>
        /// Called from the model's "ChangeState" event with the state that was showing. Landing in
        /// Idle or UltimateWait starts a new target search.
        /// </summary>
        public virtual void GoToNextState(State state)
        {
            _currentState = nextState[state];
            if (isNextStateDisable)
            {
                gameObject.SetActive(false);
            }
            if (_currentState == State.Idle || _currentState == State.UltimateWait)
            {
                LookingForEnemy();
            }
            
		}

        /// <summary>
        /// Queries the manager only in Idle, UltimateWait, Fight or UltimateAttack; in other states
        /// it keeps the old target. With no target, it polls again in 1 s and drops Fight to
        /// StopFight or UltimateAttack to UltimateWait. With a target, ultimate states become
        /// UltimateAttack, Fight stays Fight and any other state becomes StartFight.
        /// </summary>
        public virtual void LookingForEnemy()
        {
            // Cancelling first keeps at most one poll pending.
            CancelInvoke("LookingForEnemy");
            if (_currentState == State.Idle || _currentState == State.UltimateWait || _currentState == State.Fight || _currentState == State.UltimateAttack)
            {
                enemyTarget = _fightManager.GetEnemyBySlotIndex(slotIndex);
            }

            if (enemyTarget == null)
            {
                targetName = " ";
                Invoke("LookingForEnemy", 1);
                if (_currentState == State.Fight)
                {
                    StopFight();
                }
                else if (_currentState == State.UltimateAttack)
                {
                    UltimateWait();
                }
            }
            else
            {
                targetName = enemyTarget.gameObject.name;

                if (_currentState == State.UltimateWait || _currentState == State.UltimateAttack)
                {
                    UltimateAttack();
                }
                else if (_currentState == State.Fight)
                {
                    Fight();
                }
                else
                {
                    StartFight();
                }
            }

        }

        public void UpdateCurrentHealth(CoinsCurrrency currentHealth){
            critterStat._currentHealth = currentHealth;
        }

        /// <summary>
        /// The buff multiplier from ReceiveBuffDamage scales the base attack here.
        /// </summary>
        public virtual CoinsCurrrency GetDamage(){
            
            return critterStat._attack * bonusDamage;
        }


        /// <summary>
        /// Negative damage is clamped to zero. While the shield holds any amount, it receives the
        /// hit, health is untouched whatever the hit's size, and the method returns false.
        /// Otherwise it returns true only on the hit that kills.
        /// </summary>
        public virtual bool TakeDamage(CoinsCurrrency damage)
       {
            



            damage = damage < new CoinsCurrrency(0) ? new CoinsCurrrency (0) : damage;

            if (_shield.current > new CoinsCurrrency (0)) {
                    _shield.TakeDamage (damage);
                    return false;
            }


            bool isDead = _health.TakeDamage (damage);
            Hero.HealthUpdate ();
          
            // Keeps the stored stat in step so Revive and other readers see the health after the
            // hit.
            critterStat._currentHealth = _health.currentHealth;

            return isDead;


		}

        /// <summary>
        /// Triggered by the "DealDamage" animation event. A target that is leaving (GetOut) or
        /// inactive is dropped and a new search starts instead of attacking.
        /// </summary>
        public virtual void DealDamage()
        {
            if (enemyTarget != null)
            {
                if (enemyTarget._currentState == State.GetOut || !enemyTarget.gameObject.activeSelf)
                {
                    enemyTarget = null;
                    LookingForEnemy();
                    return;
                }
            }
            else
            {
                LookingForEnemy();
                return;
            }

            // No attack lands while stunned, leaving or starting death.
            if (_currentState != State.Stun && _currentState != State.GetOut && _currentState != State.StartDeath && enemyTarget != null)
            {
                Hero.BeforeAttack();
                bool isDead = enemyTarget.TakeDamage(GetDamage());

                Hero.CountAttackTime(isDead);

                if (isDead)
                {
                    enemyTarget = null;
                    LookingForEnemy();
                }
                else
                {
                    // effectStr is a one-shot effect used by the next non-fatal hit and then
                    // cleared. A killing hit leaves it for the following target, and "stun" stuns
                    // the enemy for 2.1 s.
                    switch (effectStr)
                    {
                        case "stun":
                            enemyTarget.Stun(2.1f);
                            break;
                        case "slow":
                            Debug.Log("Slow enemy we reduce all their speed");
                            break;
                        case "increaseDamageTaken":
                            Debug.Log("enemy will take more damage by percent");
                            break;
                        case "reduceDamage":
                            Debug.Log("reduce enemy attack by percent");
                            break;
                        default:
                            break;
                    }
                    effectStr = string.Empty;

                }



            }
		
		}

		public virtual void UltimateDealDamage()
		{
			Hero.Skill.UltimateDealDamage ();
		}

        public virtual void SkillLeftDealDamage()
        {
            // The manager is told the cast is done before the skill applies its damage.
            _fightManager.CastSkillDone (this);
            Hero.Skill.SkillLeftDealDamage();
        }

        public virtual void SkillRightDealDamage()
        {
            _fightManager.CastSkillDone(this);
            Hero.Skill.SkillRightDealDamage();
        }

        /// <summary>
        /// A dead critter stays dead; any other state returns to Idle and searches for a target.
        /// </summary>
        public virtual void CastSkillDone()
        {
            if (_currentState == State.Death)
            {
                return;
            }
            Idle();
            LookingForEnemy();
        }

        public virtual CoinsCurrrency RandomDamage(CoinsCurrrency dame, float rating)
        {
            return dame;
        }

        /// <summary>
        /// The shield lasts 2 s unless another duration is given.
        /// </summary>
        public virtual void CreateShield(CoinsCurrrency shieldAmount, float time = 2){
            _shield.Create (shieldAmount, time);
        }
          

		public virtual void ShieldEslapted()
		{
			Hero.ShieldUpdate ();
		}




        public void SetCurrentCoolDownTime(float time)
        {
            Hero.current_ultimate_cd = time;
        }


    }
}
