/*
 * Raises a level number on a timer: StartLevelUp raises it at once and then once every delay
 * seconds, Pause and Reset cancel the timer, and Resume waits a full delay before the next rise.
 */
using UnityEngine;

public class Level : MonoBehaviour {

    private int level = 0;
    public float delay = 60;

	void Start () {
      level = 0;
	}

    public int GetLevel () {
      return level;
    }

    public void Reset () {
      level = 0;
      CancelInvoke();
    }

    public void StartLevelUp () {
      LVLUp();
    }

    public void Pause () {
      CancelInvoke();
    }

    public void Resume () {
      Invoke("LVLUp", delay);
    }

    private void LVLUp () {
      level++;
			Invoke("LVLUp", delay);
    }

}
