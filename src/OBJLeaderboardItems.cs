/*
 * Gives JsonUtility a root object, since it cannot parse a bare JSON array.
 */
using System.Collections.Generic;
using UnityEngine;

public class OBJLeaderboardItems {

	public List<OBJLeaderboardItem> items;

}
