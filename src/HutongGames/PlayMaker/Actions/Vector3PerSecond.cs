/*
 * A PlayMaker action that scales a Vector3 variable in place by Time.deltaTime. It runs once on
 * enter, or once more each frame when everyFrame is set.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Vector3)]
	[Tooltip("Multiplies a Vector3 variable by Time.deltaTime. Useful for frame rate independent motion.")]
	public class Vector3PerSecond : FsmStateAction
	{
		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmVector3 vector3Variable;
		
		public bool everyFrame;
		
		public override void Reset()
		{
			vector3Variable = null;
			everyFrame = false;
		}
		
		public override void OnEnter()
		{
			// Multiplies the stored value, so each frame it runs scales the previous result again.
			// For example, (10,0,0) at a delta of 0.02 becomes (0.2,0,0), then (0.004,0,0).
			vector3Variable.Value = vector3Variable.Value * Time.deltaTime;
			
			if (!everyFrame)
			{
				Finish();
			}
		}
		
		public override void OnUpdate()
		{
			vector3Variable.Value = vector3Variable.Value * Time.deltaTime;
		}
	}
}
