/*
 * Turns screen presses into projectiles fired at the enemy nearest the press, and tracks the press
 * rate. Presses from the PressGesture handler and shots from the auto-tap coroutine both go
 * through TouchWeaponFire. That method fills the energy slider, may arm a shot with ten times the
 * damage, picks a target through the fight manager and spawns a PathedProjectile toward its root
 * bone. Update counts the presses from the last second to derive tapDps, and eases the slider back
 * down after a charged shot. A timed coin bonus adds a coin pack to each handled press, and Freeze
 * blocks firing.
 */
using System.Collections;
using System.Collections.Generic;
using TouchScript.Gestures;
using TouchScript.Hit;
using UnityEngine;
using UnityEngine.UI;


namespace Combo
{
    public class TouchWeapon : MonoBehaviour
    {
        public GameObject coinPackBonusPref;
        public Transform Container;

        public float Scale = 0.5f;

        public PathedProjectile Projectile;
        /// <summary>
        /// Base speed, scaled by distance in SpawnProjectile.
        /// </summary>
        public float Speed;

        public GameObject SpawnEffect;

        /// <summary>
        /// Replaced in Start by the touch weapon damage that GameManager holds.
        /// </summary>
        public CoinsCurrrency damage = new CoinsCurrrency(100);
        /// <summary>
        /// Reset to zero on each fire and set to ten times damage only on the charged shot.
        /// </summary>
        public CoinsCurrrency bonusDamage = new CoinsCurrrency(100);
        public CoinsCurrrency tapDps = new CoinsCurrrency(0);
        /// <summary>
        /// Number of handled presses within the last second, recounted every frame.
        /// </summary>
        [HideInInspector]
        public float tapsPerSecond;

        protected AudioSource tapAudio;
        protected CoinsCurrrency bonusCoin = new CoinsCurrrency(0);
        /// <summary>
        /// Time.timeSinceLevelLoad stamps of handled presses; Update removes the ones older than a
        /// second.
        /// </summary>
        protected List<float> taps = new List<float>();
        protected bool spawnCoin;
        protected bool isFreeze;

        public FightManager _fightManager;
        public Slider enegrySlider;
        [HideInInspector]
        public Transform Destination;
        public GameObject autoTapSpawnPoint;
        public Animator artifactAnim;
        public GameObject artifactCoin;
        public GameObject autoTapArtifact;
        public GameObject spawnCoinBonusPoint;
        public Transform coinCointainer;
        public delegate void OnTouch();
        /// <summary>
        /// Raised after each press that tappedHandler handles, but not for auto-taps.
        /// </summary>
        public OnTouch OnTouchToFire;

        protected SpineEnemyController enemyTarget;
        /// <summary>
        /// Counts fires while maxPower is set. Update eases the slider toward this count and resets
        /// it to 0 when the slider arrives.
        /// </summary>
        protected int tapped;
        protected bool maxPower = false;
        /// <summary>
        /// Armed when the slider fills, so the following fire becomes the charged shot.
        /// </summary>
        protected bool nextTapExplode;
        /// <summary>
        /// Seconds of auto-tap left; both auto-tap coroutines stop once it reaches zero.
        /// </summary>
        protected int autoTapTime = 0;

        /// <summary>
        /// Subscription is paired with OnDisable, so a disabled weapon ignores presses and is not
        /// subscribed twice when re-enabled.
        /// </summary>
        private void OnEnable()
        {
            GetComponent<PressGesture>().Pressed += tappedHandler;
        }

        private void OnDisable()
        {
            GetComponent<PressGesture>().Pressed -= tappedHandler;
        }

