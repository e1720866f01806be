using UnityEngine;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to your camera and it'll be able to apply a parallax effect (cf. ParallaxLayer.cs)
	/// </summary>
	[AddComponentMenu("Corgi Engine/Weapons/Parallax Camera")]	
	public class ParallaxCamera : MonoBehaviour 
	{
		/// <summary>
		/// This component only holds the flag and has no behaviour of its own.
		/// </summary>
		[Information("If you set MoveParallax to true, the camera movement will cause parallax elements to move accordingly.", InformationAttribute.InformationType.Info,false)]
		public bool MoveParallax = true;
	}
}
