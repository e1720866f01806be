/*
 * Gives one shared place to show message boxes: fixed fields hold the ask and reward boxes, and
 * any other box can be found among the children by name.
 */
using UnityEngine;
using MoreMountains.Tools;

namespace Combo
{
    public class MessageBoxManager : Singleton<MessageBoxManager>
    {
        public MessageBox spartBox;
        public MessageBox gemBox;
        public MessageBox askBox;

        public void AskMess(string title , string content)
        {
            askBox.ShowMessageWithTitle(title, content);
        }

        public void RewardSpart(string title , string content , string amount)
        {
            spartBox.ShowMessageWithTitle(title, content, amount);
        }

        public void RewardGem(string content)
        {
        }

        public void SendMessByName(string name, string title, string content)
        {
            // Transform.Find searches only direct children by name and returns null when none
            // matches, so an unknown name fails here.
            MessageBox b = transform.Find(name).GetComponent<MessageBox>();
            b.ShowMessageWithTitle(title, content);

        }

    }
}
