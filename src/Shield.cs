using UnityEngine;

public class Shield : MonoBehaviour {

    // Each call restarts the countdown, so a second pick-up renews the shield.
    public void SetShieldDuration(float duration) {
        CancelInvoke();
        Invoke("Expire", duration);
    }

    void Expire() {
        Destroy(gameObject);
    }
}
