/*
 * Implements ISkill for one hero. The constructor sets base tuning values, loads saved skill
 * points, then pushes cooldowns, the skill list, icon names and level descriptions onto the given
 * HeroSkill. Save writes the list and the hero's free points back to GameManager storage under the
 * tagFile prefix. The ultimate heals, adds a shield, loops an animation on track 1 and taunts.
 * HealthUpdate and ShieldUpdate clear that track when health or shield runs out. Many ISkill hooks
 * here have empty bodies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Combo;
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;

namespace Combo
{
    public class BulkHead : ISkill
    {
        /// <summary>
        /// Set once in the constructor. Controller and health are read from it, and cooldowns,
        /// skill list and sprite names are written into it.
        /// </summary>
        public HeroSkill hero;
        protected float passiveHpBuffRate;
        #region SKILL
        protected float skill_left_coolDown;
        protected float skill_right_coolDown;
        protected float skill_Ultimate_coolDown;
        protected float ultimateDuration;
        protected float ultimateCurDuration;
        protected float ultimateBonusDamage;
        protected float skill_left_heal_rate;
        protected float skill_left_bonus_dame;
        protected float skill_right_bonus_shield;
        protected float skill_right_bonus_shield_time;

        protected float fullStomachDamePlus;
        protected float ToughnessReduce;
        protected float ToughnessHealthCondition;
        protected float freshMeatReduceCD;
        protected float regenerationRate;
        protected float bigGuyRate;
        protected float resilienceRate;
        protected float bashRate;
        protected float bashDmgBonusRate;
        protected float angerTimePlus;
        protected float angerTimeMax;
        protected float angerTimeCur;

        protected string btnSpriteSkill = "BulkHead_5";
        protected string spriteSkill = "skill_b_";
        /// <summary>
        /// One value array per skill, in the order noted beside each entry. Some entries hold two
        /// values.
        /// </summary>
        public List<float[]> skillList = new List<float[]>()
        {
            new float[]{ 2.5f },//ultimate 
            new float[]{ 3f },//skill left
            new float[]{ 0.2f },//full stomach
            new float[]{ 0.2f },//ToughnessReduce
            new float[]{ 0.01f },//freshMeatReduceCD
            new float[]{ 0.3f },//regenerationRate
            new float[]{ 1f,0.2f },//skill right
            new float[]{ 0.5f },//bigGuyRate
            new float[]{ 0.05f,0.15f },//resilienceRate
            new float[]{ 0.06f,0.75f },//bashRate
            new float[]{ 0.01f },//angerTimePlus,
        };

        /// <summary>
        /// Keyed by level index 0 to 9. Each array holds a title, a description with rich-text
        /// color tags, and an empty third entry. The whole map is handed to the hero in the
        /// constructor.
        /// </summary>
        public Dictionary<int, string[]> skillDesList = new Dictionary<int, string[]>()
        {
            {0,new string[]{"Level 1: BulkHead Special Skill","Self healing <color=#e48f48>10%</color> HP. Create a shield equal 5% his HP and Taunt until the shield is broken.",string.Empty}},
            {1,new string[]{"Level 2: ","Self healing <color=#e48f48>20%</color> HP. Create a shield equal 5% his HP and Taunt until the shield is broken.",string.Empty}},
            {2,new string[]{"Level 3: ","Self healing <color=#e48f48>30%</color> HP. Create a shield equal 5% his HP and Taunt until the shield is broken.",string.Empty}},
            {3,new string[]{"Level 4: ","Self healing <color=#e48f48>40%</color> HP. Create a shield equal 5% his HP and Taunt until the shield is broken.",string.Empty}},
            {4,new string[]{"Level 5: ","Self healing <color=#e48f48>50%</color> HP. Create a shield equal 5% his HP and Taunt until the shield is broken.",string.Empty}},
            {5,new string[]{"Level 6: ","Self healing <color=#e48f48>60%</color> HP. Create a shield equal 5% his HP and Taunt until the shield is broken.",string.Empty}},
            {6,new string[]{"Level 7: ","Self healing <color=#e48f48>70%</color> HP. Create a shield equal 5% his HP and Taunt until the shield is broken.",string.Empty}},
            {7,new string[]{"Level 8: ","Self healing <color=#e48f48>80%</color> HP. Create a shield equal 5% his HP and Taunt until the shield is broken.",string.Empty}},
            {8,new string[]{"Level 9: ","Self healing <color=#e48f48>90%</color> HP. Create a shield equal 5% his HP and Taunt until the shield is broken.",string.Empty}},
            {9,new string[]{"Level 10: ","Self healing <color=#e48f48>100%</color> HP. Create a shield equal 5% his HP and Taunt until the shield is broken.",string.Empty}}
        };

        #endregion
        /// <summary>
        /// Entry positions matter: Load and LevelUp address entries 1 and 6 directly, so reordering
        /// this list changes which skills they touch. Load may replace this list with the saved
        /// one.
        /// </summary>
        public List<Skill> skillPoint = new List<Skill>() {
            new Skill().Create(1, 3, "Ultimate", "Bulk/0", "Attack faster with his fist to deal 250% damage for 12s 120s cooldown"),
            new Skill().Create(0, 5, "Skill Left", "Bulk/1", "Restore 50% HP. His next attack deal 300% more damage 120s cooldown"),
            new Skill().Create(0, 7, "Full Stomach", "Bulk/2", "Deals 20% more damage when health is more than 90%" ),
            new Skill().Create(0, 8, "Toughness", "Bulk/3", "Increase damage reduction by 20% when below 60% health" ),
            new Skill().Create(0, 5, "Fresh Meat", "Bulk/4", "Reduces the cooldown of Lunch Time by 10s"),
            new Skill().Create(0, 5, "Regeneration", "Bulk/5", "Restores 0.3% of maximum health every second" ),
            new Skill().Create(0, 5, "Skill Right", "Bulk/6", "Gains a shield equal to 100% of his health and taunts all for 20s 90s cooldown" ),
            new Skill().Create(0, 8, "Big Guy", "Bulk/7", "Enemies are 30% more likely to attack Bulk ra ther than other heroes" ),
            new Skill().Create(0, 7, "Resilience", "Bulk/8", "Reduces next upgrade cost by 5% when he is damaged. max: 15%" ),
            new Skill().Create(0, 10, "Bash", "Bulk/9", "Gives 6% chance to deal 75% more damage and stun enemy for 3s" ),
            new Skill().Create(0, 3, "Anger Management", "Bulk/10", "Killing an enemy while using Anger increases its duration by 1s. max: 15s" ),
        };
        /// <summary>
        /// Prefix for both storage keys used here: the saved skill list and the "_SkillPoint"
        /// free-point entry.
        /// </summary>
        protected string tagFile = "BulkHead";
        protected Health _health;
        protected SpineController _controller;
        /// <summary>
        /// Field defaults must be set before Load, because Load adds to skill_left_heal_rate.
        /// </summary>
        public BulkHead(HeroSkill heo)
        {
            passiveHpBuffRate = 0.3f;
            skill_left_coolDown = 10f;
            skill_right_coolDown = 22f;
            skill_Ultimate_coolDown = 60f;

            ultimateDuration = 12;
            ultimateCurDuration = 12;
            ultimateBonusDamage = 1f;
            skill_left_heal_rate = 0.1f;
            skill_left_bonus_dame = 1f;
            skill_right_bonus_shield = 0.1f;
            skill_right_bonus_shield_time = 5f;
            fullStomachDamePlus = 1f;
            ToughnessReduce = 0.16f;
            ToughnessHealthCondition = 0.6f;
            bigGuyRate = 0.3f;
            regenerationRate = 0.003f;
            bashDmgBonusRate = 1.75f;
            angerTimeMax = 15f;

            hero = heo;
            _controller = hero._controller;
            _health = hero._controller._health;
            // Load runs before the list is assigned to hero.skillPoint, so the hero receives the
            // restored list rather than the defaults.
            Load();
            hero.SetupCoolDown(skill_left_coolDown, skill_right_coolDown, skill_Ultimate_coolDown);
            hero.skillPoint = skillPoint;
            // On first run the free-point entry is seeded with 0, so the key exists from then on.
            if (!GameManager.Instance.singleModeData.ContainsKey(tagFile + "_SkillPoint"))
{
                GameManager.Instance.singleModeData.Add(tagFile + "_SkillPoint", Convert.ToInt64(0f));
            }
            hero.iconSkillBtn = btnSpriteSkill;
            hero.skillDesList = skillDesList;
            hero.spriteSkill = spriteSkill;
        }
        //save info
        public void Save()
        {
            GameManager.SaveHeroSKill(tagFile, skillPoint);
            // Free points are stored as a long; Load turns them back into an int with
            // Mathf.RoundToInt.
            GameManager.Instance.singleModeData[tagFile + "_SkillPoint"] = Convert.ToInt64(hero.freePointSkill);
        }
        //load info
        public void Load()
        {
            // A null result means nothing was saved, and the default list with entries 1 and 6
            // zeroed is kept.
            List<Skill> temp = GameManager.LoadHeroSKill(tagFile);
            if (temp != null)
            {
                if (GameManager.Instance.singleModeData.ContainsKey(tagFile + "_SkillPoint"))
                {
                     hero.freePointSkill = Mathf.RoundToInt(GameManager.Instance.singleModeData[tagFile + "_SkillPoint"]);
                }

                skillPoint = temp;

                // The heal rate grows 0.1 per point in entry 1. For example, 3 points give 0.1 +
                // 0.3 = 0.4.
                skill_left_heal_rate += skillPoint[1].currentPoint * 0.1f;
            }
            else
            {
                // With both entries at zero, the next line adds nothing, so the heal rate stays at
                // its base of 0.1.
                skillPoint[1].currentPoint = 0;
                skillPoint[6].currentPoint = 0;
                skill_left_heal_rate += skillPoint[1].currentPoint * 0.1f;
            }
        }
        #region DOING SKILL

        public void CastSkillLeft()
        {
            _controller.CastSkillLeft();
        }

        public void CastSkillRight()
        {
            _controller.CastSkillRight();
        }

        public void CastSkillUltimate()
        {
            // For example, with startingHealth 1000 this heals 1000 × 0.1 = 100 at base level. The
            // shield below is 1000 × 0.1 = 100.
            CoinsCurrrency healAmount = _health.startingHealth * skill_left_heal_rate;
            _health.RegenHealth(healAmount);
            CoinsCurrrency shieldAmount = _health.startingHealth * skill_right_bonus_shield;
            _controller.CreateShield(shieldAmount,0f);
            // Loops on track 1. ShieldUpdate and HealthUpdate clear that same track to end it.
            _controller.model.PlayAnimationOnTrack("9_ActiveShield", 1, 0, true);
            _controller._fightManager.SetTauntAllMember(_controller);
            // Reports completion to the controller after the heal, shield and taunt are applied.
            _controller.CastSkillDone();
        }

        public IEnumerator UltimateActive()
        {

            yield return true;
        }
        #endregion

        #region EVENTS
        public void UltimateDealDamage()
        {

        }

        public void SkillLeftDealDamage()
        {

        }

        public void SkillRightDealDamage()
        {

        }

        public void LevelUp()
        {
            // Keeps the rule used by Load: heal rate = 0.1 + 0.1 × points in entry 1. Entries 1
            // and 6 always rise together here.
            skill_left_heal_rate += 0.1f;
            skillPoint[1].currentPoint++;
            skillPoint[6].currentPoint++;
        }
        #endregion
        #region INVOKE function
        public void CountAttackTime(bool isDeath)
        {

        }

        public void CastEverySecond()
        {

        }

        public void InitPassiveSkill()
        {

        }
        public void HealthUpdate()
        {
            // Only health strictly below zero counts. When it is, the hero's coroutines stop and
            // the shield animation on track 1 is cleared.
            if (_health.currentHealth < new CoinsCurrrency(0))
            {
                hero.StopAllCoroutines();
                _controller.model.ClearAnimationOnTrack(1);
            }
        }

        public void ShieldUpdate()
        {
            // Once the shield reaches zero or less, the looping shield animation on track 1 is
            // cleared.
            if (_controller._shield.current <= new CoinsCurrrency(0))
            {
                _controller.model.ClearAnimationOnTrack(1);
            }
        }

        public void ReviveUpdate()
        {

        }
        #endregion

        #region Passive Skill
        public void BeforeAttack()
        {

        }

        public void FullStomach()
        {

        }

        public void Toughness()
        {

        }

        public void FreshMeat()
        {
            // Reduces both the remaining time on the left cooldown and its base length by the same
            // amount.
            hero.current_left_cd -= freshMeatReduceCD;
            hero.skill_left_coolDown -= freshMeatReduceCD;
        }

        public void Regeneration()
        {
            // Heals a fraction of starting health per call. For example, 1000 × 0.003 = 3.
            _health.RegenHealth(_health.startingHealth * regenerationRate);
        }

        public void BigGuy()
        {

        }

        public void Resilience()
        {

        }

        public void Bash()
        {

        }

        public void AngerManagement()
        {
            // The counter is checked before it is incremented. With angerTimeMax 15, extensions
            // are allowed while the counter is 0 through 15.
            if (ultimateCurDuration > 0 && angerTimeCur <= angerTimeMax)
            {
                ultimateCurDuration += angerTimePlus;
                angerTimeCur++;
            }
        }
        #endregion
        /// <summary>
        /// Returns an index with probability proportional to its weight. Example: for {1, 3}, total
        /// is 4. A point of 2.5 fails the check 2.5 &lt; 1, drops to 1.5, then 1.5 &lt; 3 returns
        /// index 1. An empty array returns -1.
        /// </summary>
        public int Choose(float[] probs)
        {

            float total = 0;

            foreach (float elem in probs)
            {
                total += elem;
            }

            float randomPoint = UnityEngine.Random.value * total;

            for (int i = 0; i < probs.Length; i++)
            {
                if (randomPoint < probs[i])
                {
                    return i;
                }
                else
                {
                    randomPoint -= probs[i];
                }
            }
            // Reached when the point equals the total, since Random.value can return 1.
            return probs.Length - 1;
        }
        #region Points & Coins modifiers

        public void AddSkillPointByIndex(int index)
        {

        }
        #endregion
    }
}
