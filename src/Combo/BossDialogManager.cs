using UnityEngine;

namespace Combo
{
    /// <summary>
    /// Sets up each boss wave for FightManager (its SetupBossEvent) and ends a boss fight the
    /// player has lost. Model ids 5 and up are the special bosses
    /// (SpineESpecialController.bossDecepticonModel): they cannot be left, and beating the player
    /// sends the stage back to wave 1.
    /// </summary>
    public class BossDialogManager : MonoBehaviour
    {
        /// <summary>
        /// True while the current boss wave holds a special boss.
        /// </summary>
        [HideInInspector]
        public bool isBossDecepticon;

        protected FightManager _fightManager;

        void Start()
        {
            _fightManager = FightManager.Instance;
            _fightManager.SetupBossEvent += SetupBoss;
        }

        void OnDestroy()
        {
            if (_fightManager != null)
            {
                _fightManager.SetupBossEvent -= SetupBoss;
            }
        }

        /// <summary>
        /// FightManager.SpawnBoss hands over the models of the boss wave and spawns what comes
        /// back; they are kept as chosen.
        /// </summary>
        protected int[] SetupBoss(int[] modelId)
        {
            isBossDecepticon = false;
            foreach (int id in modelId)
            {
                if (id >= 5)
                {
                    isBossDecepticon = true;
                }
            }
            return modelId;
        }

        /// <summary>
        /// The boss has beaten the player (the "PlayerLose" animation event). A boss still in the
        /// fight leaves, as when its time runs out, and the Call Boss button comes back; a
        /// special boss is removed and the stage starts again from wave 1.
        /// </summary>
        public void PlayerLose()
        {
            if (_fightManager == null)
            {
                _fightManager = FightManager.Instance;
            }
            SpineEnemyController boss = _fightManager.currentBoss;
            // Nothing to end once the boss has died or already left.
            if (boss == null || !boss.isBoss)
            {
                return;
            }

            // Hides the boss timer and stops the alarm in both cases.
            _fightManager.LeaveBoss();
            if (isBossDecepticon)
            {
                _fightManager.FightBossDecepticonAgain();
                isBossDecepticon = false;
            }
        }
    }
}
