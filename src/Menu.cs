/*
 * Shows or hides a UI panel through its CanvasGroup, either instantly or by tweening alpha, and
 * can open a URL.
 */
using UnityEngine;

public class Menu : MonoBehaviour {
	public bool isVisible;
	CanvasGroup cg;

	void Start() {
		cg = gameObject.GetComponent<CanvasGroup>();
		// On Start hides the menu when it is not visible
		if (isVisible == false) {
			// Hiding without a fade keeps a menu that starts hidden from visibly fading out at
			// launch.
			HideMenu(false);
		}
	}
	
	/// CHANGE VISIBILITY FUNCTIONS
	/// 
	public void ShowMenu(bool animate = true) {
		// Input is switched on at once, before the fade; HideMenu likewise blocks clicks at once
		// while the panel still fades.
		this.cg.interactable = true;
		this.cg.blocksRaycasts = true;

		// Animate opacity to 1
		if (animate) {
			// The tween starts from the current alpha, so a fade that was cut off continues from
			// where it stopped.
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", this.cg.alpha,
				"to", 1.0f,
				"time", 0.32f,
				"onupdate", (System.Action<object>)((value) => {
					this.cg.alpha = (float)value;
				})
			));
		}else {
			this.cg.alpha = 1.0f;
		}
	}
	public void HideMenu(bool animate = true) {
		this.cg.interactable = false;
		this.cg.blocksRaycasts = false;

		// Animate opacity to 0
		if (animate) {
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"from", this.cg.alpha,
				"to", 0.0f,
				"time", 0.42f,
				"onupdate", (System.Action<object>)((value) => {
					this.cg.alpha = (float)value;
				})
			));
		}else {
			this.cg.alpha = 0.0f;
		}
	}

	public void OpenURL(string url) {
		Application.OpenURL(url);
	}
}
