/*
 * Drives an upgrade panel with three kinds of purchase: hero level steps per slot, touch-weapon
 * level steps, and one-off milestone bonuses unlocked every five stages. The state lives on
 * PersistentSingleton<GameManager>: owned heroes in currentMember, the full roster in teamMember,
 * coins, touchWeaponData, lastMainUpdateCost and singleModeData["mainUpdatePoint"]. Only the
 * pending milestone list and the notify flags are kept here. Each purchase checks its price
 * against coins, deducts it and stores it as the base for the next price, then scales stats,
 * pushes them to the FightManager and redraws. Start must cache a slot's widgets through
 * InitButtonUpdateHeroByIndex before updateBtnUpdateHeroByIndex reads them, and Update redraws
 * everything each frame so affordability follows the coin count.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using MoreMountains.Tools;
using System;

namespace Combo
{
    /* Component: Update Manager
     * ============================================
     * Update nang cap nhan vat, ngọc
     * ==============================================
     * */
    public class UpdateManager : MonoBehaviour
    {
        //---------------------------------- N.1 Variable --------------------------------
        #region Variable

        public FightManager _fightManager;

        // Toolbox

        public Button mainBtn;
        /// <summary>
        /// One holder per hero slot, indexed by slot. InitButtonUpdateHeroByIndex looks up its
        /// children by name, and an index equal to the array length is treated as "no slot" and
        /// skipped.
        /// </summary>
        public Transform[] heroBtnHolder;
        public Transform ringBtn;

        // Main update

        [HideInInspector]
        public List<int> mainUpdatePoint = new List<int>();

        // Notify
        [HideInInspector]
        public bool isNotifyUpgrade = false;
        /// <summary>
        /// Hire price for the next slot, indexed in NotifyCheck by the current owned count, so
        /// entry 0 is the first hero. It is turned into CoinsCurrrency through its string form.
        /// </summary>
        protected long[] newHeroCostBySlot = new long[] { 50, 5000, 100000, 20000000, 50000000000 };
        /// <summary>
        /// One flag per slot key 0 to 4. It is set when a hero reaches sub-step 5, so the next
        /// click is the large jump, and cleared after that jump. NotifyCheck loops over 0..Count-1,
        /// so the keys must stay contiguous from 0.
        /// </summary>
        protected Dictionary<int, bool> isHeroNeedNotify = new Dictionary<int, bool>() { { 0, false }, { 1, false }, { 2, false }, { 3, false }, { 4, false } };
        /// <summary>
        /// Set when the weapon reaches sub-level 10, so its next purchase is a full level-up, and
        /// cleared after that level-up.
        /// </summary>
        protected bool isArtifactNeedNotify = false;
        /// <summary>
        /// Set when a milestone is queued, and cleared when the queue empties in MainUpdate.
        /// </summary>
        protected bool isMainNeedNotify = false;

        /// <summary>
        /// Percent bonuses per milestone kind. MainUpdate and GetMainUpdateText index them by the
        /// number of completed health/attack/weapon cycles and clamp to the last entry.
        /// </summary>
        protected Dictionary<string, int[]> MainUpdateType = new Dictionary<string, int[]>()
        {
            {"HeroHealth"   , new int[]{ 50, 100, 150, 200, 250, 300, 400, 500, 600}},
            {"HeroAtt"      , new int[]{ 50, 100, 150, 200, 250, 300, 400, 500, 600}},
            {"RingAtt"      , new int[]{ 50, 150, 200, 250, 300, 400, 500, 1000}},

            {"HeroSkill"    , new int[]{ 1, 2, 2 ,2 ,2 ,2 , 2, 3 , 3, 3}},
        };

        /// <summary>
        /// Holds the per-slot widget arrays filled by InitButtonUpdateHeroByIndex, plus the weapon
        /// and milestone widgets read directly.
        /// </summary>
        public HeroUpdateObjets _heroUpdateObjs;

        /// <summary>
        /// Starting price per slot, used while that slot's lastUpdateCost is zero or less. The
        /// first step multiplies it, for example slot 1 gives 1150 times 1.5.
        /// </summary>
        int[] heroLevelUpdateCosts = new int[] { 10, 1150, 113000, 11000000, 1080000000 };

        /// <summary>
        /// Cost text colour when the player cannot afford the purchase.
        /// </summary>
        protected Color unActiveColor = new Color32(183, 32, 32, 255);
        /// <summary>
        /// Cost text colour when the coins cover the price.
        /// </summary>
        protected Color activeColor = new Color32(140, 101, 59, 255);

        #endregion

        //---------------------------------- N.2 Function --------------------------------
        #region Function
        void OnDisable()
        {
        }

        /// <summary>
        /// Redraws every owned slot plus one locked preview slot at index currentMember.Count, then
        /// the weapon block and the milestone text. Update calls this every frame.
        /// </summary>
        public virtual void UpdateAllButtonFollowCoin()
        {
            // The loop runs Count + 1 times. The extra pass draws the next unowned hero from
            // teamMember, so teamMember needs an entry at that index unless it equals
            // heroBtnHolder.Length.
            for (int i = 0; i <= PersistentSingleton<GameManager>.Instance.currentMember.Count; i++)
            {
                if (i == PersistentSingleton<GameManager>.Instance.currentMember.Count)
                {
                    // Lock mode shows teamMember stats scaled by the slot rate and disables the
                    // level button.
                    updateBtnUpdateHeroByIndex(i, true);
                }
                else
                {
                    updateBtnUpdateHeroByIndex(i);
                }

            }
            // The weapon block is redrawn here too, so its cost colour tracks coins.
            UpdateBtnRing();

            InitGetNewHeroBtn();
            // This returns at once while no milestone is pending, so the locked title set by
            // UpdateMainBlock stays.
            GetMainUpdateText();
        }

        /// <summary>
        /// Caches widgets for owned slots and the preview slot, then rebuilds the pending milestone
        /// list from the current stage and the last claimed milestone.
        /// </summary>
        void Start()
        {

            // Owned slots first, then the preview slot. Widgets must be cached here before Update
            // starts calling updateBtnUpdateHeroByIndex.
            for (int i = 0; i <= PersistentSingleton<GameManager>.Instance.currentMember.Count; i++)
            {
                if (i == PersistentSingleton<GameManager>.Instance.currentMember.Count)
                {
                    InitButtonUpdateHeroByIndex(i, true);
                }
                else
                {
                    InitButtonUpdateHeroByIndex(i);
                }
            }
            UpdateBtnRing();

            // Mainupdate
            int totalUndoMainUpdate = Mathf.FloorToInt(_fightManager.currentStage / 5);

            // Example: stage 23 with saved point 10 gives 4 milestones, and 20 > 10 rebuilds the
            // list. AddMainUpdatePoint then rejects 5 and 10 and keeps 15 and 20.
            if (totalUndoMainUpdate * 5 > PersistentSingleton<GameManager>.Instance.singleModeData["mainUpdatePoint"])
            {
                // The list is cleared first so it holds only milestones derived from this stage.
                mainUpdatePoint = new List<int>();

                for (int i = 1; i <= totalUndoMainUpdate; i++)
                {
                    AddMainUpdatePoint(i * 5);
                }

                // At least one milestone, the highest one, passed the comparison, so the block
                // opens unlocked.
                UpdateMainBlock(false);
            }
            else
            {
                // Every milestone up to this stage is already claimed, so the block shows progress
                // toward the next one.
                UpdateMainBlock(true);
            }

            InitGetNewHeroBtn();
        }
        /// <summary>
        /// Sets the milestone block's lock state from whether the queue is empty, then redraws
        /// everything. Both run every frame, so the panel follows coin changes without events.
        /// </summary>
        void Update()
        {
            if (mainUpdatePoint.Count > 0)
            {
                UpdateMainBlock(false);
            }
            else
            {
                UpdateMainBlock(true);
            }

            UpdateAllButtonFollowCoin();
        }
        /// <summary>
        /// Opening the panel activates it and turns off the touch weapon's BoxCollider2D. If the
        /// panel is already active, it only turns the collider back on and leaves the panel as it
        /// is.
        /// </summary>
        public void UpdateHeroPanel()
        {
            if (this.gameObject.activeSelf == true)
            {
                PersistentSingleton<GameManager>.Instance.touchWeapon.GetComponent<BoxCollider2D>().enabled = true;
            }
            else
            {
                this.gameObject.SetActive(true);
                PersistentSingleton<GameManager>.Instance.touchWeapon.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        /// <summary>
        /// Queues a milestone stage only if it is above the last claimed one in singleModeData. It
        /// is not checked against entries already in the list.
        /// </summary>
        public void AddMainUpdatePoint(int state)
        {
            if (state > PersistentSingleton<GameManager>.Instance.singleModeData["mainUpdatePoint"])
            {
                // Once queued, the notify flag is set and the milestone button becomes clickable.
                // GetMainUpdateText may disable the button again if coins fall short.
                mainUpdatePoint.Add(state);
                isMainNeedNotify = true;
                if (mainBtn.interactable == false)
                {
                    mainBtn.interactable = true;
                }
            }
        }
        /// <summary>
        /// Appends the matching teamMember entry to currentMember, so slots fill in hire order
        /// whatever the hero. The slot rate is applied to the new member, it is handed to the
        /// FightManager, and the buttons are redrawn.
        /// </summary>
        public void AddNewHero(string name)
        {
            switch (name)
            {
                case ("Optimus"):
                    PersistentSingleton<GameManager>.Instance.currentMember.Add(PersistentSingleton<GameManager>.Instance.teamMember[0]);
                    break;
                case ("BumbleBee"):
                    PersistentSingleton<GameManager>.Instance.currentMember.Add(PersistentSingleton<GameManager>.Instance.teamMember[1]);
                    break;
                case ("BulkHead"):
                    PersistentSingleton<GameManager>.Instance.currentMember.Add(PersistentSingleton<GameManager>.Instance.teamMember[2]);
                    break;
                case ("Ratchet"):
                    PersistentSingleton<GameManager>.Instance.currentMember.Add(PersistentSingleton<GameManager>.Instance.teamMember[3]);
                    break;
                case ("Magnus"):
                    PersistentSingleton<GameManager>.Instance.currentMember.Add(PersistentSingleton<GameManager>.Instance.teamMember[4]);
                    break;
            }

            // The new member is always the last element, so its slot is Count - 1.
            int memberSlot = PersistentSingleton<GameManager>.Instance.currentMember.Count - 1;
            // The slot multiplier is applied once at hire time. Later level steps build on the
            // scaled stats.
            UpdateStatBySlot(memberSlot);
            _fightManager.AddNewMember(memberSlot, PersistentSingleton<GameManager>.Instance.currentMember[memberSlot]);


            // Redraws the newly owned slot in unlocked mode, replacing its earlier preview.
            updateBtnUpdateHeroByIndex(memberSlot);
            // This locks the next slot as the new preview. When memberSlot + 1 equals
            // heroBtnHolder.Length, there is no preview slot left and nothing is drawn.
            InitButtonUpdateHeroByIndex(memberSlot + 1, true);
        }

        /// <summary>
        /// Multiplies health, current health and attack by this slot's rate, for example a rate of
        /// 2 turns attack 10 into 20. Calling it again compounds the rate.
        /// </summary>
        public void UpdateStatBySlot(int slotIndex)
        {
            PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._health *= (float)PersistentSingleton<GameManager>.Instance.SlotStatRate[slotIndex];
            PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._currentHealth *= (float)PersistentSingleton<GameManager>.Instance.SlotStatRate[slotIndex];
            PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._attack *= (float)PersistentSingleton<GameManager>.Instance.SlotStatRate[slotIndex];
        }

        /// <summary>
        /// Claims the first queued milestone. It pays the price, applies the percent bonus for that
        /// milestone's kind, records the milestone as claimed and dequeues it. With an empty queue,
        /// indexing mainUpdatePoint[0] throws.
        /// </summary>
        public void MainUpdate()
        {
            int updateValueByUpdatePoint = mainUpdatePoint[0];

            // The division is between ints, so the ceiling sees a whole number. Milestone 15 gives
            // ordinal 3.
            int SeriesIndex = Mathf.CeilToInt(updateValueByUpdatePoint / 5);


            // Milestones cycle through health, attack and weapon in that order. The array index is
            // the number of completed cycles. For example, ordinal 3 gives index 0, ordinal 4
            // gives index 1, and ordinal 6 gives index 1. Past the end of a bonus array the last
            // bonus repeats.
            int EachArrayIndex = 0;
            if (SeriesIndex % 3 == 0)
            {
                EachArrayIndex = (SeriesIndex / 3) - 1;
            }
            else
            {
                // Example: ordinal 7 gives 7 / 3 = 2, which means the third health bonus.
                EachArrayIndex = Mathf.FloorToInt(SeriesIndex / 3);
            }



            CoinsCurrrency totalUpdateCost = GetMainUpdateCost();

            // If coins are short, it logs and returns before anything is charged, and the
            // milestone stays queued.
            if (totalUpdateCost > PersistentSingleton<GameManager>.Instance.GetCurrentCoin())
            {
                Debug.Log("ko du tien");
                return;
            }

            PersistentSingleton<GameManager>.Instance.DecreaseCoin(totalUpdateCost);

            // The stored price is the base GetMainUpdateCost multiplies for the next milestone.
            PersistentSingleton<GameManager>.Instance.lastMainUpdateCost = totalUpdateCost;

            // This folds the ordinal into 1, 2 or 3, for example 7 becomes 4 and then 1. Kind 1 is
            // health, kind 2 attack and kind 3 weapon.
            while (SeriesIndex > 3)
            {
                SeriesIndex -= 3;
            }
            float updateValue = 0;
            switch (SeriesIndex)
            {
                case 1:
                    // Example: table index 1 gives 100, so health is multiplied by (100 + 100) /
                    // 100 = 2. updateValue is a float, so the division is not truncated.
                    updateValue = MainUpdateType["HeroHealth"][Mathf.Min(EachArrayIndex, MainUpdateType["HeroHealth"].Length - 1)];


                    // The bonus goes to the whole roster in teamMember, including heroes not yet
                    // hired. Only _health changes, not _currentHealth.
                    foreach (var member in PersistentSingleton<GameManager>.Instance.teamMember)
                    {
                        if (member != null)
                        {
                            member._health *= (100 + updateValue) / 100;

                        }
                    }
                    // Pushes the changed stats to the fighting units.
                    _fightManager.UpdateMemberStat();
                    break;
                case 2:
                    updateValue = MainUpdateType["HeroAtt"][Mathf.Min(EachArrayIndex, MainUpdateType["HeroAtt"].Length - 1)];
                    foreach (var member in PersistentSingleton<GameManager>.Instance.teamMember)
                    {
                        if (member != null)
                        {
                            member._attack *= (100 + updateValue) / 100;

                        }
                    }
                    _fightManager.UpdateMemberStat();

                    break;
                case 3:
                    updateValue = MainUpdateType["RingAtt"][Mathf.Min(EachArrayIndex, MainUpdateType["RingAtt"].Length - 1)];

                    // Scales the live weapon damage, then copies it into touchWeaponData.
                    // UpdateRingLevel copies in the opposite direction.
                    PersistentSingleton<GameManager>.Instance.touchWeapon.damage *= (100 + updateValue) / 100;
                    PersistentSingleton<GameManager>.Instance.touchWeaponData.dmg = PersistentSingleton<GameManager>.Instance.touchWeapon.damage;

                    break;
            }

            // Stores the milestone as the last claimed one. AddMainUpdatePoint and the locked
            // title in UpdateMainBlock compare against this value.
            PersistentSingleton<GameManager>.Instance.singleModeData["mainUpdatePoint"] = mainUpdatePoint[0];

            mainUpdatePoint.RemoveAt(0);

            // With no more milestones the block locks and the notify flag clears. Otherwise the
            // title and cost move to the next milestone.
            if (mainUpdatePoint.Count == 0)
            {
                UpdateMainBlock(true);
                isMainNeedNotify = false;
            }
            else
            {
                GetMainUpdateText();
            }
        }
        /// <summary>
        /// A hero's _level is a float: the whole part is the level and the tenths are sub-steps.
        /// Each click adds 0.1. Clicks reaching sub-steps 1 to 5 multiply attack and health by 1.3.
        /// The next click, for example 1.5 to 1.6, multiplies by 6 (by 5 for slot 0's first jump)
        /// and rounds the level up to the next whole number.
        /// </summary>
        public virtual void UpdateHeroLevel(int slotIndex)
        {
            float changeStatRateNormal = 1.3f;
            float changeStatRateBoss = 6f;


            float curUpdateLevel = PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level;

            curUpdateLevel += 0.1f;

            // Float steps of 0.1 drift, for example 1.3 - 1 can come out as 0.2999…, so this
            // fraction is rounded to whole tenths before it is compared.
            float subStep = curUpdateLevel - Mathf.FloorToInt(curUpdateLevel);

            // The price comes from the level before this click, with the same +0.1 applied in the
            // cost method.
            CoinsCurrrency totalUpdateCost = GetHeroNextLevelUpCostBySlot(slotIndex);

            if (totalUpdateCost > PersistentSingleton<GameManager>.Instance.GetCurrentCoin())
            {
                Debug.Log("ko du tien");
                return;
            }

            // The paid price is saved before the deduction, because the next price multiplies it.
            PersistentSingleton<GameManager>.Instance.currentMember[slotIndex].lastUpdateCost = totalUpdateCost;

            PersistentSingleton<GameManager>.Instance.DecreaseCoin(totalUpdateCost);


            subStep = Mathf.Round(subStep * 10);

            // The new level is written first. In the jump branch it is overwritten with its
            // ceiling.
            PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level = curUpdateLevel;
            if (subStep <= 5)
            {
                PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._attack =
                    PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._attack * changeStatRateNormal;

                PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._health =
                    PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._health * changeStatRateNormal;
                // At sub-step 5 the next click is the big jump, so the slot is flagged for
                // NotifyCheck.
                if (subStep == 5)
                {
                    isHeroNeedNotify[slotIndex] = true;
                }
            }
            else
            {

                // Only slot 0's jump from level 1 (1.6 < 2.1) uses the factor 5.
                if (slotIndex == 0 && curUpdateLevel < 2.1)
                {
                    changeStatRateBoss = 5;
                }


                PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._attack =
                    PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._attack * changeStatRateBoss;
                PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._health =
                    PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._health * changeStatRateBoss;

                // Example: 1.6 becomes 2. This puts the sub-step back at 0 for the next cycle.
                PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level =
                    curUpdateLevel = Mathf.CeilToInt(curUpdateLevel);
                // The fighting hero is told about a whole-level gain only on the jump, not on
                // sub-steps.
                _fightManager.memberCritter[slotIndex].Hero.LevelUp();

                isHeroNeedNotify[slotIndex] = false;
            }

            // Pushes the new stats to the fighting unit, then redraws this slot.
            _fightManager.UpdateMemberStatBySlot(slotIndex);

            updateBtnUpdateHeroByIndex(slotIndex);
        }

        /// <summary>
        /// Caches the slot's child widgets into the _heroUpdateObjs arrays by child name, then
        /// draws the slot. Transform.Find returns null for a missing name, and the GetComponent
        /// call after it then throws.
        /// </summary>
        public virtual void InitButtonUpdateHeroByIndex(int slotIndex, bool isLock = false)
        {
            // An index equal to the holder count is the preview slot past the last hero.
            if (slotIndex == heroBtnHolder.Length) return;

            _heroUpdateObjs.LevelBtn[slotIndex] = heroBtnHolder[slotIndex].Find("LevelUgrade").GetComponent<Button>();

            _heroUpdateObjs.secondLevel[slotIndex] = heroBtnHolder[slotIndex].Find("SecondLevel").GetComponent<Slider>();

            _heroUpdateObjs.currentSecondLevel[slotIndex] = _heroUpdateObjs.secondLevel[slotIndex].transform.Find("CurrentSecondLevel").GetComponent<Text>();

            _heroUpdateObjs.heroLevelUpCost[slotIndex] = _heroUpdateObjs.LevelBtn[slotIndex].transform.Find("Cost").GetComponent<Text>();

            _heroUpdateObjs.heroLevelUpDmg[slotIndex] = _heroUpdateObjs.LevelBtn[slotIndex].transform.Find("Dmg").GetComponent<Text>();

            _heroUpdateObjs.SkillBtn[slotIndex] = heroBtnHolder[slotIndex].Find("SkillUpgrade").GetComponent<Toggle>();

            // The description panel is a sibling of the holder, found by a name that ends in the
            // slot index in parentheses.
            _heroUpdateObjs.heroDes[slotIndex] = heroBtnHolder[slotIndex].parent.Find("HeroDes (" + slotIndex + ")");

            _heroUpdateObjs.heroDes_curLevel[slotIndex] = _heroUpdateObjs.heroDes[slotIndex].Find("cur_level");
            _heroUpdateObjs.heroDes_nextLevel[slotIndex] = _heroUpdateObjs.heroDes[slotIndex].Find("next_level");
            _heroUpdateObjs.heroDes_curLevel_skill[slotIndex] = _heroUpdateObjs.heroDes_curLevel[slotIndex].Find("skill").GetComponent<Text>();
            _heroUpdateObjs.heroDes_nextLevel_skill[slotIndex] = _heroUpdateObjs.heroDes_nextLevel[slotIndex].Find("skill").GetComponent<Text>();

            _heroUpdateObjs.LevelBtnLock[slotIndex] = _heroUpdateObjs.LevelBtn[slotIndex].transform.Find("Lock").gameObject;

            _heroUpdateObjs.CurrentAtt[slotIndex] = heroBtnHolder[slotIndex].Find("CurrentAtt").GetComponent<Text>();

            _heroUpdateObjs.CurrentHp[slotIndex] = heroBtnHolder[slotIndex].Find("CurrentHp").GetComponent<Text>();


            _heroUpdateObjs.Level[slotIndex] = heroBtnHolder[slotIndex].Find("Level").GetComponent<Text>();


            //Details

            _heroUpdateObjs.heroDes_curLevel_dmg[slotIndex] = _heroUpdateObjs.heroDes_curLevel[slotIndex].Find("dmg").GetComponent<Text>();

            _heroUpdateObjs.heroDes_curLevel_hp[slotIndex] = _heroUpdateObjs.heroDes_curLevel[slotIndex].Find("hp").GetComponent<Text>();

            _heroUpdateObjs.heroDes_nextLevel_dmg[slotIndex] = _heroUpdateObjs.heroDes_nextLevel[slotIndex].Find("dmg").GetComponent<Text>();

            _heroUpdateObjs.heroDes_nextLevel_hp[slotIndex] = _heroUpdateObjs.heroDes_nextLevel[slotIndex].Find("hp").GetComponent<Text>();



            // Draws once now, so the slot is filled before the first Update.
            updateBtnUpdateHeroByIndex(slotIndex, isLock);

        }
        /// <summary>
        /// Fills one slot's widgets from the cached references, which InitButtonUpdateHeroByIndex
        /// must have set for this index. Locked mode previews the teamMember entry. Unlocked mode
        /// shows the owned member's cost, gain, sub-step, stats and skill text, and enables the
        /// button only when it is affordable and the level is below 10.
        /// </summary>
        public virtual void updateBtnUpdateHeroByIndex(int slotIndex, bool isLock = false)
        {
            if (slotIndex == heroBtnHolder.Length) return;

            heroBtnHolder[slotIndex].gameObject.SetActive(true);
            Button LevelBtn = _heroUpdateObjs.LevelBtn[slotIndex];

            Slider secondLevel = _heroUpdateObjs.secondLevel[slotIndex];

            Text heroLevelUpCost = _heroUpdateObjs.heroLevelUpCost[slotIndex];

            Text heroLevelUpDmg = _heroUpdateObjs.heroLevelUpDmg[slotIndex];

            Toggle SkillBtn = _heroUpdateObjs.SkillBtn[slotIndex];

            Transform heroDes = _heroUpdateObjs.heroDes[slotIndex];

            // The description is only shown here, never hidden.
            if (SkillBtn.isOn)
            {
                heroDes.gameObject.SetActive(true);

            }

            Transform heroDes_curLevel = _heroUpdateObjs.heroDes_curLevel[slotIndex];

            Transform heroDes_nextLevel = _heroUpdateObjs.heroDes_nextLevel[slotIndex];

            // Copies of the current skill texts. They are written back unchanged at the end unless
            // the skill list supplies new ones.
            string heroDes_curLevel_skill = _heroUpdateObjs.heroDes_curLevel_skill[slotIndex].text;

            string heroDes_nextLevel_skill = _heroUpdateObjs.heroDes_nextLevel_skill[slotIndex].text;
            if (isLock)
            {
                _heroUpdateObjs.LevelBtnLock[slotIndex].SetActive(true);

                // The slider shows sub-steps 0 to 5 as the rounded tenths, for example level 3.4
                // shows 4.
                secondLevel.value = Mathf.Round((PersistentSingleton<GameManager>.Instance.teamMember[slotIndex]._level - Mathf.FloorToInt(PersistentSingleton<GameManager>.Instance.teamMember[slotIndex]._level)) * 10);

                _heroUpdateObjs.currentSecondLevel[slotIndex].text = (secondLevel.value).ToString();

                // teamMember stats don't hold the slot rate until hire, so the preview multiplies
                // it in.
                _heroUpdateObjs.CurrentAtt[slotIndex].text = (PersistentSingleton<GameManager>.Instance.teamMember[slotIndex]._attack * (float)PersistentSingleton<GameManager>.Instance.SlotStatRate[slotIndex]).GetFormatted();

                _heroUpdateObjs.CurrentHp[slotIndex].text = (PersistentSingleton<GameManager>.Instance.teamMember[slotIndex]._health * (float)PersistentSingleton<GameManager>.Instance.SlotStatRate[slotIndex]).GetFormatted();

                _heroUpdateObjs.Level[slotIndex].text = Mathf.FloorToInt(PersistentSingleton<GameManager>.Instance.teamMember[slotIndex]._level).ToString();

                LevelBtn.interactable = false;
            }
            else
            {
                _heroUpdateObjs.LevelBtnLock[slotIndex].SetActive(false);


                heroLevelUpCost.text = GetHeroNextLevelUpCostBySlot(slotIndex).GetFormatted();

                // Shows the gain: next attack minus current, for example 100 times 1.3 gives
                // "+30".
                heroLevelUpDmg.text = "+" + (GetHeroNextLevelUpDmgBySlot(slotIndex)[0] - PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._attack).GetFormatted();
                secondLevel.value = Mathf.Round((PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level - Mathf.FloorToInt(PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level)) * 10);

                _heroUpdateObjs.currentSecondLevel[slotIndex].text = (secondLevel.value).ToString();

                _heroUpdateObjs.CurrentAtt[slotIndex].text = PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._attack.GetFormatted();

                _heroUpdateObjs.CurrentHp[slotIndex].text = PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._health.GetFormatted();

                _heroUpdateObjs.Level[slotIndex].text = Mathf.FloorToInt(PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level).ToString();



                if (GetHeroNextLevelUpCostBySlot(slotIndex) <= PersistentSingleton<GameManager>.Instance.GetCurrentCoin())
                {
                    LevelBtn.interactable = true;
                    heroLevelUpCost.color = activeColor;
                }
                else
                {
                    LevelBtn.interactable = false;
                    heroLevelUpCost.color = unActiveColor;
                }
                // This runs after the affordability check, so at level 10 the button stays
                // disabled even when the player can afford the price.
                if (PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level >= 10)
                {
                    LevelBtn.interactable = false;
                    _heroUpdateObjs.heroLevelUpCost[slotIndex].gameObject.SetActive(false);
                    heroLevelUpDmg.text = "MAX LEVEL";
                }

                // The skill text is indexed by whole level minus 1 for the current level and by
                // whole level for the next level; at the top level there is no next entry and the
                // next-level text is left as it is.
                if (_fightManager.memberCritter[slotIndex].Hero.skillDesList.Count > 0)
                {
                    heroDes_curLevel_skill = _fightManager.memberCritter[slotIndex].Hero.skillDesList[Mathf.FloorToInt(PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level) - 1][1];
                    if (_fightManager.memberCritter[slotIndex].Hero.skillDesList.ContainsKey(Mathf.FloorToInt(PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level)))
                        heroDes_nextLevel_skill = _fightManager.memberCritter[slotIndex].Hero.skillDesList[Mathf.FloorToInt(PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level)][1];
                }
            }
            // The description reuses the formatted stat texts just set, so a locked preview
            // includes the slot rate.
            _heroUpdateObjs.heroDes_curLevel_dmg[slotIndex].text = "Dmg: <color=#e48f48>" + _heroUpdateObjs.CurrentAtt[slotIndex].text + "</color>";
            _heroUpdateObjs.heroDes_curLevel_hp[slotIndex].text = "Hp: <color=#e48f48>" + _heroUpdateObjs.CurrentHp[slotIndex].text + "</color>";
            _heroUpdateObjs.heroDes_curLevel_skill[slotIndex].text = heroDes_curLevel_skill;


            // A locked slot's next-level stats come from teamMember, so they get the slot rate
            // that an owned hero's stats already hold.
            _heroUpdateObjs.heroDes_nextLevel_dmg[slotIndex].text = "Dmg: <color=#e48f48>" + (GetHeroNextLevelUpDmgBySlot(slotIndex)[0] * (isLock ? (float)PersistentSingleton<GameManager>.Instance.SlotStatRate[slotIndex] : 1f)).GetFormatted() + "</color>";
            _heroUpdateObjs.heroDes_nextLevel_hp[slotIndex].text = "Hp: <color=#e48f48>" + (GetHeroNextLevelUpDmgBySlot(slotIndex)[1] * (isLock ? (float)PersistentSingleton<GameManager>.Instance.SlotStatRate[slotIndex] : 1f)).GetFormatted() + "</color>";

            _heroUpdateObjs.heroDes_nextLevel_skill[slotIndex].text = heroDes_nextLevel_skill;
        }
        /// <summary>
        /// The price is the last paid hero price times 1.5 for sub-steps 1 to 5 and times 3.5 for
        /// the jump. Slot 0 uses 2 and 4.5 below level 2. Before any purchase the slot's base from
        /// heroLevelUpdateCosts replaces the last price. It reads currentMember, so the slot must
        /// be owned.
        /// </summary>
        public CoinsCurrrency GetHeroNextLevelUpCostBySlot(int slotIndex)
        {

            float changeStatRate = 1.5f;
            float changeStatRateBoss = 3.5f;


            CoinsCurrrency lastCost = PersistentSingleton<GameManager>.Instance.currentMember[slotIndex].lastUpdateCost;
            lastCost = lastCost <= new CoinsCurrrency(0) ? new CoinsCurrrency(heroLevelUpdateCosts[slotIndex]) : lastCost;

            float curUpdateLevel = PersistentSingleton<GameManager>.Instance.currentMember[slotIndex]._level;

            curUpdateLevel = curUpdateLevel + 0.1f;

            // Rounded for the same float reason as in UpdateHeroLevel, so the cost and the
            // purchase pick the same branch.
            float subStep = Mathf.Round((curUpdateLevel - Mathf.FloorToInt(curUpdateLevel)) * 10);

            CoinsCurrrency totalUpdateCost = lastCost;

            if (subStep <= 5)
            {
                // Applies to slot 0 sub-steps 1.1 to 1.5 only.
                if (slotIndex == 0 && curUpdateLevel < 2)
                {
                    changeStatRate = 2;
                }


                totalUpdateCost = lastCost * changeStatRate;
            }
            else
            {
                // Applies to slot 0's first jump at 1.6 only.
                if (slotIndex == 0 && curUpdateLevel < 2.1)
                {
                    changeStatRateBoss = 4.5f;
                }
                totalUpdateCost = lastCost * changeStatRateBoss;
            }


            return totalUpdateCost;
        }
        /// <summary>
        /// This returns {attack, health} after the next click, with the factors UpdateHeroLevel
        /// applies. An unhired slot falls back to its teamMember entry so the locked preview can
        /// use it.
        /// </summary>
        public virtual CoinsCurrrency[] GetHeroNextLevelUpDmgBySlot(int slotIndex)
        {
            Member holderMember = new Member();
            if (PersistentSingleton<GameManager>.Instance.currentMember.Count > slotIndex)
            {
                holderMember = PersistentSingleton<GameManager>.Instance.currentMember[slotIndex];
            }
            else
            {
                holderMember = PersistentSingleton<GameManager>.Instance.teamMember[slotIndex];
            }

            float changeStatRateNormal = 1.3f;
            float changeStatRateBoss = 6f;
            float curUpdateLevel = holderMember._level;

            curUpdateLevel = curUpdateLevel + 0.1f;
            // Rounded to whole tenths as in UpdateHeroLevel, so float error near sub-step 5
            // doesn't pick the other branch.
            float subStep = Mathf.Round((curUpdateLevel - Mathf.FloorToInt(curUpdateLevel)) * 10);

            CoinsCurrrency[] curStatArray;

            // The branches match UpdateHeroLevel: 1.3 for sub-steps 1 to 5 and 6 for the jump.
            if (subStep <= 5)
            {
                curStatArray = new CoinsCurrrency[2]
                {
                    holderMember._attack * changeStatRateNormal,
                    holderMember._health * changeStatRateNormal
                };
            }
            else
            {
                // Slot 0's first jump uses 5, matching UpdateHeroLevel.
                if (slotIndex == 0 && curUpdateLevel < 2.1)
                {
                    changeStatRateBoss = 5f;
                }
                curStatArray = new CoinsCurrrency[2]
                {
                    holderMember._attack * changeStatRateBoss,
                    holderMember._health * changeStatRateBoss
                };
            }

            return curStatArray;

        }

        /// <summary>
        /// The first milestone costs 284. Each later one is the last paid milestone price times
        /// 5.666, for example 284 gives about 1609.
        /// </summary>
        public CoinsCurrrency GetMainUpdateCost()
        {
            CoinsCurrrency returnValue = new CoinsCurrrency(284);


            if (PersistentSingleton<GameManager>.Instance.lastMainUpdateCost > new CoinsCurrrency(0))
            {
                returnValue = PersistentSingleton<GameManager>.Instance.lastMainUpdateCost * 5.666f;
            }




            return returnValue;
        }
        /// <summary>
        /// Describes the first queued milestone. It sets the button and cost colour from
        /// affordability, shows the price, picks the icon for the milestone's kind and writes the
        /// percent title. It uses the same ordinal, cycle and clamp math as MainUpdate.
        /// </summary>
        public void GetMainUpdateText()
        {
            if (mainUpdatePoint.Count == 0) return;

            if (GetMainUpdateCost() <= PersistentSingleton<GameManager>.Instance.GetCurrentCoin())
            {
                mainBtn.interactable = true;
                _heroUpdateObjs._MainCost.GetComponent<Text>().color = activeColor;
            }
            else
            {
                mainBtn.interactable = false;
                _heroUpdateObjs._MainCost.GetComponent<Text>().color = unActiveColor;
            }

            _heroUpdateObjs._MainCost.GetComponent<Text>().text = GetMainUpdateCost().GetFormatted();



            // Integer division again: milestone 20 gives ordinal 4, which means table index 1 and
            // kind 1, so the title reads "+100% Herobot Health".
            int SeriesIndex = Mathf.CeilToInt(mainUpdatePoint[0] / 5);


            int EachArrayIndex = 0;
            if (SeriesIndex % 3 == 0)
            {
                EachArrayIndex = (SeriesIndex / 3) - 1;
            }
            else
            {
                EachArrayIndex = Mathf.FloorToInt(SeriesIndex / 3);
            }
            string updateText = string.Empty;
            int updateValue = 0;

            
             
            while (SeriesIndex > 3) {SeriesIndex -= 3;}
            switch (SeriesIndex)
            {
                
                
                case 1:
                    updateValue = MainUpdateType["HeroHealth"][Mathf.Min(EachArrayIndex, MainUpdateType["HeroHealth"].Length - 1)];
                    updateText = "+{0}% Herobot Health";
                    _heroUpdateObjs._MainIconHeart.SetActive(true);
                    _heroUpdateObjs._MainIconDmg.SetActive(false);
                    _heroUpdateObjs._MainIconRingDmg.SetActive(false);
                    break;
                case 2:
                    updateValue = MainUpdateType["HeroAtt"][Mathf.Min(EachArrayIndex, MainUpdateType["HeroAtt"].Length - 1)];
                    updateText = "+{0}% Herobot Damage";
                    _heroUpdateObjs._MainIconDmg.SetActive(true);
                    _heroUpdateObjs._MainIconHeart.SetActive(false);
                    _heroUpdateObjs._MainIconRingDmg.SetActive(false);
                    break;
                case 3:
                    updateValue = MainUpdateType["RingAtt"][Mathf.Min(EachArrayIndex, MainUpdateType["RingAtt"].Length - 1)];
                    updateText = "+{0}% Artifact Damage";
                    _heroUpdateObjs._MainIconRingDmg.SetActive(true);
                    _heroUpdateObjs._MainIconDmg.SetActive(false);
                    _heroUpdateObjs._MainIconHeart.SetActive(false);
                    break;
            }

             

            // The chosen template's {0} receives the percent.
            _heroUpdateObjs._MainUpdateTitle.text = string.Format(updateText, updateValue);

            
        }
        /// <summary>
        /// The weapon has whole levels and sub-levels 0 to 10. Purchases 1 to 10 multiply
        /// touchWeaponData.dmg by 1.334 (1.25 below level 2) and raise the sub-level. The eleventh
        /// multiplies by 7.12, adds a level and resets the sub-level to 0.
        /// </summary>
        public virtual void UpdateRingLevel()
        {
            float sublevelChange = 1.334f;
            float levelChange = 7.12f;
            int curUpdateLevel = PersistentSingleton<GameManager>.Instance.touchWeaponData.secondLevel;
            curUpdateLevel++;

            CoinsCurrrency totalUpdateCost = GetNextUpdateRingCost();

            // If coins are short, it returns before anything is charged.
            if (totalUpdateCost > PersistentSingleton<GameManager>.Instance.GetCurrentCoin())
            {
                Debug.Log("ko du tien");
                return;
            }

            // The paid price becomes the base for GetNextUpdateRingCost.
            PersistentSingleton<GameManager>.Instance.touchWeaponData.lastUpdateCost = totalUpdateCost;

            PersistentSingleton<GameManager>.Instance.DecreaseCoin(totalUpdateCost);

            if (curUpdateLevel <= 10)
            {
                if (PersistentSingleton<GameManager>.Instance.touchWeaponData.level < 2)
                {
                    sublevelChange = 1.25f;
                }
                PersistentSingleton<GameManager>.Instance.touchWeaponData.dmg *= sublevelChange;

                PersistentSingleton<GameManager>.Instance.touchWeaponData.secondLevel = curUpdateLevel;
                // Reaching sub-level 10 means the next purchase is a level-up, so the weapon is
                // flagged for NotifyCheck.
                if (curUpdateLevel == 10)
                {
                    isArtifactNeedNotify = true;
                }
            }
            else
            {
                PersistentSingleton<GameManager>.Instance.touchWeaponData.dmg *= levelChange;
                PersistentSingleton<GameManager>.Instance.touchWeaponData.level++;

                PersistentSingleton<GameManager>.Instance.touchWeaponData.secondLevel = 0;

                isArtifactNeedNotify = false;
            }

            // The stored data is the source here, and the live weapon takes its value.
            PersistentSingleton<GameManager>.Instance.touchWeapon.damage = PersistentSingleton<GameManager>.Instance.touchWeaponData.dmg;

            UpdateBtnRing();
        }
        /// <summary>
        /// Redraws the weapon block: price, gain, sub-level, damage and level. The button is
        /// enabled only when coins cover the price.
        /// </summary>
        public virtual void UpdateBtnRing()
        {
            Button _RingLeveBtn = _heroUpdateObjs._RingLeveBtn;

            Slider _RingSecondLevel = _heroUpdateObjs._RingSecondLevel;

            Text _RingCost = _heroUpdateObjs._RingCost;

            Text _RingDmg = _heroUpdateObjs._RingDmg;

            _RingCost.text = (GetNextUpdateRingCost().GetFormatted());

            // Gain shown as next damage minus current damage.
            _RingDmg.text = "+" + (GetNextLevelRingDmg() - PersistentSingleton<GameManager>.Instance.touchWeaponData.dmg).GetFormatted();

            _RingSecondLevel.value = PersistentSingleton<GameManager>.Instance.touchWeaponData.secondLevel;

            _heroUpdateObjs._RingCurSeconLevel.text = _RingSecondLevel.value.ToString();

            _heroUpdateObjs._RingAtt.text = (PersistentSingleton<GameManager>.Instance.touchWeaponData.dmg.GetFormatted());

            _heroUpdateObjs._RingLevel.text = (Mathf.FloorToInt((float)PersistentSingleton<GameManager>.Instance.touchWeaponData.level)).ToString();

            if (GetNextUpdateRingCost() <= PersistentSingleton<GameManager>.Instance.GetCurrentCoin())
            {
                _RingLeveBtn.interactable = true;
                _heroUpdateObjs._RingCost.color = activeColor;
            }
            else
            {
                _RingLeveBtn.interactable = false;
                _heroUpdateObjs._RingCost.color = unActiveColor;
            }
        }
        /// <summary>
        /// The price is the last paid weapon price times 1.35 for a sub-level and times 10 for the
        /// level-up step. While no price has been paid, the product is not positive and 14 is used,
        /// so the second purchase costs 14 times 1.35.
        /// </summary>
        public CoinsCurrrency GetNextUpdateRingCost()
        {
            float sublevelChange = 1.35f;
            float levelChange = 10;

            CoinsCurrrency lastCost = PersistentSingleton<GameManager>.Instance.touchWeaponData.lastUpdateCost;
            float curUpdateLevel = PersistentSingleton<GameManager>.Instance.touchWeaponData.secondLevel;
            curUpdateLevel++;

            CoinsCurrrency totalUpdateCost = lastCost;

            if (curUpdateLevel <= 10)
            {
                totalUpdateCost = lastCost * sublevelChange;
            }
            else
            {
                totalUpdateCost = lastCost * levelChange;
            }

            // Any price that is zero or less is replaced by the starting price 14.
            totalUpdateCost = totalUpdateCost > new CoinsCurrrency(0) ? totalUpdateCost : new CoinsCurrrency(14);
            return totalUpdateCost;
        }
        public virtual CoinsCurrrency GetNextLevelRingDmg()
        {
            // The same factors as UpdateRingLevel.
            float sublevelChange = PersistentSingleton<GameManager>.Instance.touchWeaponData.level < 2 ? 1.25f : 1.334f;
            float levelChange = 7.12f;

            float curUpdateLevel = PersistentSingleton<GameManager>.Instance.touchWeaponData.secondLevel;
            curUpdateLevel++;

            if (curUpdateLevel <= 10)
            {
                return PersistentSingleton<GameManager>.Instance.touchWeaponData.dmg * sublevelChange;
            }
            // Sub-level 10 means the next purchase is the level-up, which uses the 7.12 factor.
            return PersistentSingleton<GameManager>.Instance.touchWeaponData.dmg * levelChange;
        }

        /// <summary>
        /// Locked mode shows progress toward the next milestone. Example: saved point 15 and stage
        /// 17 give the title "Next update level 20" and a bar at 17 of 20. It also hides the cost
        /// and kind icons and disables the button. Unlocked mode hides the lock and lets
        /// GetMainUpdateText set the title, icons and button state.
        /// </summary>
        public void UpdateMainBlock(bool isLock)
        {
            Slider _MainUpdateProcess = _heroUpdateObjs._MainUpdateProcess;

            if (isLock)
            {

                _heroUpdateObjs._MainUpdateTitle.text = string.Format("Next update level {0}"
                    , PersistentSingleton<GameManager>.Instance.singleModeData["mainUpdatePoint"] + 5);

                // Progress is the raw stage against the next multiple of five past the saved
                // point.
                _MainUpdateProcess.value = (float)_fightManager.currentStage;

                _MainUpdateProcess.maxValue = PersistentSingleton<GameManager>.Instance.singleModeData["mainUpdatePoint"] + 5;

                mainBtn.interactable = false;

                mainBtn.GetComponent<Image>().enabled = false;

                _heroUpdateObjs._MainCost.SetActive(false);

                _heroUpdateObjs._MainIconLock.SetActive(true);

                _heroUpdateObjs._MainLockBtn.SetActive(true);

                _heroUpdateObjs._MainIconHeart.SetActive(false);
                _heroUpdateObjs._MainIconDmg.SetActive(false);
                _heroUpdateObjs._MainIconRingDmg.SetActive(false);
            }
            else
            {
                _MainUpdateProcess.value = (float)_fightManager.currentStage;

                _MainUpdateProcess.maxValue = PersistentSingleton<GameManager>.Instance.singleModeData["mainUpdatePoint"] + 5;
                _heroUpdateObjs._MainIconLock.SetActive(false);

                _heroUpdateObjs._MainLockBtn.SetActive(false);

                mainBtn.GetComponent<Image>().enabled = true;

                // Unlocked mode leaves button interactability to this affordability check.
                GetMainUpdateText();
                _heroUpdateObjs._MainCost.SetActive(true);


            }
        }

        public void InitGetNewHeroBtn()
        {

        }
        /// <summary>
        /// Returns true if any flagged upgrade can be bought, or if a hire is possible. A flagged
        /// upgrade counts only when coins are strictly greater than its price. A hire needs fewer
        /// than five heroes, coins of at least the next slot's hire price, and more unlocked heroes
        /// than owned ones.
        /// </summary>
        public virtual bool NotifyCheck()
        {

            if (isMainNeedNotify && PersistentSingleton<GameManager>.Instance.currentCoins > GetMainUpdateCost())
            {
                return true;
            }
            // A hero flag is only set for owned slots, so GetHeroNextLevelUpCostBySlot gets a
            // valid currentMember index here.
            for (int i = 0; i < isHeroNeedNotify.Count; i++)
            {
                if (isHeroNeedNotify[i]
                    && PersistentSingleton<GameManager>.Instance.currentMember.Count > 0
                    && PersistentSingleton<GameManager>.Instance.currentCoins > GetHeroNextLevelUpCostBySlot(i))
                {
                    return true;
                }
            }

            if (isArtifactNeedNotify && PersistentSingleton<GameManager>.Instance.currentCoins > GetNextUpdateRingCost())
                return true;


            // The Count < 5 check runs first, so the newHeroCostBySlot lookup stays within its
            // five entries.
            if (PersistentSingleton<GameManager>.Instance.currentMember.Count < 5
                && PersistentSingleton<GameManager>.Instance.GetCurrentCoin() >= new CoinsCurrrency(newHeroCostBySlot[PersistentSingleton<GameManager>.Instance.currentMember.Count].ToString())
                && PersistentSingleton<GameManager>.Instance.currentMember.Count < PersistentSingleton<GameManager>.Instance.playerData.unlockHeroes.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the hero and weapon flags from saved progress: any owned hero at sub-step 5 and
        /// a weapon at sub-level 10. The milestone flag is not set here; AddMainUpdatePoint sets
        /// it.
        /// </summary>
        public virtual void InitNotify()
        {
            for (int i = 0; i < PersistentSingleton<GameManager>.Instance.currentMember.Count; i++)
            {
                float lefLevel = PersistentSingleton<GameManager>.Instance.currentMember[i]._level - Mathf.FloorToInt(PersistentSingleton<GameManager>.Instance.currentMember[i]._level);
                // Rounded to whole tenths so float drift in a saved level such as 2.5 still
                // matches 5.
                lefLevel = Mathf.Round(lefLevel * 10);
                if (lefLevel == 5)
                {
                    isHeroNeedNotify[i] = true;
                }
            }
            if (PersistentSingleton<GameManager>.Instance.touchWeaponData.secondLevel == 10)
                isArtifactNeedNotify = true;
        }


        #endregion
    }
}
