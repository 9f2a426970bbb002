/*
 * Signs the player in through the Facebook SDK as a chain of callbacks: Start initialises, OnInit
 * asks for the public profile, OnLogIn stores the user id and queries /me, and OnMe stores the
 * name. Until that chain succeeds, GetId and GetName return empty strings.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

// Facebook sign-in. Score posts under the id and name kept here.
public class FBController : MonoBehaviour {
    string id = string.Empty;
    string playerName = string.Empty;

    void Start() {
        FB.Init(this.OnInit);
    }

    void OnInit() {
        FB.LogInWithReadPermissions(new List<string>() { "public_profile" }, this.OnLogIn);
    }

    void OnLogIn(Result result) {
        if (FB.IsLoggedIn) {
            this.id = AccessToken.CurrentAccessToken.UserId;
            FB.API("/me", HttpMethod.GET, this.OnMe);
        }
    }

    void OnMe(Result result) {
        if (result.Error == null) {
            this.playerName = (string)result.ResultDictionary["name"];
        }
    }

    public string GetId() {
        return this.id;
    }

    public string GetName() {
        return this.playerName;
    }
}
