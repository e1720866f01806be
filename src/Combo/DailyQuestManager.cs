using System;
using UnityEngine;

namespace Combo
{
    /// <summary>
    /// The daily courier quest: collect dailyFlypackTarget courier packs in a day to receive
    /// dailyGemReward gems once. FightManager.IncreaseFlyPackCount counts each courier pack here.
    /// The count and its day are kept in db.txt, so they carry over within the day and start again
    /// on the next.
    /// </summary>
    public class DailyQuestManager : MonoBehaviour
    {
        /// <summary>
        /// Courier packs collected today.
        /// </summary>
        [HideInInspector]
        public int dailyFlypackCount;

        protected int dailyFlypackTarget = 10;
        protected int dailyGemReward = 10;

        /// <summary>
        /// The day dailyFlypackCount belongs to, in days since 1970 (local time, as formTime).
        /// </summary>
        protected long countDay;

        void Awake()
        {
            countDay = Today();
            if (ES2.Exists("db.txt?tag=dailyFlypackDay") && ES2.Load<long>("db.txt?tag=dailyFlypackDay") == countDay
                && ES2.Exists("db.txt?tag=dailyFlypackCount"))
            {
                dailyFlypackCount = ES2.Load<int>("db.txt?tag=dailyFlypackCount");
            }
            else
            {
                dailyFlypackCount = 0;
            }
        }

        void Start()
        {
            GameManager.Instance.GameManagerOnQuit += Save;
        }

        /// <summary>
        /// Runs right after a courier pack is counted. The count only rises one at a time, so the
        /// gems are paid once, on the pack that reaches the target.
        /// </summary>
        public void CheckCurConditionReward()
        {
            long today = Today();
            if (today != countDay)
            {
                // A new day began during play: only the pack just counted is today's.
                countDay = today;
                dailyFlypackCount = 1;
            }

            if (dailyFlypackCount == dailyFlypackTarget)
            {
                FightManager fightManager = FightManager.Instance;
                // The gem pack pays the gems into GameManager when it shows.
                fightManager.DropGem(dailyGemReward);
                if (fightManager.gemRewardBox != null)
                {
                    fightManager.gemRewardBox.ShowMessageWithTitle("DAILY QUEST", "You collected " + dailyFlypackTarget + " couriers today", dailyGemReward.ToString());
                }
            }
        }

        protected void Save()
        {
            ES2.Save<long>(countDay, "db.txt?tag=dailyFlypackDay");
            ES2.Save<int>(dailyFlypackCount, "db.txt?tag=dailyFlypackCount");
        }

        protected static long Today()
        {
            return (long)(DateTime.Now.Date - new DateTime(1970, 1, 1)).TotalDays;
        }
    }
}
