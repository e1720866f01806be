/*
 * Plays a Spine skeleton's animations from its SpineController's state and sends the skeleton's
 * animation events back to that controller. Each frame, Update compares the controller's
 * _currentState with the last state it saw. On a change, it loops the matching animation from
 * GetAnimationName on track 0. Named events call controller methods, and "ChangeState" advances
 * the controller from previousViewState. Other tracks carry overlays such as the buff animation on
 * track 2. controller must be assigned, which SpineController.initCritter does, before events
 * arrive or Update does anything.
 */
using UnityEngine;
using Spine.Unity;

namespace Combo{
public class CritterSpineModel : MonoBehaviour {

    [Header("Components")]
    [HideInInspector]
    public SpineController controller;
    [HideInInspector]
    public SkeletonAnimation skeletonAnimation;
		[Header("Animation")]
    [SpineAnimation]public string idle;
    [Header("Animation")]
    [SpineAnimation]public string getIn;
    [Header("Animation")]
    [SpineAnimation]public string getOut;
    [Header("Animation")]
    [SpineAnimation]public string startFight;
    [Header("Animation")]
    [SpineAnimation]public string stopFight;
    [Header("Animation")]
    [SpineAnimation]public string fight;
    [Header("Animation")]
    [SpineAnimation]public string startDeath;
    [Header("Animation")]
    [SpineAnimation]public string death;
    [Header("Animation")]
    [SpineAnimation]public string skillLeft;
    [Header("Animation")]
    [SpineAnimation]public string skillRight;
    [Header("Animation")]
    [SpineAnimation]public string stun;
    [Header("Animation")]
    [SpineAnimation]public string ultimateWait;
    [Header("Animation")]
    [SpineAnimation]public string ultimateAttack;
    [Header("Animation")]
    [SpineAnimation]public string ultimateStart;
    [Header("Animation")]
    [SpineAnimation]public string beHitted;

    /// <summary>
    /// Each entry is looped on track 3 in OnEnable. Each SetAnimation call replaces that track's
    /// current entry, so the last entry in the array is the one left playing.
    /// </summary>
    [SpineAnimation]public string[] defaultAnimations;


    [HideInInspector]public string skin = string.Empty;

    /// <summary>
    /// Only one timed track is remembered. A later timed PlayAnimationOnTrack overwrites it before
    /// the pending clear runs.
    /// </summary>
    protected int currentSecondaryTrack;
	
		/// <summary>
		/// The last controller state seen by Update. It is also the state passed to GoToNextState
		/// when a "ChangeState" event fires, so the following state is looked up from what was
		/// showing as of the last frame.
		/// </summary>
		private State previousViewState;
	
	// Use this for initialization
	void Awake () {

        skeletonAnimation = GetComponent<SkeletonAnimation>();

    }
	
		void Start(){

        // Start runs after every Awake, so skeletonAnimation has already been fetched here. The
        // handlers are subscribed once for the object's lifetime.
        if (skeletonAnimation == null)
            return;

        skeletonAnimation.AnimationState.Event += HandleEvent;

        skeletonAnimation.AnimationState.Complete += CompleteAnimation;
        skeletonAnimation.AnimationState.Start += StartAnimation;


    }

        void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
    {
        // Each event name is checked on its own and must match the event name in the skeleton data
        // exactly. A name that matches none of them is ignored.
        if (e.Data.Name == "ChangeState")
            controller.GoToNextState(this.previousViewState);
        if (e.Data.Name == "DealDamage")
            controller.DealDamage ();
		if (e.Data.Name == "UltimateDealdamage")
			controller.UltimateDealDamage ();
		if (e.Data.Name == "UltimateStartDone")
			controller.UltimateStartDone ();
        if (e.Data.Name == "SkillLeft")
            controller.SkillLeftDealDamage();
        if (e.Data.Name == "SkillRight")
            controller.SkillRightDealDamage();
        if(e.Data.Name == "BossDeath")
        {

        }
        if(e.Data.Name == "BossRun")
        {
            
        }
        if(e.Data.Name == "PlayerLose")
        {
            // Ends the fight through the controller's FightManager, which initCritter sets.
            controller._fightManager.PlayerLose();
        }

    }

    void CompleteAnimation(Spine.TrackEntry trackEntry)
    {
    }

    void StartAnimation(Spine.TrackEntry trackEntry)
    {
        // The health UI appears once an idle or fight animation begins on any track, including
        // overlay tracks.
        if(trackEntry.animation.name == idle || trackEntry.animation.name == fight)
        {
            if (controller.healthUI != null)
            {
                controller.healthUI.gameObject.SetActive(true);
            }
        }

    }

		
		
		void Update ()
		{
        if (skeletonAnimation == null)
            return;
        if (controller == null) {
            return;
		}

        State currentViewState = controller._currentState;

        // Only a change of state restarts track 0. When nextState maps Fight to Fight, the fight
        // loop keeps running instead of restarting.
        if (previousViewState != currentViewState)
        {
			
            PlayNewStableAnimation();
		}
        previousViewState = currentViewState;


      
    }