        private void Update()
        {
            // After a charged shot, the slider eases toward tapped at a rate of 5 per second
            // instead of staying full.
            if (maxPower == true)
            {
                enegrySlider.value = Mathf.Lerp(enegrySlider.value, tapped, 5f * Time.deltaTime);
            }
            // This check runs every frame. For example, slider 3.8 with tapped 3 floors to 3, so
            // the slider is set to 3, maxPower ends and tapped returns to 0.
            if (Mathf.FloorToInt(enegrySlider.value) == tapped)
            {
                enegrySlider.value = tapped;
                maxPower = false;
                tapped = 0;
            }
            // Drops taps older than one second so taps.Count is the rate over the last second.
            for (int i = taps.Count - 1; i >= 0; i--)
            {
                if (taps[i] <= Time.timeSinceLevelLoad - 1)
                {
                    taps.RemoveAt(i);
                }
            }

            tapsPerSecond = taps.Count;
            // With damage 100 and 4 handled presses in the last second, tapDps is 400. Auto-taps
            // are not counted.
            tapDps = damage * tapsPerSecond;
        
        }

        private void Start()
        {
            tapAudio = GetComponent<AudioSource>();
            this.damage = MoreMountains.Tools.PersistentSingleton<GameManager>.Instance.touchWeaponData.dmg;

            // Only the first TouchWeapon to start registers itself with GameManager.
            if (MoreMountains.Tools.PersistentSingleton<GameManager>.Instance.touchWeapon==null )
            {
                MoreMountains.Tools.PersistentSingleton<GameManager>.Instance.touchWeapon = this;
            }
        }


