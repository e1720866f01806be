using UnityEngine;

namespace Combo
{
    /// <summary>
    /// A heal (FightManager.HealAllTeam, Ratchet's ultimate): the ball flies to a hero's root bone
    /// and heals the hero by its amount when it gets there, then is destroyed.
    /// </summary>
    public class HealthBall : MonoBehaviour
    {
        /// <summary>
        /// Seconds the flight takes, whatever the distance.
        /// </summary>
        protected float flightTime = 0.5f;

        protected Transform _target;
        protected SpineController _member;
        protected CoinsCurrrency _amount;
        protected float _speed;

        public void Initialize(Transform target, SpineController member, CoinsCurrrency amount)
        {
            _target = target;
            _member = member;
            _amount = amount;
            _speed = Vector3.Distance(transform.position, target.position) / flightTime;
        }

        void Update()
        {
            if (_amount == null)
            {
                // Not initialized yet.
                return;
            }
            if (_target == null || _member == null)
            {
                // The hero was removed (pause, prestige) while the ball was flying.
                Destroy(gameObject);
                return;
            }

            transform.position = Vector3.MoveTowards(transform.position, _target.position, _speed * Time.deltaTime);

            if (Vector3.Distance(transform.position, _target.position) > 0.01f)
            {
                return;
            }

            // RegenHealth ignores a dead or dying hero and caps the heal at the missing health;
            // the member's saved health follows, as it does after a hit.
            _member._health.RegenHealth(_amount);
            _member.UpdateCurrentHealth(_member._health.currentHealth);
            _amount = null;
            Destroy(gameObject);
        }
    }
}
