/*
 * Component that picks a per-hero ISkill implementation from HeroName at Start and forwards skill
 * events to it. The skill's constructor reads _controller from this component and writes
 * cooldowns, the skill list, descriptions and sprite names back into it. Once Start has run, those
 * fields therefore hold the chosen hero's data. Free points are spent here on the skill list
 * shared with the ISkill, and Save is hooked to the game's quit event.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine.UI;
namespace Combo
{
	public class HeroSkill : MonoBehaviour
	{
        /// <summary>
        /// Only the first five entries get an ISkill in Start; the boss entries leave Skill null.
        /// </summary>
        public enum Hero
        {
            BumbleBee,
            Optimus,
            BulkHead,
            Ratchet,
            Magnus, 
            BossFarmBum,
            BossFarmBulk,
            BossFarmOp,
            BossFarmRat,
            BossFarmMag
        }
        public ISkill Skill; 
        public Hero HeroName;
        public int freePointSkill = 0;
        public SpineController _controller;

        public List<Skill> skillPoint;
        public float skill_left_coolDown = 120f;
        public float current_left_cd = 120f;
        public float skill_right_coolDown = 60f;
        public float current_right_cd = 120f;
        public float skill_Ultimate_coolDown = 120f;
        public float current_ultimate_cd = 120f;

        public string iconSkillBtn = string.Empty;

        public string spriteSkill = string.Empty;

        [HideInInspector]
        public int maxLevel = 10;

        public Dictionary<int,string[]> skillDesList = new Dictionary<int, string[]>();
        void Start()
        {
            // Must be set before the skill is constructed, since each constructor reads
            // hero._controller.
            _controller = this.GetComponent<SpineController>();
            switch (HeroName)
            {
                case Hero.BumbleBee:
                    {
                        Skill = new BumbleBee(this);
                        break;
                    }
                case Hero.Optimus:
                    {
                        Skill = new Optimus(this);
                        break;
                    }
                case Hero.BulkHead:
                    {
                        Skill = new BulkHead(this);
                        break;
                    }
                case Hero.Ratchet:
                    {
                        Skill = new Ratchet(this);
                        break;
                    }
                case Hero.Magnus:
                    {
                        Skill = new Magnus(this);
                        break;
                    }
                default:
                    break;
            }

            // Save runs when GameManager raises its quit event.
            GameManager.Instance.GameManagerOnQuit += Save;

            SpriteCollection spriteCollection = new SpriteCollection("Hero/UI/UI_6");
            // iconSkillBtn has already been set by the skill constructor above. For boss entries
            // it keeps its empty default.
            _controller._fightManager.BtnSkillContainer[_controller.slotIndex].GetComponent<Image>().sprite = spriteCollection.GetSprite(iconSkillBtn);
        }
        void Update()
        {
            
        }
        /// <summary>
        /// Each forwarder dereferences Skill, which is null for boss entries, so these calls are
        /// only for the five hero entries.
        /// </summary>
        public void HealthUpdate ()
        {
            Skill.HealthUpdate ();
        }
        public void ShieldUpdate ()
        {
            Skill.ShieldUpdate ();
        }
        public void ReviveUpdate ()
        {
            Skill.ReviveUpdate ();
        }
        public void CountAttackTime (bool isDeath)
        {
            Skill.CountAttackTime (isDeath);
        }

        public void InitPassiveSkill ()
        {
            Skill.InitPassiveSkill();
        }

        public void BeforeAttack ()
        {
            Skill.BeforeAttack ();

        }

        /// <summary>
        /// Both the full and the current cooldown take the hero's value, overriding the inspector
        /// defaults above.
        /// </summary>
        public void SetupCoolDown (float leftSkill, float rightSkill, float UltimateSKill)
        {
            current_left_cd = skill_left_coolDown = leftSkill;
            current_right_cd = skill_right_coolDown = rightSkill;
            current_ultimate_cd = skill_Ultimate_coolDown = UltimateSKill;
        }
        public void CastEverySecond ()
        {
            Skill.CastEverySecond ();
        }
		public void AddSkillPointByIndex (int index)
		{
			// Spends a free point only while the skill is below its cap. Because skillPoint is the
			// same list the ISkill holds, the skill sees the increment and saves it.
			if (skillPoint[index].currentPoint < skillPoint[index].maxPoint){
				freePointSkill --;
                skillPoint[index].currentPoint++;
                Skill.AddSkillPointByIndex(index);
            }
            else
            {
                Debug.Log("try to add over max skill");
            }
		}

        void Save()
        {
            // The boss entries have no Skill to save.
            if (Skill != null)
            {
                Skill.Save();
            }
        }

        public void LevelUp ()
        {
            Skill.LevelUp ();
        }
    }
}
