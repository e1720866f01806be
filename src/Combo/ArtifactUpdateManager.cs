using UnityEngine;

namespace Combo
{
    /// <summary>
    /// The global (artifact) upgrade menu, paid with red power. MenuHandle shows the global
    /// upgrade badge while CheckNotifyGlobalUpgrade is true.
    /// </summary>
    public class ArtifactUpdateManager : MonoBehaviour
    {
        /// <summary>
        /// True while the player holds red power (parts) to spend on a global upgrade.
        /// </summary>
        public bool CheckNotifyGlobalUpgrade()
        {
            return GameManager.Instance.GetCurrentPart() > 0;
        }
    }
}
