/*
 * A PlayMaker action that wakes every Rigidbody in the scene. It runs once on enter, or each frame
 * when everyFrame is set.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Physics)]
	[Tooltip("Rigid bodies start sleeping when they come to rest. This action wakes up all rigid bodies in the scene. E.g., if you Set Gravity and want objects at rest to respond.")]
	public class WakeAllRigidBodies : FsmStateAction
	{
		public bool everyFrame;
		
		private Rigidbody[] bodies;
		
		public override void Reset()
		{
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			bodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
			
			DoWakeAll();
			
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			DoWakeAll();
		}
		
		private void DoWakeAll()
		{
			// The scene is searched again on every call, so bodies created after entering are also
			// woken. FindObjectsOfType returns only active objects.
			bodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
			
			if (bodies != null)
			{
				foreach (Rigidbody b in bodies)
				{
					b.WakeUp();
				}
			}
		}
	}
}
