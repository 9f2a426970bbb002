/*
 * One leaderboard row filled by JsonUtility; SCORE arrives as text and is parsed later.
 */
using UnityEngine;

[System.Serializable]
public class OBJLeaderboardItem {

	public string NAME;
	public string SCORE;

}
