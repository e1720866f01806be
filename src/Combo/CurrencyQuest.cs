/*
 * Quest that can be claimed once the player's level is at least stageRequired and that stage is
 * not yet in rewardedQuest. Reward records the stage so the quest can't be claimed again.
 */
using UnityEngine;

namespace Combo
{
	public class CurrencyQuest : IQuest
	{	
		
		protected QuestItem quest;

		public CurrencyQuest(QuestItem item)
		{
			quest = item;
		}

		public bool CheckCondition()
		{
			
			// With stageRequired 5, level 5 passes. Stages are shared across quest types, so a
			// stage claimed by any quest blocks this one.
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
