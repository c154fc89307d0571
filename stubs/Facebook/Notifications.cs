// Stand-in for the Facebook "beat you" requests inbox: the requests are read from the server stand-in's seed.
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Facebook
{
    public class Notification
    {
        public long id;
        public string opponentId;
        public string opponentName;
        public string levelId;
        public long scoreId;
        public bool readed;
    }

    public static class NotificationController
    {
        public static List<Notification> Notifications
        {
            get { return Server.Notifications.Deserialize<List<Notification>>(new JsonSerializerOptions { IncludeFields = true }); }
        }

        public static void Delete(long id)
        {
            JsonArray all = Server.Notifications;
            for (int i = all.Count - 1; i >= 0; i--)
            {
                if ((long)all[i]["id"] == id)
                {
                    all.RemoveAt(i);
                }
            }
        }

        public static void SetAllReaded()
        {
            foreach (JsonNode notification in Server.Notifications)
            {
                notification["readed"] = true;
            }
        }
    }
}
