// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in as the test account named by FB_TEST_USER, answered at once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public static class FB
    {
        const string TestUserVariable = "FB_TEST_USER";

        // The test account's JSON object, kept from the last successful login.
        static string userJson;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Does nothing in this stub, unlike the SDK, which logs an app activation event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// Succeeds with the account in FB_TEST_USER; cancelled when it is unset or empty.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Result result = new Result();
            string text = Environment.GetEnvironmentVariable(TestUserVariable);

            if (string.IsNullOrEmpty(text))
            {
                result.Cancelled = true;
                result.RawResult = "{\"cancelled\":true}";
            }
            else
            {
                try
                {
                    using (JsonDocument document = JsonDocument.Parse(text))
                    {
                        string userId = document.RootElement.GetProperty("id").GetString();
                        // Every permission asked for is granted in this stub, while the SDK grants
                        // only those the user accepts.
                        List<string> granted = permissions != null ? permissions.ToList() : new List<string>();

                        userJson = document.RootElement.GetRawText();
                        AccessToken.CurrentAccessToken = new AccessToken("test-token-" + userId, userId, granted);
                        result.AccessToken = AccessToken.CurrentAccessToken;
                        result.RawResult = JsonSerializer.Serialize(new { user_id = userId, access_token = result.AccessToken.TokenString, granted_permissions = granted });
                    }
                }
                catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException)
                {
                    result.Error = TestUserVariable + " is not a JSON object with a string \"id\": " + e.Message;
                }
            }

            if (callback != null)
            {
                callback(result);
            }
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Answers "me", "me/permissions" (GET lists, DELETE revokes and logs out) and "me/friends" for the test account.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Result result = new Result();
            // The query string, fields included, is dropped, so "me" answers the whole
            // FB_TEST_USER object, while the Graph API answers only the fields asked for.
            string path = (query ?? string.Empty).Split('?')[0].Trim('/');

            if (!IsLoggedIn)
            {
                result.Error = "not logged in";
            }
            else if (path == "me")
            {
                result.RawResult = userJson;
            }
            else if (path == "me/permissions" && method == HttpMethod.DELETE)
            {
                LogOut();
                result.RawResult = "{\"success\":true}";
            }
            else if (path == "me/permissions")
            {
                var data = AccessToken.CurrentAccessToken.Permissions.Select(p => new { permission = p, status = "granted" });
                result.RawResult = JsonSerializer.Serialize(new { data = data });
            }
            else if (path == "me/friends")
            {
                result.RawResult = "{\"data\":[]}";
            }
            else
            {
                result.Error = "unknown query: " + query;
            }

            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
