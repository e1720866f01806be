using UnityEngine;

namespace Combo
{
    /// <summary>
    /// The reward-drop panel of the UI. GUIManager and BackTimeReward keep a reference to it;
    /// nothing is called on it.
    /// </summary>
    public class UiRewardDropManager : MonoBehaviour
    {
    }
}
