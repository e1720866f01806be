/*
 * A PlayMaker action that turns a direction vector toward a target each frame and writes the
 * result back into currentDirection.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Vector3)]
	[Tooltip("Rotates a Vector3 direction from Current towards Target.")]
	public class Vector3RotateTowards : FsmStateAction
	{
		[RequiredField]
		public FsmVector3 currentDirection;
		
		[RequiredField]
		public FsmVector3 targetDirection;
		
		[RequiredField]
		[Tooltip("Rotation speed in degrees per second")]
		public FsmFloat rotateSpeed;
		
		[RequiredField]
		[Tooltip("Max Magnitude per second")]
		public FsmFloat maxMagnitude;
		
		public override void Reset()
		{
            // UseVariable makes both fields start bound to FSM variables rather than fixed values.
            currentDirection = new FsmVector3() { UseVariable = true };
			targetDirection = new FsmVector3() { UseVariable = true };

			rotateSpeed = 360.0f;
			maxMagnitude = 1.0f;
		}
		
		public override void OnUpdate()
		{
			// Converts degrees per second into radians for this frame. For example, 360 × Deg2Rad
			// × 0.02 ≈ 0.126 radians. maxMagnitude is passed unscaled, as the per-call limit on
			// length change.
			currentDirection.Value = Vector3.RotateTowards(currentDirection.Value, targetDirection.Value,
			                                               rotateSpeed.Value * Mathf.Deg2Rad * Time.deltaTime, 
			                                               maxMagnitude.Value);
		}
	}
}
