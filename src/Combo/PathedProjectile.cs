using UnityEngine;

namespace Combo
{
    /// <summary>
    /// A tap's shot (TouchWeapon.SpawnProjectile): it flies to the enemy's root bone, hits the
    /// enemy once when it gets there, then is destroyed.
    /// </summary>
    public class PathedProjectile : MonoBehaviour
    {
        protected Transform _destination;
        protected SpineEnemyController _enemy;
        protected float _speed;
        protected CoinsCurrrency _damage;

        /// <summary>
        /// speed is in units per second. damage already holds the explode tap's bonus (isBonus
        /// only tells that it does), and SpineEnemyController.TakeDamage takes the damage alone
        /// and reports the lost health to its own fight manager, so neither isBonus nor
        /// fightManager changes the hit.
        /// </summary>
        public void Initialize(Transform destination, SpineEnemyController enemy, float speed, CoinsCurrrency damage, FightManager fightManager, bool isBonus)
        {
            _destination = destination;
            _enemy = enemy;
            _speed = speed;
            _damage = damage;
        }

        void Update()
        {
            if (_enemy == null)
            {
                // Not initialized yet.
                return;
            }
            if (_destination == null)
            {
                // The target's bone is gone, so there is nothing left to hit.
                Destroy(gameObject);
                return;
            }

            transform.position = Vector3.MoveTowards(transform.position, _destination.position, _speed * Time.deltaTime);

            // MoveTowards lands exactly on the target once it is within one step.
            if (Vector3.Distance(transform.position, _destination.position) > 0.01f)
            {
                return;
            }

            // An enemy that died or left meanwhile ignores the hit (TakeDamage returns false).
            _enemy.TakeDamage(_damage);
            _enemy = null;
            Destroy(gameObject);
        }
    }
}
