/*
 * After a wait of intervalMin to intervalMax seconds, and with a probability of chance percent,
 * spawns a random prefab from sounds at this position. It then schedules the next try whether or
 * not one played.
 */
using UnityEngine;

public class Sound : MonoBehaviour {

	public GameObject[] sounds;
	public int chance = 20;
	public float intervalMin = 10;
	public float intervalMax = 10;

	void Start () {
		Invoke("PlaySound", Random.Range(intervalMin, intervalMax));
	}

	private void PlaySound () {
		if(CanPlay(chance)) {
			if(sounds.Length > 0) {
				Instantiate(
					sounds[Random.Range(0, sounds.Length)],
					transform.position,
					Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f))
				);
			}
		}
		Invoke("PlaySound", Random.Range(intervalMin, intervalMax));
	}

	private bool CanPlay (float chance) {
		// With chance set to 20, this passes when Random.value is at most 0.2, about one try in
		// five.
		if(Random.value <= (chance / 100.0f)) {
			return true;
		} else {
			return false;
		}
	}

}
