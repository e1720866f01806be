/*
 * Unless the "DialogPrestige" tutorial step is done, it watches the boss fight each frame. When
 * every current member is dead it leaves the boss, and it cancels pending revives so dead critters
 * stay down.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Combo;

public class MegatronMovieHandler : MonoBehaviour {

	public TutorialManager _tutorManager;

	// Use this for initialization
	protected void Start () {
		if (_tutorManager.tutorial_done_list.Contains ("DialogPrestige")) {
			
			// Disabling the component stops Update from running at all.
			enabled = false;
			return;
		}
	

	}

	void Update()
	{
		// With three members and three dead, LeaveBoss is called, and it is called again every
		// frame while the counts stay equal.
		if(GameManager.Instance.currentMember.Count == FightManager.Instance.GetDeadMember().Count)
		{
			FightManager.Instance.LeaveBoss();
		}

		foreach(SpineController controller in FightManager.Instance.memberCritter)
		{
			if(controller._currentState == State.Death)
			{
				controller.CancelInvoke("Revive");
			}
		}


	}
}
