using System.Collections.Generic;
using UnityEngine;

namespace Combo
{
    /// <summary>
    /// Walks the quest list (GameManager.GetQuestList) in order. The current quest is the first
    /// one whose stage is not yet rewarded; FightManager.InitStage asks it at every stage, and
    /// once its condition holds it is rewarded, the hero it names is unlocked for hiring and the
    /// next quest becomes current.
    /// </summary>
    public class QuestManager : MonoBehaviour
    {
        [HideInInspector]
        public QuestItem currentQuest;

        /// <summary>
        /// The box that offers the Quest menu (AirStrikeHandle shows it when no air strike is
        /// left).
        /// </summary>
        public MessageBox tranformiumAskBox;

        protected List<QuestItem> questList = new List<QuestItem>();

        void Start()
        {
            questList = GameManager.GetQuestList();
            SelectCurrentQuest();
            // FightManager.Start may have checked before this ran, so a quest reached in an
            // earlier session is rewarded here.
            CheckCurrentQuest();
        }

        /// <summary>
        /// Rewards the current quest while its condition holds and moves on, so a player past
        /// several quests gets each of them.
        /// </summary>
        public void CheckCurrentQuest()
        {
            while (currentQuest != null && currentQuest.questType != null && currentQuest.questType.CheckCondition())
            {
                currentQuest.questType.Reward();

                if (currentQuest.typeKey == "heroesUnlock")
                {
                    UnlockHero(currentQuest.reward);
                }

                // Reward marked the quest's stage rewarded, so the next pick is a later quest.
                SelectCurrentQuest();
            }
        }

        /// <summary>
        /// A hero in playerData.unlockHeroes can be hired: UpdateManager offers a new hero while
        /// the team is smaller than that list.
        /// </summary>
        protected void UnlockHero(int heroIndex)
        {
            List<int> unlockHeroes = GameManager.Instance.playerData.unlockHeroes;
            if (!unlockHeroes.Contains(heroIndex))
            {
                unlockHeroes.Add(heroIndex);
            }
        }

        /// <summary>
        /// Picks the first quest whose stage is not in playerData.rewardedQuest and gives it its
        /// rule; quests with an unknown type are passed over. currentQuest is null when every
        /// quest is done.
        /// </summary>
        protected void SelectCurrentQuest()
        {
            currentQuest = null;
            foreach (QuestItem quest in questList)
            {
                if (GameManager.Instance.playerData.rewardedQuest.Contains(quest.stageRequired))
                {
                    continue;
                }
                quest.questType = CreateQuestType(quest);
                if (quest.questType != null)
                {
                    currentQuest = quest;
                    return;
                }
            }
        }

        protected IQuest CreateQuestType(QuestItem quest)
        {
            switch (quest.typeKey)
            {
                case "heroesUnlock":
                    return new UnlockQuest(quest);
                case "CurrencyQuest":
                    return new CurrencyQuest(quest);
                case "FunctionQuest":
                    return new FunctionQuest(quest);
                default:
                    Debug.Log("Unknown quest type: " + quest.typeKey);
                    return null;
            }
        }
    }
}