        /// <summary>
        /// Skips setup until the skeleton exists. After that, it applies the skin, loops the
        /// default animations, resets to the setup pose and loops getIn on track 0 whatever the
        /// controller's state is.
        /// </summary>
        void OnEnable()
        {
            if (skeletonAnimation == null)
                return;
            if (skeletonAnimation.skeleton == null)
                return;
            if (skin != string.Empty)
                SetSkin();
            for (int i = 0; i < defaultAnimations.Length; i++)
            {
                skeletonAnimation.AnimationState.SetAnimation(3, defaultAnimations[i], true);
            }
            skeletonAnimation.skeleton.SetToSetupPose();
            // Update replaces this only when the controller's state differs from
            // previousViewState. If the state is unchanged since the object was disabled, getIn
            // keeps looping until the next change.
            skeletonAnimation.AnimationState.SetAnimation(0, getIn, true);
           

        }

        void OnDisable()
        {
            
        }

        void PlayNewStableAnimation()
		{
        State currentViewState = controller._currentState;
        string newAnimation = GetAnimationName(currentViewState);
        // GetAnimationName falls back to fight for unlisted states, so this is null only when the
        // mapped field itself is null.
        if (newAnimation != null)
        {
            skeletonAnimation.AnimationState.SetAnimation(0, newAnimation, true);
        }
    }

    /// <summary>
    /// Sets track 0 directly without updating previousViewState. Update therefore still reacts to
    /// the controller's next state change.
    /// </summary>
    public void SetStateBeforeDisable(State newModelState)
    {
        skeletonAnimation.AnimationState.SetAnimation(0, GetAnimationName(newModelState), true);
    }

    public void Turn(bool faceLeft)
    {
        skeletonAnimation.Skeleton.FlipX = faceLeft;
    }

        /// <summary>
        /// Maps each state to its configured animation name. A state not listed below gets the
        /// fight animation.
        /// </summary>
        public string GetAnimationName(State newModelState)
        {
            string newAnimation;

            switch (newModelState)
            {
                case State.Idle:
                    newAnimation = idle;
                    break;
            case State.GetIn:
                    newAnimation = getIn;
                    break;
            case State.GetOut:
                    newAnimation = getOut;
                    break;
            case State.Fight:
                    newAnimation = fight;
                    break;
            case State.StartFight:
                    newAnimation = startFight;
                    break;
            case State.StopFight:
                    newAnimation = stopFight;
                    break;
            case State.StartDeath:
                    newAnimation = startDeath;
                    break;
            case State.Death:
                    newAnimation = death;
                    break;
            case State.SkillLeft:
                    newAnimation = skillLeft;
                    break;
			case State.SKillRight:
                    newAnimation = skillRight;
                    break;
				case State.Stun:
				newAnimation = stun;
				break;
            case State.UltimateWait:
                newAnimation = ultimateWait;
                break;
            case State.UltimateAttack:
                newAnimation = ultimateAttack;
                break;
            case State.UltimateStart:
                newAnimation = ultimateStart;
                break;
            default:
                    newAnimation = fight;
                    break;
            }

            return newAnimation;

        }

    /// <summary>
    /// Zeroes the RectTransform's anchored and local positions and sets a uniform scale of 100.
    /// </summary>
    public void ResetPosition(string skin) {

        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        GetComponent<RectTransform>().localPosition = Vector2.zero;

        GetComponent<RectTransform>().localScale = new Vector3(100, 100, 100);

    }

    public void SetSkin(){

        skeletonAnimation.skeleton.SetSkin(skin);
    }

    /// <summary>
    /// Needs a SkeletonUtility with boneRoot set. Transform.Find returns null when no child named
    /// "root" exists.
    /// </summary>
    public Transform GetRootBone()
    {
        SkeletonUtility skeletonUtility = GetComponent<SkeletonUtility>();
        return skeletonUtility.boneRoot.Find("root");
    }

    /// <summary>
    /// endTime is in seconds. PlayAnimationOnTrack("x", 2, 3) clears track 2 after 3 s, while 0 or
    /// less leaves the animation on the track until something else clears it.
    /// </summary>
    public void PlayAnimationOnTrack(string animationName, int trackIndex, int endTime = 0, bool isRepeat = true){

        skeletonAnimation.AnimationState.SetAnimation (trackIndex, animationName, isRepeat);

        if (endTime > 0) {
            currentSecondaryTrack = trackIndex;
            Invoke ("ClearCurrentSecondaryTrack", endTime);
        }

    }

    public void ClearAnimationOnTrack(int trackIndex){
        // Fades the track out over a 1 s mix, whereas ClearCurrentSecondaryTrack empties its track
        // at once.
        skeletonAnimation.AnimationState.SetEmptyAnimation (trackIndex, 1);

    }
        
    public void  ClearCurrentSecondaryTrack(){
        
        skeletonAnimation.AnimationState.SetEmptyAnimation (currentSecondaryTrack, 0);

    }

    public void ResetSpeed()
    {
        if (skeletonAnimation != null)
            skeletonAnimation.timeScale = 1;
    }

    /// <summary>
    /// SpineController schedules ResetSpeed 1.5 s after an ultimate starts, and cancels it on death
    /// or when the ultimate start finishes.
    /// </summary>
    public void SetSpeed(int speed)
    {
        if (skeletonAnimation != null)
            skeletonAnimation.timeScale = speed;
    }

    public void DisableModel()
    {
        gameObject.SetActive(false);
    }
    }
}