        private void tappedHandler(object sender, System.EventArgs e)
        {
            // The sender is the PressGesture subscribed in OnEnable, and the hit point of its
            // target is where the projectile starts.
            PressGesture gesture = sender as PressGesture;
            TouchHit hit;
            gesture.GetTargetHitResult(out hit);

            TouchWeaponFire(hit.Point);

            if (SpawnEffect != null)
            {
                GameObject effect = Instantiate(SpawnEffect, hit.Point, transform.rotation);
                effect.transform.parent = Container;
                effect.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            artifactAnim.SetTrigger("Shoot");

            // While the coin bonus runs, every handled press also drops a coin pack worth
            // bonusCoin.
            if (spawnCoin)
            {
                SpawnCoinBonus();
            }

            taps.Add(Time.timeSinceLevelLoad);
            if (OnTouchToFire == null) { return; }
            OnTouchToFire();
        }
        public virtual void SpawnProjectile(Vector3 hit)
        {

            // Needs enemyTarget, which TouchWeaponFire sets just before this call; the projectile
            // homes on that enemy's root bone.
            Destination = enemyTarget.model.GetRootBone();

            PathedProjectile clone = Instantiate(Projectile, hit, transform.rotation);
            clone.transform.parent = Container;
            clone.name = "touchProjectile";
            clone.transform.localScale = Vector3.one;

            // z is flattened to 0 before the distance is measured.
            Vector3 realTarget = new Vector3(Destination.position.x, Destination.position.y, 0);
            float dist = Vector3.Distance(hit, realTarget);
            // Speed is divided by distance, so near and far shots take similar time: Speed 10 over
            // a distance of 13 gives 10 × 6.5 / 13 = 5.
            float newSpeed = Speed * 6.5f / dist;
            bool isBonus = bonusDamage > new CoinsCurrrency(0) ? true : false;
            tapAudio.Play();
            // The damage sent includes bonusDamage, so a charged shot with damage 100 carries
            // 1100.
            clone.Initialize(Destination, enemyTarget, newSpeed, damage + bonusDamage, _fightManager, isBonus);
        }
        public void TouchWeaponFire(Vector3 hitPoint)
        {
            // Both presses and auto-taps pass through here, so a frozen weapon fires neither.
            if (isFreeze) { return; }
            // Each fire charges the slider by one, and the slider clamps at maxValue.
            enegrySlider.value++;
            bonusDamage = new CoinsCurrrency(0);
            // Order matters: bonusDamage is cleared first, then a shot armed on the previous fire
            // becomes the charged one, and only then is a full slider checked to arm the next.
            if (maxPower)
            {
                tapped++;
            }
            if (nextTapExplode)
            {
                maxPower = true;
                bonusDamage = damage * 10;
                nextTapExplode = false;
            }
            // With maxValue 10, the tenth fire fills the slider and arms nextTapExplode. The
            // eleventh carries ten times damage and sets maxPower, so Update drains the slider.
            if (enegrySlider.value == enegrySlider.maxValue && maxPower == false)
            {
                nextTapExplode = true;
            }

            // The target is the enemy nearest the hit point, and a projectile is spawned only if
            // that enemy has a model.
            enemyTarget = _fightManager.GetEnemyByNearestPoint(hitPoint);
            if (enemyTarget.model)
            {
                SpawnProjectile(hitPoint);

            }
        }

        /// <summary>
        /// Shows the auto-tap artifact at the preset spawn point, then fires from its position for
        /// tapTime seconds at tapRate shots per second.
        /// </summary>
        public void AutoTapStart( int tapTime, float tapRate)
        {
            autoTapArtifact.transform.position = autoTapSpawnPoint.transform.position;
            autoTapArtifact.SetActive(true);
            autoTapTime = tapTime;
            // A new start replaces a running one rather than firing beside it.
            StopAllCoroutines();
            StartCoroutine(AutoTap(tapRate));
            StartCoroutine(AutoTapCountDown());
        }
        /// <summary>
        /// Same as the overload above, but places the artifact at the given position.
        /// </summary>
        public void AutoTapStart(int tapTime, float tapRate,Vector3 spawnPosition)
        {
            autoTapArtifact.transform.position = spawnPosition;
            autoTapArtifact.SetActive(true);
            autoTapTime = tapTime;
            StopAllCoroutines();
            StartCoroutine(AutoTap(tapRate));
            StartCoroutine(AutoTapCountDown());
        }

        /// <summary>
        /// Counts autoTapTime down once per second, and AutoTap reads it to know when to stop.
        /// </summary>
        protected IEnumerator AutoTapCountDown()
        {
            while (autoTapTime > 0)
            {
                yield return new WaitForSeconds(1f);
                autoTapTime--;
            }
            yield return true;
        }

        protected IEnumerator AutoTap(float tapRate)
        {
            // Fires at once and then every 1/tapRate seconds: a tapRate of 4 gives a shot every
            // 0.25 s, about 20 over 5 seconds. Auto-taps bypass tappedHandler, so they add no tap
            // count and no coin pack.
            while (autoTapTime > 0)
            {
                autoTapArtifact.GetComponent<Animator>().SetTrigger("Shoot");
                TouchWeaponFire(autoTapArtifact.transform.position);
                yield return new WaitForSeconds(1f / tapRate);

            }
            autoTapArtifact.SetActive(false);
            yield return true;
        }

        public void StartSpawnCoins(float coinValueRate, float time)
        {
            // bonusCoin is the stage's coin pack times the rate, so a pack of 200 at rate 0.5
            // gives 100 per press.
            bonusCoin = _fightManager.GetCoinPackOfCurrentStage() * coinValueRate;
            Debug.Log("bonusCoin: " + _fightManager.GetCoinPackOfCurrentStage().GetFormatted() + " | " + coinValueRate + " | " + bonusCoin.GetFormatted());
            artifactCoin.SetActive(true);
            spawnCoin = true;
            // Ends the bonus after time seconds. A second start before then schedules another end,
            // and whichever end fires first stops the bonus.
            Invoke("DoneSpawnCoin", time);
        }

        public void DoneSpawnCoin()
        {
            bonusCoin = new CoinsCurrrency(0);

            spawnCoin = false;
            artifactCoin.SetActive(false);
        }

        public void SpawnCoinBonus()
        {
            GameObject coinPack = Instantiate(coinPackBonusPref, spawnCoinBonusPoint.transform.position, transform.rotation);
            coinPack.transform.SetParent(coinCointainer);
            // The pack is parented to coinCointainer before it is scaled, so the half scale is
            // local to that container.
            coinPack.GetComponent<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 0.5f);
            coinPack.GetComponent<CoinPackManager>().DropCoinPack(bonusCoin);
            artifactCoin.GetComponent<Animator>().SetTrigger("Shoot");

        }
        public void Freeze()
        {
            isFreeze = true;
        }
        public void UnFreeze()
        {
            isFreeze = false;
        }
        /// <summary>
        /// Draws a red editor line from the weapon to the last projectile destination.
        /// </summary>
        public virtual void OnDrawGizmos()
        {
            if (Destination == null)
                return;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, Destination.position);
        }
    }
}
