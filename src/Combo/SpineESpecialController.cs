/*
 * Sets up one enemy in a fight slot as SpineEnemyController does, but adds a third model set for
 * special bosses. initCritter picks a model array from the fight manager's pattern ID and maps a
 * model index of 5 or more onto bossDecepticonModel by subtracting 5. It then activates that
 * model, fills health and lays out the health bar. SetupHealthUI runs the base layout and then
 * hides or moves parts for special bosses, reading the isSpecialBoss flag that initCritter sets
 * before calling it. Death also clears two animation tracks and asks the fight manager for the
 * next step.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;

namespace Combo
{
    public class SpineESpecialController : SpineEnemyController
    {
        public CritterSpineModel[] bossDecepticonModel;
        public bool isSpecialBoss;

        public override void initCritter(Enemy newStat, int modelIndex, int enemyIndex, FightManager manager,float time =0)
        {
            // Cleared first because SetupHealthUI reads it later in this call; without the reset,
            // a reused controller would keep a previous spawn's special layout.
            isSpecialBoss = false;
            _health = GetComponent<Health>();
            _shield = GetComponent<Shield>();
            ResetCharacter();
            this.stat = newStat;
            
            // Patterns 0 and 2 use models, and patterns 1 and 3 use models_1; any other ID leaves
            // currentModels as the last spawn set it.
            switch (manager.currrentPartternID)
            {
                case 0:
                    currentModels = this.models;
                    break;
                case 1:
                    currentModels = this.models_1;
                    break;
                case 2:
                    currentModels = this.models;
                    break;
                case 3:
                    currentModels = this.models_1;
                    break;
            }
            if (modelIndex >= 3)
            {
                isBoss = true;
                // Index 5 and up selects the special set, so 7 becomes bossDecepticonModel[2].
                // Indices 3 and 4 stay on the pattern's array as ordinary bosses.
                if (modelIndex >= 5)
                {
                   
                    currentModels = bossDecepticonModel;
                    modelIndex -= 5;
                    isSpecialBoss = true;

                }

            }
            else
            {
                // Only regular critters, index 0 to 2, get a random skin; modelSkin has keys just
                // for 0, 1 and 2, so bosses skip this lookup.
                currentModels[modelIndex].skin = modelSkin[modelIndex][Random.Range(0, modelSkin[modelIndex].Length)];
            }
            currentModels[modelIndex].gameObject.SetActive(true);
            model = currentModels[modelIndex].GetComponent<CritterSpineModel>();
            model.controller = this;
            slotIndex = enemyIndex;


            _fightManager = manager;
            _health.initHealth(stat._health, stat._health, model.GetComponent<AudioSource>());

            // For special bosses modelIndex is already reduced by 5, so SetupHealthUI switches on
            // the position within bossDecepticonModel.
            SetupHealthUI(modelIndex);
            if (time == 0)
            {
                gameObject.SetActive(true);
            }
            else
            {
                Invoke("ReadyToGo", time);
            }
            LookingForEnemy();

            // Slot 3 draws in front (order 5) and slot 4 furthest back (order 1); a slot outside 0
            // to 4 keeps the renderer's current order.
            switch (slotIndex)
            {
                case 0:
                    model.GetComponent<MeshRenderer>().sortingOrder = 3;
                    break;
                case 1:
                    model.GetComponent<MeshRenderer>().sortingOrder = 2;
                    break;
                case 2:
                    model.GetComponent<MeshRenderer>().sortingOrder = 4;
                    break;
                case 3:
                    model.GetComponent<MeshRenderer>().sortingOrder = 5;
                    break;
                case 4:
                    model.GetComponent<MeshRenderer>().sortingOrder = 1;
                    break;
            }
           
        }

        public override void SetupHealthUI(int modelIndex)
        {
            base.SetupHealthUI(modelIndex);

            if (isSpecialBoss)
            {

                // Special bosses show no shadow. Indices 0 to 4 also hide the health slider, while
                // 5 and 10 lift the bar 150 units above the root bone.
                healthUI.transform.Find("shadow").gameObject.SetActive(false);
                switch (modelIndex)
                {
                    case 0:
                        healthUI.transform.Find("HealthSlider").gameObject.SetActive(false);
                        break;
                    case 1:
                        healthUI.transform.Find("HealthSlider").gameObject.SetActive(false);
                        break;
                    case 2:
                        healthUI.transform.Find("HealthSlider").gameObject.SetActive(false);
                        break;
                    case 3:
                        healthUI.transform.Find("HealthSlider").gameObject.SetActive(false);
                        break;
                    case 4:
                        healthUI.transform.Find("HealthSlider").gameObject.SetActive(false);
                        break;
                    case 5:
                        healthUI.GetComponent<RectTransform>().localPosition = new Vector3(0f, 150f, 0f);
                        break;
                    case 6:
                        break;

                    case 7:
                        break;
                    case 8:
                        break;
                    case 9:
                        break;
                    case 10:
                        healthUI.GetComponent<RectTransform>().localPosition = new Vector3(0f, 150f, 0f);
                        break;

                }
            }
        }

        /// <summary>
        /// Runs only when health is at or below zero; otherwise it just logs. It also clears
        /// animation tracks 3 and 4 and calls CheckNext here, in addition to the call in OnDisable.
        /// </summary>
        public override void Death()
        {
            if (_health.currentHealth <= new CoinsCurrrency(0))
            {
                model.ClearAnimationOnTrack(3);
                model.ClearAnimationOnTrack(4);
                _currentState = State.Death;
                isNextStateDisable = true;
                // isBoss is cleared before reporting, so the controller counts as a regular enemy
                // until initCritter sets the flag again. The boss pack also receives stat._spart.
                if (isBoss)
                {
                    //boss
                    isBoss = false;
                    _fightManager.BossDeath();
                    BossCoin.DropCoinPack(stat._coin, stat._spart);
                }
                else
                {
                    EnemyCoin.DropCoinPack(stat._coin);
                }
                // Stops the half-second retry that LookingForEnemy schedules, so the dead enemy
                // stops searching for targets.
                CancelInvoke("LookingForEnemy");

                _fightManager.CheckNext();
            }
            else
            {
                Debug.Log(gameObject.name + "Why ");
            }
        }
    }
}
