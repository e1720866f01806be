using UnityEngine;

namespace Combo
{
    /// <summary>
    /// Sits beside the FightManager, which enables it when a boss comes and disables it when the
    /// boss dies or leaves; while enabled it counts the boss time down every frame.
    /// </summary>
    public class BossTimeHandler : MonoBehaviour
    {
        protected FightManager _fightManager;

        void Update()
        {
            if (_fightManager == null)
            {
                _fightManager = GetComponent<FightManager>();
            }
            _fightManager.OnUpdateBossTime();
        }
    }
}
