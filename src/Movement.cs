/*
 * Makes the object hop every 4 to 10 seconds by replacing its Rigidbody velocity with a
 * straight-up speed between minJumpY and maxJampY, so any sideways motion stops.
 */
using UnityEngine;

public class Movement : MonoBehaviour {

  public float minJumpY = 2.0f;
  public float maxJampY = 4.0f;

	void Start () {
    Invoke("Move", Random.Range(4.0f, 10.0f));
	}



  private void Move() {
    Rigidbody rb = GetComponent<Rigidbody>();
    rb.velocity = new Vector3(0, Random.Range(minJumpY, maxJampY), 0);
    Invoke("Move", Random.Range(4.0f, 10.0f));
  }

}
