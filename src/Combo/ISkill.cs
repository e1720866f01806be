namespace Combo
{
    /// <summary>
    /// A hero's skill set (Optimus, BumbleBee, BulkHead, Ratchet, Magnus). HeroSkill builds one in
    /// Start and forwards game events to it; SpineController calls the cast and damage members
    /// from its animation events.
    /// </summary>
    public interface ISkill
    {
        /// <summary>
        /// The hero's health changed after a hit.
        /// </summary>
        void HealthUpdate();

        /// <summary>
        /// The hero's shield ran out.
        /// </summary>
        void ShieldUpdate();

        /// <summary>
        /// The hero came back after its death cool-down.
        /// </summary>
        void ReviveUpdate();

        /// <summary>
        /// Counts one attack of the hero; isDeath is true when that attack killed its target.
        /// </summary>
        void CountAttackTime(bool isDeath);

        void InitPassiveSkill();

        /// <summary>
        /// Runs just before the hero deals an attack.
        /// </summary>
        void BeforeAttack();

        void CastEverySecond();

        /// <summary>
        /// A skill point was spent on the slot at index; HeroSkill has already raised its
        /// currentPoint.
        /// </summary>
        void AddSkillPointByIndex(int index);

        /// <summary>
        /// Writes the skill points; HeroSkill calls it when the game quits.
        /// </summary>
        void Save();

        /// <summary>
        /// The hero gained a level, so the skill grows one step.
        /// </summary>
        void LevelUp();

        /// <summary>
        /// The ultimate's start animation finished; the skill casts its effect.
        /// </summary>
        void CastSkillUltimate();

        /// <summary>
        /// The ultimate animation reached its damage event.
        /// </summary>
        void UltimateDealDamage();

        void SkillLeftDealDamage();

        void SkillRightDealDamage();
    }
}
