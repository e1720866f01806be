/*
 * Quest that can be claimed once the player's level is at least stageRequired and the stage hasn't
 * been rewarded. Its reward only records the stage so it can't repeat.
 */
using UnityEngine;

namespace Combo
{
	public class UnlockQuest : IQuest
	{	
		
		protected QuestItem quest;

		public UnlockQuest(QuestItem item)
		{
			quest = item;
		}

		public bool CheckCondition()
		{

			
			// With stageRequired 5, level 5 passes. A stage already claimed by any quest type
			// fails the check.
			if (quest.stageRequired <= GameManager.Instance.playerData.level && !GameManager.Instance.playerData.rewardedQuest.Contains(quest.stageRequired)) {
				return true;
			} else {
				return false;
			}

		}

		public void Reward()
		{
			GameManager.Instance.playerData.rewardedQuest.Add (quest.stageRequired);
		}

	}
}
