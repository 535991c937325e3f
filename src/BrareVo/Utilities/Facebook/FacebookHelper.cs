/*
 * Wraps the Facebook SDK behind one shared instance. LoginFB starts the SDK when it isn't
 * initialised and asks for the three read permissions. The other calls send Graph API requests,
 * and their JSON replies are parsed with Json.NET before the caller's callback runs. Results reach
 * callers through the SDK's callbacks, not as return values.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using Newtonsoft.Json.Linq;

namespace BrareVo.Utilities.Facebook
{
    /// <summary>
    /// Facebook sign-in for the login form: it logs in with the permissions the game needs, checks
    /// that the friends permission was granted, and asks the Graph API.
    /// </summary>
    public class FacebookHelper
    {
        const string FriendsPermission = "user_friends";
        /// <summary>
        /// The friends permission is in the login list so that CheckFriendPermission can later
        /// confirm the player granted it.
        /// </summary>
        static readonly string[] permissions = { "public_profile", "email", FriendsPermission };

        public static readonly FacebookHelper Instance = new FacebookHelper();

        public class FacebookInvitableFriend
        {
            public string FacebookName;
        }

        public bool IsLoggedIn
        {
            get { return FB.IsLoggedIn; }
        }

        public void LoginFB(FacebookDelegate<ILoginResult> callback)
        {
            if (!FB.IsInitialized)
            {
                // ActivateApp runs from Init's completion callback, not right here.
                FB.Init(() => FB.ActivateApp());
            }
            FB.LogInWithReadPermissions(permissions, callback);
        }

        /// <summary>
        /// Tells whether the friends permission is granted to the game.
        /// </summary>
        public void CheckFriendPermission(Action<bool> listener)
        {
            FB.API("me/permissions", HttpMethod.GET, result =>
            {
                bool granted = false;
                // On an error the listener is still called, with false.
                if (string.IsNullOrEmpty(result.Error))
                {
                    foreach (JToken permission in JObject.Parse(result.RawResult)["data"])
                    {
                        // The |= keeps true once any entry matches. An entry for user_friends with
                        // status declined leaves it false.
                        granted |= (string)permission["permission"] == FriendsPermission && (string)permission["status"] == "granted";
                    }
                }
                listener(granted);
            });
        }

        public void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            FB.API(query, method, callback);
        }

        public void LogoutFB()
        {
            FB.LogOut();
        }

        public void LoadFBFriends(Action<bool, List<FacebookInvitableFriend>> callback)
        {
            FB.API("/me/friends", HttpMethod.GET, result =>
            {
                var friends = new List<FacebookInvitableFriend>();
                if (!string.IsNullOrEmpty(result.Error))
                {
                    // On an error the callback gets false and an empty list.
                    callback(false, friends);
                    return;
                }
                foreach (JToken friend in JObject.Parse(result.RawResult)["data"])
                {
                    // Only the name is taken from each entry of the data array.
                    friends.Add(new FacebookInvitableFriend { FacebookName = (string)friend["name"] });
                }
                callback(true, friends);
            });
        }
    }
}
