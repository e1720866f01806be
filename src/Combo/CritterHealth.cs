/*
 * Tracks a critter's hit points, mirrors them on a UI slider and plays its audio source on every
 * hit. When health first reaches zero or below, it marks the critter dead, plays the death clip
 * and calls the SpineController's Death. initHealth must run before TakeDamage, because it sets
 * the slider range and clears the dead flag.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

namespace Combo
{
public class CritterHealth : MonoBehaviour {
    public int currentHealth;                    
    public Slider healthSlider;              
    public AudioClip deathClip;               
    public float flashSpeed = 5f;              
    public Color flashColour = new Color(1f, 0f, 0f, 0.1f);
		private AudioSource playerAudio;

		private SpineController controller;
    private bool isDead;

		public int startingHealth = 100;
   
		void Awake ()
    {
        playerAudio = GetComponent<AudioSource>();
			controller = GetComponent<SpineController> ();
    }
    /// <summary>
    /// Resets the dead flag and shows the slider with maxValue equal to health, so a critter that
    /// died can be reused after this call.
    /// </summary>
    public void initHealth(int health,int current){
        startingHealth = health;
        currentHealth = current;
        isDead = false;

        healthSlider.gameObject.SetActive(true);
        healthSlider.maxValue = health;
        healthSlider.value = currentHealth;
    }


    /// <summary>
    /// Returns true only on the hit that kills. With 10 health, a hit of 15 leaves -5, runs Death
    /// and returns true. Later hits while dead still lower health and play audio, but they return
    /// false.
    /// </summary>
    public bool TakeDamage (int amount)
    {
            currentHealth -= amount;
			healthSlider.value = currentHealth;
        playerAudio.Play ();

        // The isDead check guards against running Death twice.
        if(currentHealth <= 0 && !isDead)
        {
            Death ();
			return true;
        }
			return false;
    }




    void Death ()
		{
			isDead = true;
			// Pins the slider at empty even when currentHealth has gone below zero.
			healthSlider.value = 0;

			playerAudio.clip = deathClip;
        playerAudio.Play ();
        controller.Death ();
    }




		public void HitedEffect(){
		}
}
}
