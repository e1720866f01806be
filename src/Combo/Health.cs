using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Combo
{
	/// <summary>
	/// Health pool and health bar for one character; each hit spawns a floating damage number and
	/// zero health triggers death.
	/// </summary>
	public class Health : Ability
	{
		
		public CoinsCurrrency currentHealth;                                   // The current health the player has.
		public Text damageText;
		public Image damageImage;												// Reference to an image to flash on the screen on being hurt.
		public Slider healthSlider;												// Reference to the UI's health bar.
		public Color healthColour;
		public AudioSource critterAudio;
		public float flashSpeed                 = 5f;                           // The speed the damageImage will fade at.
		public Color flashColour = new Color(1f, 0f, 0f, 0.1f);  	// The colour the damageImage is set to, to flash.
		public CoinsCurrrency startingHealth 	= new CoinsCurrrency(100);
		private bool damaged;                                                      // True when the player gets damaged.
        public List<GameObject> tmptxt = new List<GameObject>();
		public Health (){
		}

        /// <summary>
        /// Keeps the image's starting colour so the flash can fade back to it.
        /// </summary>
        void Awake()
		{
			_controller = this.GetComponent<SpineController>();
			healthColour = damageImage.color;
		}
		void Update ()
		{
			// If the player has just been damaged...
			if (damaged)
			{
				// ... set the colour of the damageImage to the flash colour.
				damageImage.color = flashColour;
                // One pop-up is cloned from the template text per frame that had damage, showing
                // the last amount written in TakeDamage.
                Text tmp = Instantiate(damageText, damageText.transform.parent);
                tmp.gameObject.GetComponent<Animator>().SetTrigger("active");
                tmp.gameObject.GetComponent<TimedAutoDestroy>().enabled = true;
                // Clones are tracked so OnDisable can destroy any still on screen.
                tmptxt.Add(tmp.gameObject);
			}
			// Otherwise...
			else
			{
				// ... transition the colour back to clear.
                damageImage.color = Color.Lerp (damageImage.color, healthColour, flashSpeed * Time.deltaTime);
			}
			
			// Reset the damaged flag.
			damaged = false;
            if (currentHealth > startingHealth)
            {
                Debug.Log(this.name + " | " + currentHealth.GetText() + " | " + startingHealth.GetText());
            }
		}
		/// <summary>
		/// Current health is capped at the maximum; it is only assigned while the controller is
		/// missing or not dying, so a dying character keeps its health.
		/// </summary>
		public void SetupHp (CoinsCurrrency health, CoinsCurrrency current)
		{
			startingHealth = health;
            if (current > health)
            {
                current = health;
            }
			if(_controller != null && _controller._currentState != State.Death && _controller._currentState != State.StartDeath)
			{
				currentHealth = current;
				// Slider runs 0..100 as a percentage of starting health, not raw health.
				healthSlider.value = CoinsCurrrency.Remap(currentHealth,new CoinsCurrrency(0), startingHealth,0,100);
			}
			else if (_controller == null)
			{
				currentHealth = current;
				healthSlider.value = CoinsCurrrency.Remap(currentHealth,new CoinsCurrrency(0), startingHealth,0,100);
			}

			healthSlider.gameObject.SetActive(true);
			healthSlider.maxValue = 100;
		}
		public void initHealth (CoinsCurrrency health, CoinsCurrrency current, AudioSource sound)
		{
			SetupHp (health, current);

			critterAudio = sound;
		}

		/// <summary>
		/// Returns true when this hit brings health to zero or below; Death runs only if the
		/// controller is not already in the Death state.
		/// </summary>
		public bool TakeDamage (CoinsCurrrency amount)
		{
			// Set the damaged flag so the screen will flash.
			damaged = true;

            // Damage is clamped to what is left, so health never drops below zero and the pop-up
            // shows only the damage actually taken.
            if (amount > currentHealth)
            {
                amount = currentHealth;
            }
			// Reduce the current health by the damage amount.
			currentHealth -= amount;
			damageText.text = amount.GetFormatted();
		    // Example: 250 left out of 1000 gives a slider value of 25.
		    healthSlider.value = CoinsCurrrency.Remap(currentHealth,new CoinsCurrrency(0), startingHealth,0,100);
			if (critterAudio.enabled)
				critterAudio.Play ();

			if (currentHealth <= new CoinsCurrrency(0))
			{
				if(_controller != null && _controller._currentState != State.Death)
					Death();
                return true;
			}
            // The hit animation is skipped when the model has no hit animation name.
            if (_controller != null && _controller.model.beHitted != string.Empty)
            {
                _controller.model.PlayAnimationOnTrack(_controller.model.beHitted,4,0,false);
            }
            return false;
		}
		private void Death ()
		{
			healthSlider.value = 0;
			critterAudio.Play ();
			_controller.Death ();
		}
		/// <summary>
		/// The parent is mirrored on x; the bar and pop-up go at height 250, lowered to 200 for
		/// bosses.
		/// </summary>
		public void SetParentUI (Transform parent, bool isBoss)
		{
			parent.localScale = new Vector3 (-1, 1, 1);
			healthSlider.transform.SetParent(parent);
            damageText.transform.SetParent(parent);
			healthSlider.GetComponent<RectTransform>().localScale = Vector3.one;
			healthSlider.GetComponent<RectTransform>().localPosition = new Vector3(0, 250, 0);
            damageText.GetComponent<RectTransform>().localPosition = new Vector3(0, 250, 0);
            if (isBoss)
            {
                healthSlider.GetComponent<RectTransform>().localPosition = new Vector3(0, 200, 0);
                damageText.GetComponent<RectTransform>().localPosition = new Vector3(0, 200, 0);
            }
		}
        /// <summary>
        /// Healing is ignored while dying and capped at the missing amount; 900/1000 healed by 300
        /// ends at 1000.
        /// </summary>
        public void RegenHealth (CoinsCurrrency healthAmount)
        {
            if (_controller == null || (_controller._currentState != State.Death && _controller._currentState != State.StartDeath))
            {
                // Increase the current health, capped at the starting health.
                CoinsCurrrency hpbonus = startingHealth - currentHealth;
                CoinsCurrrency amuount = healthAmount > hpbonus ? hpbonus : healthAmount;
                currentHealth += amuount;
                healthSlider.value = CoinsCurrrency.Remap(currentHealth,new CoinsCurrrency(0), startingHealth,0,100);
            }
        }

        /// <summary>
        /// Clears pop-ups spawned so far so they don't stay behind when the object is disabled.
        /// </summary>
        void OnDisable()
        {
            foreach (var tmp in tmptxt)
            {
                Destroy(tmp);
            }
            tmptxt.RemoveRange(0,tmptxt.Count);
        }
	}
}
