/*
 * Event entry: an int id and EventType, a Title, the IsNew and IsShow flags, icon, image and lobby
 * image strings, EventInfo text, and TopEvent and JoinEvent strings.
 */
namespace GameProtocol.EVN
{
    public class EventDetail
    {
        public int EventId { get; set; }

        public string Title { get; set; }

        public bool IsNew { get; set; }

        public string UrlIcon { get; set; }

        public string UrlImage { get; set; }

        public string EventInfo { get; set; }

        public string TopEvent { get; set; }

        public int EventType { get; set; }

        public string JoinEvent { get; set; }

        public string ImageLobby { get; set; }

        public bool IsShow { get; set; }
    }
}
