/*
 * Covers scoring, the signed score post, the leaderboard, the Facebook sign-in path and the pay
 * menu, reading posts back from ScoreServer.posted and rows from the leaderboard's children.
 * Score(n) sends n meteor hits, and five of them make one point.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Facebook.Unity;
using Facebook.Unity.Example;
using UnityEngine;
using Xunit;

public class ScoreTests : GameTest {
    [Fact]
    public void IceAndMeteorsScoreWholePointsOnTheHoodAndTheBestIsKept() {
        Start();
        // Five ice calls and three meteor hits show as a whole 1 on the hood. Saving, resetting to
        // 0 and saving again keeps the best at 1.
        Run("call Score IncreaseScore", "call Score IncreaseScore", "call Score IncreaseScore", "call Score IncreaseScore", "call Score IncreaseScore");
        Score(3);
        Assert.Equal(1, Find<Score>("Score").GetScore());
        Assert.Equal("1", Text("Hood/Score"));
        Run("call Score SaveScore", "call Score ResetScore", "call Score SaveScore");
        Assert.Equal("0", Text("Hood/Score"));
        Assert.Equal(1, Find<Score>("Score").GetHighestScore());
    }

    [Fact]
    public void SaveScorePostsASignedScoreNotAuthenticatedWhenNobodySignedIn() {
        Start();
        Score(5);
        Run("call Score SaveScore");
        // Exactly one post is made. With nobody signed in, the Facebook ID is empty and the name
        // is "Not Authenticated". The signature is the lowercase hex SHA-256 of the six field
        // values, joined in this order with the signing key appended.
        JsonElement post = ScoreServer.posted.Single();
        string[] fields = new[] { "FACEBOOK_ID", "DEVICE_ID", "DEVICE_NAME", "DEVICE_MODEL", "NAME", "SCORE" }
            .Select(field => post.GetProperty(field).GetString()).ToArray();
        Assert.Equal(new[] { "", "stand-in-device", "stand-in", "Stand-in PC", "Not Authenticated", "1" }, fields);
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(string.Concat(fields) + "YOUR_SCORE_SIGNING_SECRET"));
        Assert.Equal(Convert.ToHexStringLower(hash), post.GetProperty("SIGNATURE").GetString());
    }

    [Fact]
    public void TheLeaderboardShowsARowAScoreBestFirstAndAnEmptyAnswerChangesNothing() {
        Start();
        Score(5);
        Run("call Score SaveScore");
        // The score is not reset between saves, so 15 hits post 3 after the first post of 1.
        // Refreshing twice still gives one row per score, best first.
        Score(10);
        Run("call Score SaveScore", "call Score RefreshLeaderboard", "call Score RefreshLeaderboard", "frames 1");
        string rows = "1 Not Authenticated 3 | 2 Not Authenticated 1";
        Assert.Equal(rows, string.Join(" | ", GameObject.Find("LeaderboardContent").transform.Cast<Transform>()
            .Select(row => string.Join(" ", new[] { "TNumber", "TName", "TScore" }.Select(t => row.Find("Panel/" + t).GetComponent<UnityEngine.UI.Text>().text)))));
        // With nothing posted the server's answer is empty, and the two existing rows stay.
        ScoreServer.posted.Clear();
        Run("call Score RefreshLeaderboard", "frames 1");
        Assert.Equal(2, GameObject.Find("LeaderboardContent").transform.Cast<Transform>().Count());
    }

    [Fact]
    public void FBControllerKeepsTheSignedInPlayerAndTheScoreIsPostedUnderThem() {
        Start();
        Assert.False(FB.IsLoggedIn);
        Engine.Reset();
        // Signing in before Start lets the FB controller report ID 42 and name Ann, and the score
        // post carries them in place of the unauthenticated values.
        FB.SignInForTest("42", "Ann");
        Start();
        Assert.Equal("42 Ann", Find<FBController>("FB").GetId() + " " + Find<FBController>("FB").GetName());
        Run("call Score SaveScore");
        JsonElement post = ScoreServer.posted.Single();
        Assert.Equal("42 Ann", post.GetProperty("FACEBOOK_ID").GetString() + " " + post.GetProperty("NAME").GetString());
    }

    [Fact]
    public void PayAsksForTheTypedProductAndShowsTheUnpaidAnswer() {
        Start();
        MenuBase pay = Find<MenuBase>("PayMenu");
        // Typing alone sends nothing. The click sends the typed product with quantity 1 and shows
        // the unpaid answer prefixed with "Cancelled:". An empty field is sent as an empty product
        // string.
        Run("type Sword");
        Assert.Equal("", pay.LastResponse);
        Run("click Call Pay");
        Assert.Equal("Cancelled: {\"product\":\"Sword\",\"action\":\"purchaseitem\",\"quantity\":1,\"status\":\"unpaid\"}", pay.LastResponse);
        Run("type ", "click Call Pay");
        Assert.Contains("\"product\":\"\"", pay.LastResponse);
    }
}
