/*
 * Tracks the running score, shows it in the Hood/Score text and keeps a local best in the
 * PlayerPrefs key score. SaveScore builds a signed OBJPostScore and posts it as base64 JSON.
 * RefreshLeaderboard fetches base64 JSON rows and rebuilds the children of LeaderboardContent from
 * leaderboardItemPrefab. Each request is awaited in its own coroutine, so results arrive frames
 * later and errors are only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;
using Facebook.MiniJSON;
using UnityEngine.UI;
using System;

public class Score : MonoBehaviour {

  public GameObject leaderboardItemPrefab;

  void Start () {
    ResetScore();
    if (!PlayerPrefs.HasKey("score")) {
      PlayerPrefs.SetInt("score", 0);
    }
    RefreshLeaderboard();
  }

  private float score;
  public float iceScore = 0.1f;
  public float meteorScore = 0.2f;

  public void ResetScore () {
    score = 0;
    UpdateScore();
  }

  public void IncreaseScore (bool isIce = true) {
    // Points are fractional: by default each ice hit adds 0.1 and each meteor 0.2. The display and
    // saving truncate the total, so 2.5 shows as 2.
    score += isIce ? iceScore : meteorScore;
    UpdateScore();
  }

  public int GetScore () {
    return (int)score;
  }

  private void UpdateScore () {
    string txt = ((int)score).ToString();
    GameObject.Find("Hood/Score").GetComponent<Text>().text = txt;
  }

  public void SaveScore () {
    // Only a higher whole score replaces the stored best, but the score is posted every time.
    if (PlayerPrefs.GetInt("score") < (int)score) {
        PlayerPrefs.SetInt("score", (int)score);
    }

    OBJPostScore newScore = new OBJPostScore();

    // Without an FB login, the post carries an empty id and a fixed placeholder name.
    if (FB.IsLoggedIn) {
        newScore.FACEBOOK_ID = GameObject.Find("FB").GetComponent<FBController>().GetId();
        newScore.NAME = GameObject.Find("FB").GetComponent<FBController>().GetName();
    } else {
        newScore.FACEBOOK_ID = String.Empty;
        newScore.NAME = "Not Authenticated";
    }
    newScore.DEVICE_ID = SystemInfo.deviceUniqueIdentifier;
    newScore.DEVICE_NAME = SystemInfo.deviceName;
    newScore.DEVICE_MODEL = SystemInfo.deviceModel;
    newScore.SCORE = this.GetScore().ToString();
    // Signing must come after every field is set, because the signature covers all of them.
    newScore.Sign();
    PostScore(JsonUtility.ToJson(newScore));
  }

  public int GetHighestScore () {
    return PlayerPrefs.GetInt("score");
  }

  private WWW PostScore (string data) {
    WWWForm form = new WWWForm();
    form.AddField("data", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(data)));
    WWW request = new WWW("https://scores.example/api/score", form);
    StartCoroutine(WaitForPostScoreRequest(request));
    return request;
  }

  IEnumerator WaitForPostScoreRequest (WWW data) {
    yield return data;
    if (data.error != null)
    {
        Debug.Log("There was an error sending request: " + data.error);
    }
  }

  public void RefreshLeaderboard () {
    GetLeaderboard();
  }

  private WWW GetLeaderboard () {
    WWWForm form = new WWWForm();
    WWW request = new WWW("https://scores.example/api/leaderboard", form);
    StartCoroutine(WaitForLeaderboardRequest(request));
    return request;
  }

  IEnumerator WaitForLeaderboardRequest (WWW data) {
    yield return data;
    if (data.error != null)
    {
        Debug.Log("There was an error sending request: " + data.error);
    } else {
        if (!data.text.Equals("ERROR") && !data.text.Equals(String.Empty)) {
          string jsonStringReady = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(data.text));
          // JsonUtility cannot read a top-level array, so the decoded array is wrapped as the
          // items field of OBJLeaderboardItems.
          OBJLeaderboardItems leaderboardItems = JsonUtility.FromJson<OBJLeaderboardItems>("{\"items\":" + jsonStringReady + "}");

          GameObject LeaderboardContent = GameObject.Find("LeaderboardContent");

          // Old rows are removed first; Destroy takes effect at the end of the frame.
          foreach (Transform obj in LeaderboardContent.transform) {
              Destroy(obj.gameObject);
          }

          int num = 1;

          foreach (OBJLeaderboardItem item in leaderboardItems.items) {
            GameObject newLeaderboardItem = Instantiate(leaderboardItemPrefab, LeaderboardContent.transform);
            newLeaderboardItem.transform.Find("Panel/TNumber").GetComponent<Text>().text = num.ToString();
            newLeaderboardItem.transform.Find("Panel/TName").GetComponent<Text>().text = item.NAME;
            // SCORE is parsed with the invariant culture so a dot decimal works on any locale,
            // then truncated, so 12.7 shows as 12.
            newLeaderboardItem.transform.Find("Panel/TScore").GetComponent<Text>().text = ((int)float.Parse(item.SCORE, System.Globalization.CultureInfo.InvariantCulture)).ToString();
            num++;
          }

        }
    }
  }

}
