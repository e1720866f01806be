/*
 * Holds references to the parts of an upgrade panel. These are the main upgrade slider, texts and
 * icons, the ring upgrade controls, and parallel 5-slot arrays for level buttons, locks, costs,
 * damage, hit points, skill toggles and current and next level descriptions. Public fields are
 * serialized by Unity even when hidden in the Inspector, so saved data can replace the arrays
 * built in the constructor.
 */
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

public class HeroUpdateObjets : MonoBehaviour 
{
    public Slider _MainUpdateProcess;
    public Text _MainUpdateTitle;
    public GameObject _MainCost;
    public GameObject _MainIconLock;
    public GameObject _MainLockBtn;
    public GameObject _MainIconHeart;
    public GameObject _MainIconDmg;
    public GameObject _MainIconRingDmg;
    public Button _RingLeveBtn;
    public Slider _RingSecondLevel;
    public Text _RingCost;
    public Text _RingDmg;
    public Text _RingCurSeconLevel;
    public Text _RingAtt;
    public Text _RingLevel;
    [HideInInspector]
    public Button[] LevelBtn;
    [HideInInspector]
    public Slider[] secondLevel;
    [HideInInspector]
    public Text[] currentSecondLevel;
    [HideInInspector]
    public Text[] heroLevelUpCost;
    [HideInInspector]
    public Text[] heroLevelUpDmg;
    public Toggle[] SkillBtn;
    [HideInInspector]
    public Transform[] heroDes;
    [HideInInspector]
    public Transform[] heroDes_curLevel;
    [HideInInspector]
    public Transform[] heroDes_nextLevel;
    [HideInInspector]
    public Text[] heroDes_curLevel_dmg;
    [HideInInspector]
    public Text[] heroDes_curLevel_hp;
    [HideInInspector]
    public Text[] heroDes_curLevel_skill;
    [HideInInspector]
    public Text[] heroDes_nextLevel_dmg;
    [HideInInspector]
    public Text[] heroDes_nextLevel_hp;
    [HideInInspector]
    public Text[] heroDes_nextLevel_skill;
    [HideInInspector]
    public GameObject[] LevelBtnLock;
    [HideInInspector]
    public Text[] CurrentAtt;
    [HideInInspector]
    public Text[] CurrentHp;
    [HideInInspector]
    public Text[] Level;

    /// <summary>
    /// Unity can run a MonoBehaviour constructor more than once and off the main thread, so this
    /// one only allocates arrays and uses no Unity API.
    /// </summary>
    public HeroUpdateObjets()
    {
        LevelBtn         = new Button[5];
        secondLevel      = new Slider[5];        
        currentSecondLevel = new Text[5];
        heroLevelUpCost = new Text[5];
        heroLevelUpDmg = new Text[5];
        // SkillBtn is the only one of these arrays that is visible in the Inspector, so its 5
        // slots can be filled there.
        SkillBtn       = new Toggle[5];
        heroDes             = new Transform[5];
        heroDes_curLevel    = new Transform[5];
        heroDes_nextLevel   = new Transform[5];
        heroDes_curLevel_dmg = new Text[5];
        heroDes_curLevel_hp = new Text[5];
        heroDes_curLevel_skill = new Text[5];
        heroDes_nextLevel_dmg = new Text[5];
        heroDes_nextLevel_hp = new Text[5];
        heroDes_nextLevel_skill = new Text[5];
        LevelBtnLock = new GameObject[5];
        CurrentHp = new Text[5];
        CurrentAtt = new Text[5];
        Level = new Text[5];
    }
}
