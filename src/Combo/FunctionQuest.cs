/*
 * Quest that unlocks quest.reward as a function. It becomes claimable only once the player's level
 * is strictly above stageRequired and that stage hasn't been rewarded yet.
 */
using UnityEngine;

namespace Combo
{
	public class FunctionQuest : IQuest
	{	
		
		protected QuestItem quest;

		public FunctionQuest(QuestItem item)
		{
			quest = item;
		}

		public bool CheckCondition()
		{

		
			// Uses a strict comparison, so stageRequired 5 needs level 6 or higher.
			if (quest.stageRequired < GameManager.Instance.playerData.level && !GameManager.Instance.playerData.rewardedQuest.Contains(quest.stageRequired)) {
				return true;
			} else {
				return false;
			}

		}

		public void Reward()
		{
			Debug.Log ("You are unlock xxx");
			GameManager.Instance.playerData.unlockFunction.Add (quest.reward);
			// Recording the stage stops the quest from being rewarded again, and it also blocks
			// any other quest with the same stageRequired.
			GameManager.Instance.playerData.rewardedQuest.Add (quest.stageRequired);
		}

	}
}
