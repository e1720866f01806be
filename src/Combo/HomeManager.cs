/*
 * Switches between the home panel and the game behind a timed loading overlay. Start finds the
 * children named "Home" and "LoadingHome". Both public methods show the overlay, hide the panel's
 * "Top" child, and schedule two follow-up steps.
 */
using UnityEngine;
 
namespace Combo
{
	public class HomeManager : MonoBehaviour {

		protected Transform loading;
		protected Animator homeLoading;
		protected Transform homePanel;

	    void Start () 
	    {
			homePanel = transform.Find("Home");
			loading = transform.Find("LoadingHome");
	    	homeLoading = loading.GetComponent<Animator>();
	    }

		public void OpenHomePanel()
		{
			homePanel.Find("Top").gameObject.SetActive(false);
			loading.gameObject.SetActive(true);
			// At 1.5 s the panel is shown (ResumeGame hides it instead), and at 2 s the overlay
			// closes and Top returns. The methods are invoked by their string names, so renaming
			// them breaks these calls.
			Invoke("UnactiveLoading",2);
			Invoke("ActivHome",1.5f);
		}
		
		protected void UnactiveLoading()
		{
			loading.gameObject.SetActive(false);
	    	homePanel.Find("Top").gameObject.SetActive(true);
		}
		protected void ActivHome()
		{
			homePanel.gameObject.SetActive(true);
		}
		
		public void ResumeGame()
		{
			homePanel.Find("Top").gameObject.SetActive(false);
			loading.gameObject.SetActive(true);
			Invoke("UnactiveLoading",2);
			Invoke("Resume",1.5f);
		}
		
		protected void Resume()
		{
			homePanel.gameObject.SetActive(false);
		}
	} 
}
