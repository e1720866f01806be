using UnityEngine;

namespace Combo
{
    /// <summary>
    /// A pack of green power (coins), red power (parts) and gems: an enemy's or a boss's drop
    /// (SpineEnemyController.Death), a tap's bonus bag (TouchWeapon.SpawnCoinBonus) and the
    /// FightManager reward packs (courier, offline, gem, part and coin packs). Showing the pack
    /// pays what it holds into GameManager once and bursts its coins (the SpawnItem children);
    /// the pack then hides when the first coin ends its move, or when its show time is over if
    /// the coins go on to the gold destination.
    /// </summary>
    public class CoinPackManager : MonoBehaviour
    {
        public CoinsCurrrency coin = new CoinsCurrrency(0);
        public int gem;
        public long part;

        /// <summary>
        /// True when the coins fly on to the gold destination after their burst: SpawnItem then
        /// leaves the pack open and only the show time closes it. False: the first coin that
        /// finishes its move closes the pack (SpawnItem.FinishMove calls Done).
        /// </summary>
        public bool gotoGoal;

        /// <summary>
        /// Seconds a shown pack stays at most, so it is closed and ready for the next drop even
        /// when no coin reports the end of its move.
        /// </summary>
        protected float showTime = 2f;

        protected FightManager _fightManager;

        void OnEnable()
        {
            // SpawnItem hides itself when its move ends, so each show brings the coins back and
            // their OnEnable throws them again.
            foreach (Transform child in transform)
            {
                if (child.GetComponent<SpawnItem>() != null)
                {
                    child.gameObject.SetActive(true);
                }
            }

            Pay();

            CancelInvoke("Done");
            Invoke("Done", showTime);
        }

        void Update()
        {
            // Value put into a pack that is already on screen (FightManager.DropCoins, DropGem or
            // DropSpart while the last drop is still shown) is paid as well. The courier pack
            // always holds the stage's courier value, so it pays only when it is shown.
            if (HoldsAnything() && !IsCourierPack())
            {
                Pay();
            }
        }

        /// <summary>
        /// Fills the pack with coin (and spart red power, a boss's drop) and shows it; a pack still
        /// on screen from the last drop is shown again, so it pays and bursts once more.
        /// </summary>
        public void DropCoinPack(CoinsCurrrency value, long spart = 0)
        {
            gameObject.SetActive(false);
            coin = value;
            part = spart;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the pack. The coins still on their way hide with it.
        /// </summary>
        public void Done()
        {
            CancelInvoke("Done");
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Pays what the pack holds and empties it. The courier pack (FightManager.flyPack) keeps
        /// its coin, which FightManager sets once per stage and shows before each courier's
        /// reward; the courier button counts and logs each courier.
        /// </summary>
        protected void Pay()
        {
            if (!HoldsAnything())
            {
                return;
            }

            if (coin != null && coin > new CoinsCurrrency(0))
            {
                GameManager.Instance.IncreaseCoin(coin);
            }
            if (part > 0)
            {
                GameManager.Instance.IncreasePart(part);
            }
            if (gem > 0)
            {
                GameManager.Instance.IncreaseGem(gem);
            }

            if (!IsCourierPack())
            {
                coin = new CoinsCurrrency(0);
                part = 0;
                gem = 0;
            }
        }

        protected bool HoldsAnything()
        {
            return (coin != null && coin > new CoinsCurrrency(0)) || part > 0 || gem > 0;
        }

        /// <summary>
        /// Only asked while the pack holds something, so an empty pack never looks for the fight;
        /// a pack outside a fight is never the courier's.
        /// </summary>
        protected bool IsCourierPack()
        {
            if (_fightManager == null)
            {
                _fightManager = FindObjectOfType<FightManager>();
            }
            return _fightManager != null && _fightManager.flyPack == this;
        }
    }
}
