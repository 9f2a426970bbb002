/*
 * Moves a UI element up and down between two y limits, one leg per tween; each leg's completion
 * flips direction and starts the next leg while isBreathing stays true.
 */
using UnityEngine;

public class MenuItemBreath : MonoBehaviour {
	public float delay;

	public bool isBreathing = true;
	public bool isMovingUp = true;
	public float distance = 2.0f;
	public float speed = 1.0f;
	public float stepDelay = 1.0f;

	float minY;
	float maxY;

	void Start() {
		if (isBreathing) {
			Invoke("StartBreathing", delay);
		}
		// Limits are set from the starting y, for example y 100 with distance 2 gives 98 to 102;
		// the delayed Invoke runs after they are set.
		this.minY = transform.position.y - this.distance;
		this.maxY = transform.position.y + this.distance;
	}

	public void StartBreathing() {
		isBreathing = true;
		this.Move();
	}

	private void Move() {
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", this.gameObject.transform.position.y,
			"to", (this.isMovingUp) ? this.minY : this.maxY,
			"time", this.speed,
			"delay", this.stepDelay,
			"easetype", iTween.EaseType.easeOutSine,
			"onupdate", (System.Action<object>)((value) => {
				this.SetY((float)value);
			}),
			"oncomplete", (System.Action<object>)((value) => {
				this.isMovingUp = !this.isMovingUp;
				// Clearing isBreathing lets the current leg finish and then stops the loop.
				if (this.isBreathing) {
					this.Move();
				}
			})
		));
	}

	void SetY(float value) {
		Vector3 pos = gameObject.GetComponent<RectTransform>().position;
		pos.y = value;
		transform.position = pos;
	}
}
