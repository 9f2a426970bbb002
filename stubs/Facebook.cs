// Stand-in for the Facebook SDK: it reaches no server. Nobody is signed in unless a test calls
// FB.SignInForTest, and a payment always answers unpaid (cancelled).
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity {
    public class Result {
        public string Error;
        public bool Cancelled;
        public string RawResult;
        public Dictionary<string, object> ResultDictionary = new();
    }

    public class AccessToken {
        public static AccessToken CurrentAccessToken;
        public string UserId;
    }

    public enum HttpMethod { GET }

    public static class FB {
        static string userName;

        public static bool IsLoggedIn {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        // Tests only.
        public static void SignInForTest(string id, string name) {
            AccessToken.CurrentAccessToken = new AccessToken { UserId = id };
            userName = name;
        }

        public static void Init(Action onInitComplete) {
            onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, Action<Result> callback) {
            callback(new Result { Cancelled = !IsLoggedIn });
        }

        // Answers "/me" with the signed-in user.
        public static void API(string query, HttpMethod method, Action<Result> callback) {
            Result result = new Result();
            result.ResultDictionary["name"] = userName;
            callback(result);
        }

        public static class Canvas {
            public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
                    string requestId, string pricepointId, string testCurrency, Action<Result> callback) {
                callback(new Result {
                    Cancelled = true,
                    RawResult = JsonSerializer.Serialize(new { product, action, quantity, status = "unpaid" })
                });
            }
        }
    }
}

// Score.cs imports this namespace and uses nothing in it.
namespace Facebook.MiniJSON {
    public static class Json { }
}

namespace Facebook.Unity.Example {
    // The SDK example's base menu: OnGUI draws GetGui, and the last result is what the menu shows.
    public abstract class MenuBase : MonoBehaviour {
        public string LastResponse = string.Empty;

        protected abstract void GetGui();

        protected void OnGUI() {
            this.GetGui();
        }

        protected bool Button(string label) {
            return GUILayout.Button(label);
        }

        protected void LabelAndTextField(string label, ref string text) {
            text = GUILayout.TextField(text);
        }

        protected void HandleResult(Result result) {
            if (result.Error != null) {
                this.LastResponse = "Error: " + result.Error;
            } else if (result.Cancelled) {
                this.LastResponse = "Cancelled: " + result.RawResult;
            } else {
                this.LastResponse = "Success: " + result.RawResult;
            }
            Debug.Log(this.LastResponse);
        }
    }
}
