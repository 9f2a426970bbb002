/*
 * Throws the child pieces of a broken item apart with random velocities, then fades every child's
 * material alpha together and destroys the whole object once alpha reaches zero; every direct
 * child needs a Rigidbody and a Renderer.
 */
using UnityEngine;

public class ItemDestroyed : MonoBehaviour {

    private bool canFade;
    public float speed = 2.2f;
    private float alpha = 1;

    void Start () {
      // The fade starts 0.1 seconds after spawning, so the pieces scatter at full opacity first.
      Invoke("FadeOut", 0.1f);
      foreach (Transform g in transform) {
        g.GetComponent<Rigidbody>().velocity = new Vector3(Random.Range(-2.0f, 2.0f), Random.Range(0.0f, 2.0f), Random.Range(-2.0f, 2.0f));
      }
	}

  private void Update () {
    if (canFade) {
      // At the default speed of 2.2 per second, alpha falls from 1 to 0 in about 0.45 seconds.
      alpha -= speed * Time.deltaTime;
      foreach (Transform g in transform) {
        var c = g.GetComponent<Renderer>().material.color;
        c.a = alpha;
        g.GetComponent<Renderer>().material.color = c;
      }
      if (alpha <= 0) {
        canFade = false;
        Destroy(gameObject);
      }
    }
  }

  private void FadeOut () {
    canFade = true;
  }

}
