/*
 * Supplies the BumbleBee hero's skill data and ultimate behaviour to a HeroSkill component. The
 * constructor loads saved skill points and derives two values from them: the ultimate's damage
 * multiplier and its hit count. It then pushes cooldowns, the skill list, descriptions and sprite
 * names into the HeroSkill. Casting the ultimate arms a hit counter, and each UltimateDealDamage
 * call deals the whole team's damage times the multiplier to every enemy and spends one hit. The
 * cast ends when the counter runs out, and Save writes the skill list and free point count back
 * through GameManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
namespace Combo
{
	public class BumbleBee : ISkill
	{
		public HeroSkill hero;
		protected Health _health;
        protected SpineController _controller;
        protected string tagFile = "BumbleBee";

        protected float skill_left_coolDown = 10;
        protected float skill_right_coolDown = 22;
		protected float skill_Ultimate_coolDown = 45;

        /// <summary>
        /// Damage multiplier indexed by the point value of skillPoint[6], so entry k matches the
        /// percentage in skillDesList[k]. For example, point 3 gives 1.5, which is 150%. The array
        /// has 11 entries, indexes 0 to 10.
        /// </summary>
        protected float[] active_dmg_rate_arr = new float[]{1f,1.25f,1.25f,1.5f,1.5f,1.75f,1.75f,2f,2f,2.5f,2.5f};
        protected float active_dmg_rate = 1f;
        /// <summary>
        /// Number of ultimate hits per cast, worked out as 1 + floor(skillPoint[1] points / 2). For
        /// example, 4 points give 3 hits, matching skillDesList[4].
        /// </summary>
        protected int active_attack_time_rate = 1;

        protected float passiveBonusDmgAllTeam = 0.3f;

        /// <summary>
        /// Hits left in the running ultimate. CastSkillUltimate sets it, UltimateDealDamage counts
        /// it down, and UltimateActive waits on it.
        /// </summary>
        protected int currentUltimateHitTime = 0;

        protected string btnSpriteSkill = "BumbleBee_5";
        protected string spriteSkill = "skill_bum_";
        /// <summary>
        /// Default list used when nothing is saved; Load replaces it with the saved list. Only
        /// indexes 1 and 6 feed the ultimate's rates.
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
                "Level 1: BumbleBee Special Skill"    
                ,"Deal <color=#e48f48>100%</color> all team damage to all enemy in next <color=#e48f48>1</color> attack."
                ,""  
            }},
            {1,new string[]{
                "Level 2: "
                ,"Deal <color=#e48f48>125%</color> all team damage to all enemy in next <color=#e48f48>1</color> attack."
                ,""  
            }},
            {2,new string[]{
                "Level 3: "
                ,"Deal <color=#e48f48>125%</color> all team damage to all enemy in next <color=#e48f48>2</color> attack."
                ,""  
            }},     
            {3,new string[]{
                "Level 4: "
                ,"Deal <color=#e48f48>150%</color> all team damage to all enemy in next <color=#e48f48>2</color> attack."
                ,""  
            }},
            {4,new string[]{
                "Level 5: "
                ,"Deal <color=#e48f48>150%</color> all team damage to all enemy in next <color=#e48f48>3</color> attack."
                ,""  
            }},     
            {5,new string[]{
                "Level 6: "
                ,"Deal <color=#e48f48>175%</color> all team damage to all enemy in next <color=#e48f48>3</color> attack."
                ,""  
            }},
            {6,new string[]{
                "Level 7: "
                ,"Deal <color=#e48f48>175%</color> all team damage to all enemy in next <color=#e48f48>4</color> attack."
                ,""  
            }},     
            {7,new string[]{
                "Level 8: "
                ,"Deal <color=#e48f48>200%</color> all team damage to all enemy in next <color=#e48f48>4</color> attack."
                ,""  
            }},
            {8,new string[]{
                "Level 9: "
                ,"Deal <color=#e48f48>200%</color> all team damage to all enemy in next <color=#e48f48>5</color> attack."
                ,""  
            }},     
            {9,new string[]{
                "Level 10: "
                ,"Deal <color=#e48f48>250%</color> all team damage to all enemy in next <color=#e48f48>5</color> attack."
                ,""  
            }}
        };
        public BumbleBee (HeroSkill heo)
        {
            hero = heo;
            _controller = hero._controller;
            _health = hero._controller._health;
            // Load must run after hero is assigned, because it writes hero.freePointSkill. It must
            // also run before hero.skillPoint is assigned below, because it may swap
            // this.skillPoint for the saved list.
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
                // The rates start from their field initialisers and Load runs once from the
                // constructor, so the += yields 1 + floor(points / 2). For example, 5 points give
                // 1 + floor(2.5) = 3 hits.
                active_dmg_rate = active_dmg_rate_arr[skillPoint[6].currentPoint];
                active_attack_time_rate += Mathf.FloorToInt((float)skillPoint[1].currentPoint * .5f);
            }
            else
            {
                // No save yet: resetting the two ultimate points leaves the rates at their base,
                // multiplier arr[0] = 1 and one hit.
                skillPoint[1].currentPoint = 0;
                skillPoint[6].currentPoint = 0;
                active_dmg_rate = active_dmg_rate_arr[skillPoint[6].currentPoint];
                active_attack_time_rate += Mathf.FloorToInt((float)skillPoint[1].currentPoint * .5f);
            }
        }
		public void CastSkillUltimate ()
		{
            // Arms the hit counter; the actual hits arrive later through UltimateDealDamage.
            currentUltimateHitTime = active_attack_time_rate;
		}

        /// <summary>
        /// Coroutine that polls once a second until the hit counter reaches zero, then clears
        /// animation track 1 and reports the cast done. UltimateDealDamage does the same on its
        /// last hit, so either path can end the cast.
        /// </summary>
        public IEnumerator UltimateActive ()
        {
            while (currentUltimateHitTime > 0)
            {
                yield return new WaitForSeconds(1);
            }

            _controller.model.ClearAnimationOnTrack(1);
            _controller.CastSkillDone();
            yield return true;
        }

        public void UltimateDealDamage ()
        {
            // The first hit moves the controller out of its UltimateStart state.
            if (_controller._currentState == State.UltimateStart)
            {
                _controller.UltimateStartDone();
            }
            CoinsCurrrency sk1_damage = GameManager.Instance.GetAllTeamDamage();
            // For example, team damage 1000 with multiplier 1.75 deals 1750 to every enemy.
            sk1_damage = sk1_damage * active_dmg_rate;
            _controller._fightManager.DamageAllEnemy(sk1_damage, true);
            _controller.GetComponent<AudioSource>().Play();
            // Spending the hit here is what lets both this method and UltimateActive detect the
            // end of the cast.
            currentUltimateHitTime--;
            if (currentUltimateHitTime <= 0)
            {
                _controller.model.ClearAnimationOnTrack(1);
                _controller.CastSkillDone();
            }
        }
        public void ShieldUpdate () 
        {
        }
        /// <summary>
        /// Raises both ultimate points together and recomputes the rates from scratch rather than
        /// adding. For example, points of 7 give multiplier 1.75 and 1 + floor(3.5) = 4 hits.
        /// </summary>
        public void LevelUp ()
        {
            skillPoint[1].currentPoint++;
            skillPoint[6].currentPoint++;
            active_dmg_rate = active_dmg_rate_arr[skillPoint[6].currentPoint];
            active_attack_time_rate = 1+Mathf.FloorToInt((float)skillPoint[1].currentPoint * .5f);
        }
		/// <summary>
		/// This and the interface members below have empty bodies; this hero acts only through its
		/// ultimate.
		/// </summary>
		public void CountAttackTime (bool isDeath)
		{
		}
		public void HealthUpdate ()
		{
		}
		public void ReviveUpdate ()
		{
		}
		public void CastEverySecond ()
		{
		}

		public void InitPassiveSkill ()
		{
        }
        public void BeforeAttack ()
        {
        }
        public void SkillLeftDealDamage ()
        {

        }

        public void SkillRightDealDamage ()
        {
    
        }

        public void AddSkillPointByIndex (int index)
        {
            
        }

        public void CastSkillLeft ()
        {
        }

        public void CastSkillRight ()
        {
        }
    }
}
