/*
 * Removes a rock at once, first cloning its debris prefab at the rock's position if asked.
 */
using UnityEngine;

public class Rock : MonoBehaviour {
    public GameObject debris;

    public void DestroyObject(bool leaveDebris) {
        if (leaveDebris) {
            Instantiate(this.debris, transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
        }
        Destroy(gameObject);
    }
}
