/*
 * Supplies the Magnus hero's skill data and ultimate behaviour to a HeroSkill component. The
 * constructor loads saved skill points and derives two values from them: how long coin spawning
 * lasts and how large the team attack buff is. It then pushes cooldowns, the skill list,
 * descriptions and sprite names into the HeroSkill. Casting the ultimate starts coin spawning on
 * the GameManager's touch weapon, buffs every team member's attack for a fixed time, and reports
 * the cast finished at once. Save writes the skill list and free point count back through
 * GameManager.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
namespace Combo
{
	public class Magnus : ISkill
	{

		public HeroSkill hero;
		protected Health _health;
        protected SpineController _controller;
        protected string tagFile = "Magnus";

        protected float skill_left_coolDown = 10;
        protected float skill_right_coolDown = 22;
		protected float skill_Ultimate_coolDown = 90;

        /// <summary>
        /// Passed as the rate argument to StartSpawnCoins; skill points never change it.
        /// </summary>
        protected float active_coin_rate = 0.1f;
        /// <summary>
        /// Spawn duration in seconds: base 9 plus active_coin_time_rate per point in skillPoint[1].
        /// </summary>
        protected int active_coin_time = 9;
        protected int active_coin_time_rate = 1;

        /// <summary>
        /// Buff duration passed to BuffAttAllMember. It is fixed at 12, the same 12s stated in
        /// every description.
        /// </summary>
        protected int active_buff_time = 12;
        /// <summary>
        /// Attack buff amount: base 1 plus active_bonus_att_rate (0.3) per point in skillPoint[2].
        /// </summary>
        protected float active_bonus_att = 1;
        protected float active_bonus_att_rate = 0.3f;

        protected string btnSpriteSkill = "Magnus_5";
        protected string spriteSkill = "skill_m_";
        /// <summary>
        /// Default list used when nothing is saved; Load replaces it with the saved list. Indexes 1
        /// and 2 feed the ultimate, and LevelUp also raises index 6.
        /// </summary>
        public List<Skill> skillPoint = new List<Skill>{
            new Skill().Create(1,3,"Ultimate","Bulk/0"),
            new Skill().Create(0,5,"Skill Left","Bulk/1"),
            new Skill().Create(0,7,"Full Stomach","Bulk/2"),
            new Skill().Create(0,8,"Toughness","Bulk/3"),
            new Skill().Create(0,5,"Fresh Meat","Bulk/4"),
            new Skill().Create(0,5,"Regeneration","Bulk/5","d"),
            new Skill().Create(0,5,"Skill Right","Bulk/6"),
            new Skill().Create(0,8,"Big Guy","Bulk/7"),
            new Skill().Create(0,7,"Resilience","Bulk/8"),
            new Skill().Create(0,10,"Bash","Bulk/9"),
            new Skill().Create(0,3,"Anger Management","Bulk/10")
        };
        public Dictionary<int,string[]> skillDesList = new Dictionary<int, string[]>{
            {0,new string[]{
                "Level 1: Magnus Special Skill"    
                ,"In <color=#e48f48>9s</color>, Every time you TAP will drop a power bag equal to 10% enemies power and bonus <color=#e48f48>100%</color> Attack for all team in 12s. "
                ,"No passive bonus"  
            }},
            {1,new string[]{
                "Level 2: "
                ,"In <color=#e48f48>10s</color>, Every time you TAP will drop a power bag equal to 10% enemies power and bonus <color=#e48f48>130%</color> Attack for all team in 12s. "
                ,"No passive bonus"  
            }},
            {2,new string[]{
                "Level 3: "
                ,"In <color=#e48f48>11s</color>, Every time you TAP will drop a power bag equal to 10% enemies power and bonus <color=#e48f48>160%</color> Attack for all team in 12s. "
                ,"No passive bonus"  
            }},     
            {3,new string[]{
                "Level 4: "
                ,"In <color=#e48f48>12s</color>, Every time you TAP will drop a power bag equal to 10% enemies power and bonus <color=#e48f48>190%</color> Attack for all team in 12s. "
                ,"No passive bonus"  
            }},
            {4,new string[]{
                "Level 5: "
                ,"In <color=#e48f48>13s</color>, Every time you TAP will drop a power bag equal to 10% enemies power and bonus <color=#e48f48>210%</color> Attack for all team in 12s. "
                ,"No passive bonus"  
            }},     
            {5,new string[]{
                "Level 6: "
                ,"In <color=#e48f48>14s</color>, Every time you TAP will drop a power bag equal to 10% enemies power and bonus <color=#e48f48>240%</color> Attack for all team in 12s. "
                ,"No passive bonus"  
            }},
            {6,new string[]{
                "Level 7: "
                ,"In <color=#e48f48>15s</color>, Every time you TAP will drop a power bag equal to 10% enemies power and bonus <color=#e48f48>270%</color> Attack for all team in 12s. "
                ,"No passive bonus"  
            }},     
            {7,new string[]{
                "Level 8: "
                ,"In <color=#e48f48>16s</color>, Every time you TAP will drop a power bag equal to 10% enemies power and bonus <color=#e48f48>300%</color> Attack for all team in 12s. "
                ,"No passive bonus"  
            }},
            {8,new string[]{
                "Level 9: "
                ,"In <color=#e48f48>17s</color>, Every time you TAP will drop a power bag equal to 10% enemies power and bonus <color=#e48f48>330%</color> Attack for all team in 12s. "
                ,"No passive bonus"  
            }},     
            {9,new string[]{
                "Level 10: "
                ,"In <color=#e48f48>18s</color>, Every time you TAP will drop a power bag equal to 10% enemies power and bonus <color=#e48f48>360%</color> Attack for all team in 12s. "
                ,"No passive bonus"  
            }}
        };
        public Magnus (HeroSkill heo)
        {
            hero = heo;
            _controller = hero._controller;
            _health = hero._controller._health;
            // Load must run after hero is assigned, because it writes hero.freePointSkill. It must
            // also run before hero.skillPoint is assigned, because it may swap this.skillPoint for
            // the saved list.
            Load();
            hero.SetupCoolDown(skill_left_coolDown, skill_right_coolDown, skill_Ultimate_coolDown);
            hero.skillPoint = this.skillPoint;

            // Seeds the free-point entry with 0 on first run so later Load calls find the key.
            if (!GameManager.Instance.singleModeData.ContainsKey(tagFile+"_SkillPoint"))
            {
                GameManager.Instance.singleModeData.Add(tagFile+"_SkillPoint", 0);
            }
            hero.iconSkillBtn = btnSpriteSkill;
            hero.skillDesList = this.skillDesList;
            hero.spriteSkill = spriteSkill;
        }
        public void Save ()
        {
            // Stores the list that is shared with hero, so points added through
            // HeroSkill.AddSkillPointByIndex are included.
            GameManager.SaveHeroSKill(tagFile, skillPoint);
            GameManager.Instance.singleModeData[tagFile+"_SkillPoint"] = hero.freePointSkill;
        }
        public void Load ()
        {
            List<Skill> skillTmp = GameManager.LoadHeroSKill(tagFile);
            if (skillTmp != null)
            {
                if (GameManager.Instance.singleModeData.ContainsKey(tagFile+"_SkillPoint"))
                {
                    hero.freePointSkill = Mathf.RoundToInt(GameManager.Instance.singleModeData[tagFile+"_SkillPoint"]);
                }
                this.skillPoint = skillTmp;
                // Starts from the field initialisers and runs once from the constructor. For
                // example, 2 points in each index give 9 + 2 = 11 seconds and 1 + 0.6 = 1.6,
                // matching skillDesList[2].
                active_coin_time += skillPoint[1].currentPoint * active_coin_time_rate;
                active_bonus_att += skillPoint[2].currentPoint * active_bonus_att_rate;
            }
            else
            {
                // No save yet: zeroing the points this hero levels keeps the duration and buff at
                // their base values of 9 and 1.
                skillPoint[1].currentPoint = 0;
                skillPoint[6].currentPoint = 0;
                skillPoint[2].currentPoint = 0;
                active_coin_time += skillPoint[1].currentPoint * active_coin_time_rate;
                active_bonus_att += skillPoint[2].currentPoint * active_bonus_att_rate;
            }
        }
        public void CastSkillUltimate ()
        {
            // Coin spawning, then the buff, then CastSkillDone right away. Unlike BumbleBee there
            // is no hit counter, so UltimateDealDamage has nothing to do.
            GameManager.Instance.touchWeapon.StartSpawnCoins(active_coin_rate, active_coin_time);
            _controller._fightManager.BuffAttAllMember(active_bonus_att, active_buff_time);
            _controller.CastSkillDone();
        }
        public void UltimateDealDamage ()
        {
        }
        public void ShieldUpdate () 
        {}
        /// <summary>
        /// Adds one step to each rate in place instead of recomputing, so it relies on the rates
        /// already matching the current points. It also raises skillPoint[6], which no Magnus
        /// calculation reads.
        /// </summary>
        public void LevelUp ()
        {
            active_coin_time += active_coin_time_rate;
            active_bonus_att += active_bonus_att_rate;
            skillPoint[1].currentPoint++;
            skillPoint[2].currentPoint++;
            skillPoint[6].currentPoint++;
        }
		/// <summary>
		/// This and the interface members below have empty bodies; Magnus acts only through its
		/// ultimate.
		/// </summary>
		public void CountAttackTime (bool isDeath)
		{ }
		public void HealthUpdate ()
		{ }
		public void ReviveUpdate ()
		{ }
		public void CastEverySecond ()
		{ }

		public void InitPassiveSkill ()
		{ }
        public void BeforeAttack ()
        { }
        public void SkillLeftDealDamage ()
        {}

        public void SkillRightDealDamage ()
        {}

        public void AddSkillPointByIndex (int index)
        {}

        public void CastSkillLeft ()
        {}

        public void CastSkillRight ()
        {}
    }
    
}
