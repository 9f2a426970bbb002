/*
 * Declares a mobile flag and a public factor; Start is empty.
 */
using UnityEngine;

public class CanvasScaling : MonoBehaviour {
    private bool mobile;
    public float factor = 1f;

	void Start () {
    }
}
