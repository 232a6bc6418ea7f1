using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine.Events;
using utils;

/// <summary>
/// The leaderboard: users from the server's top list, best first.
/// </summary>
internal static class FacebookData
{
    public static List<FacebookUserData> Users = new List<FacebookUserData>();

    public static void DoSort()
    {
        Users = Users.OrderByDescending(x => x.Scores).ToList();
    }

    /// <summary>
    /// Replaces the list with the users of a server answer.
    /// </summary>
    public static void Load(JSONArray users)
    {
        Users.Clear();
        for (var i = 0; i < users.Count; i++)
        {
            var user = new FacebookUserData();
            user.Update(users[i]);
            Users.Add(user);
        }
    }

    /// <summary>
    /// Gives the user's entry in Users (added if missing) with the name Facebook has for the user.
    /// </summary>
    public static void LoadUserInfo(string vid, UnityAction<FacebookUserData> callback)
    {
        var user = Users.Find(x => x.Vid == vid);
        if (user == null)
        {
            user = new FacebookUserData { Vid = vid };
            Users.Add(user);
        }
        FB.API("/" + vid + "?fields=name", HttpMethod.GET, result =>
        {
            user.Name = (string)result.ResultDictionary["name"];
            user.IsActive = true;
            callback(user);
        });
    }
}
