/*
 * A coin item inside a CoinPackManager. Each time it is enabled, it draws a random collider height
 * and is launched with a random velocity. FinishMove reports to the pack unless the pack is
 * heading to its goal, then hides the item.
 */
using UnityEngine;

namespace Combo
{
	public class SpawnItem : MonoBehaviour {

		public Vector2 offset = new Vector2 (0f, -1650f);
		protected Collider2D col;
		protected Rigidbody2D rigi;

		protected CoinPackManager coinPack;

		// Use this for initialization
		void Awake () {

			col = GetComponent<Collider2D> ();
			rigi = GetComponent<Rigidbody2D> ();
			// Requires a parent carrying CoinPackManager. Without it, Awake throws on the parent
			// lookup or FinishMove fails.
			coinPack = transform.parent.GetComponent<CoinPackManager> ();

		}

		void OnEnable()
		{
			// offset.x and offset.y serve as the two ends of the vertical range, which is 0 to
			// -1650 by default.
			col.offset = new Vector2 (col.offset.x, Random.Range (offset.x, offset.y));
			rigi.velocity =  new Vector2(Random.Range (-8f, 10f), Random.Range (3f, 10f));

		}
		
		public void FinishMove()
		{
			if (!coinPack.gotoGoal) {
				coinPack.Done ();
			}
		
			gameObject.SetActive (false);
		}

	}
}
