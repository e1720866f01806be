namespace Combo
{
    /// <summary>
    /// The rule behind a QuestItem (its questType): UnlockQuest, CurrencyQuest or FunctionQuest.
    /// QuestManager rewards the current quest once CheckCondition holds.
    /// </summary>
    public interface IQuest
    {
        /// <summary>
        /// True when the quest is reached and not yet rewarded.
        /// </summary>
        bool CheckCondition();

        /// <summary>
        /// Grants the quest and marks its stage rewarded, so CheckCondition turns false.
        /// </summary>
        void Reward();
    }
}
