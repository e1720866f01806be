/*
 * A PlayMaker action that wakes the Rigidbody on either the FSM owner or a chosen GameObject, then
 * finishes.
 */
using System;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Physics)]
	[Tooltip("Forces a Game Object's Rigid Body to wake up.")]
	public class WakeUp : ComponentAction<Rigidbody>
	{
		[RequiredField]
		[CheckForComponent(typeof(Rigidbody))]
		public FsmOwnerDefault gameObject;
		
		public override void Reset()
		{
			gameObject = null;
		}
		
		public override void OnEnter()
		{
			DoWakeUp();
			Finish();
		}
		
		private void DoWakeUp()
		{
			var go = (gameObject.OwnerOption == OwnerDefaultOption.UseOwner) ? 
				Owner : gameObject.GameObject.Value;
			
			// UpdateCache returns true only when the object has a Rigidbody, and it caches that
			// body in rigidbody.
			if (UpdateCache(go))
			{
				rigidbody.WakeUp();
			}
		}
	}
}
