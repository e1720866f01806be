namespace Combo
{
    /// <summary>
    /// What a hero or an enemy is doing; CritterSpineModel plays the animation of the current
    /// state and SpineController.nextState says which state follows a one-shot animation. Idle is
    /// the default value, so a model's first Update always sees a change from the controller's
    /// starting GetIn.
    /// </summary>
    public enum State
    {
        Idle,
        GetIn,
        GetOut,
        Fight,
        StartFight,
        StopFight,
        Death,
        StartDeath,
        Stun,
        SkillLeft,
        SKillRight,
        UltimateStart,
        UltimateWait,
        UltimateAttack
    }
}
