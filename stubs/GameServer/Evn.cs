// Part of the stand-in of the game's server: EVN, the events. The lobby's events with their banners
// and pages (EVN0) and the popups shown after login (EVN1), from small lists.
using GameProtocol.EVN;

namespace GameServer
{
    public static class Evn
    {
        /// <summary>
        /// EventType 0 joins the game JoinEvent, 1 opens the page JoinEvent, 2 opens charging;
        /// IsShow puts the event's banner in the lobby.
        /// </summary>
        public static readonly EventDetail[] Events =
        {
            new EventDetail
            {
                EventId = 1, Title = "Đua top Mini Poker", IsNew = true, IsShow = true, EventType = 0, JoinEvent = "MINI_POKER",
                UrlIcon = Placeholder.ImageUrl("event1-icon", 64, 64), UrlImage = Placeholder.ImageUrl("event1", 600, 300),
                ImageLobby = Placeholder.ImageUrl("event1-lobby", 400, 150),
                EventInfo = "https://example.com/events/1/rules", TopEvent = "https://example.com/events/1/top",
            },
            new EventDetail
            {
                EventId = 2, Title = "Nạp thẻ nhận quà", IsNew = false, IsShow = true, EventType = 2, JoinEvent = string.Empty,
                UrlIcon = Placeholder.ImageUrl("event2-icon", 64, 64), UrlImage = Placeholder.ImageUrl("event2", 600, 300),
                ImageLobby = Placeholder.ImageUrl("event2-lobby", 400, 150),
                EventInfo = "https://example.com/events/2/rules", TopEvent = "https://example.com/events/2/top",
            },
            new EventDetail
            {
                EventId = 3, Title = "Theo dõi trang cộng đồng", IsNew = false, IsShow = false, EventType = 1, JoinEvent = "https://example.com/community",
                UrlIcon = Placeholder.ImageUrl("event3-icon", 64, 64), UrlImage = Placeholder.ImageUrl("event3", 600, 300),
                ImageLobby = string.Empty, EventInfo = "https://example.com/events/3/rules", TopEvent = "https://example.com/events/3/top",
            },
        };

        /// <summary>
        /// PopupType 0 is an image (PopupInfo: the link it opens), 2 a text, 1 a web page.
        /// </summary>
        public static readonly Popup[] Popups =
        {
            new Popup { PopupType = 0, UrlImage = Placeholder.ImageUrl("popup1", 500, 300), PopupInfo = "https://example.com/events/1/rules" },
            new Popup { PopupType = 2, UrlImage = string.Empty, PopupInfo = "Nạp thẻ hôm nay nhận thêm 20% PELRINIX." },
            new Popup { PopupType = 1, UrlImage = string.Empty, PopupInfo = "https://example.com/news" },
        };

        public static void Register(Server server)
        {
            server.Register("EVN0", (session, request) => Wire.Ok().Put(EVN_ParameterCode.Events, Events), false);
            server.Register("EVN1", (session, request) => Wire.Ok().Put(EVN_ParameterCode.Events, Popups), true);
        }
    }
}
