using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Galbezo.Social.Facebook
{
    public static class FacebookUtils
    {
        // ############### FILE STORAGE ###############

        /// <summary>
        /// Returns the directory where avatar image for leaderboard are stored.
        /// </summary>
        /// <returns></returns>
        public static string GetLeaderboardAvatarDirectory()
        {
            // Under persistentDataPath, so cached avatars survive app restarts.
            return Application.persistentDataPath + "/FacebookImages/";
        }

        public static string GetAvatarImagePath(string UserID)
        {
            // One file per user ID. For example, "123" maps to ".../FacebookImages/123.jpg".
            return GetLeaderboardAvatarDirectory() + UserID + ".jpg";
        }

        // ############### TOOLS ###############

        /// <summary>
        /// Returns the picture url from a given graph result
        /// </summary>
        /// <param name="rawResult"></param>
        /// <returns></returns>
        public static string DeserializePictureURLString(string rawResult)
        {
            // Expects a body shaped like {"data":{"url":...}}, as returned with redirect=false.
            // Returns null when the body is not a JSON object.
            Dictionary<string, object> pictureUrlDict = MiniJSON.Json.Deserialize(rawResult) as Dictionary<string, object>;

            if (pictureUrlDict == null)
            {
                return null;
            }

            Dictionary<string, object> data = (Dictionary<string, object>)pictureUrlDict["data"];

            if (data == null)
            {
                return null;
            }

            return (string)data["url"];
        }

        /// <summary>
        /// Returns the url part for the picture request
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetPictureURL(string userId, int? width = null, int? height = null, string type = null)
        {
            string url = string.Format("/{0}/picture", userId);
            string query = width != null
                ? "&width=" + width.ToString()
                : string.Empty;
            query += height != null
                ? "&height=" + height.ToString()
                : string.Empty;
            query += type != null
                ? "&type=" + type
                : string.Empty;
            // With redirect=false, Graph returns JSON holding the URL instead of the image itself,
            // which DeserializePictureURLString relies on.
            query += "&redirect=false";
            if (query != string.Empty)
            {
                // For example, GetPictureURL("123", 100) gives
                // "/123/picture?g&width=100&redirect=false".
                url += ("?g" + query);
            }
            return url;
        }
    }
}
