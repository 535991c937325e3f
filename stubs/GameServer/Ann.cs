// Part of the stand-in of the game's server: ANN, the inbox. Its categories (ANN0) and each
// category's announcements (ANN1), from small lists.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using GameProtocol.ANN;

namespace GameServer
{
    public static class Ann
    {
        public static readonly AnnCate[] Cates =
        {
            new AnnCate { CateId = 1, CateName = "Tin tức" },
            new AnnCate { CateId = 2, CateName = "Khuyến mãi" },
        };

        /// <summary>
        /// The announcements with the category each is in, newest first.
        /// </summary>
        public static readonly (byte CateId, Announce Announce)[] Announces =
        {
            (1, new Announce { AnnouneId = 3, StartTime = "2026-12-15 09:00", Title = "Bảo trì hệ thống", Content = "Hệ thống bảo trì từ 2h đến 4h sáng thứ Hai." }),
            (1, new Announce { AnnouneId = 1, StartTime = "2026-12-01 08:00", Title = "Ra mắt Cao Thấp", Content = "Trò chơi Cao Thấp đã có trong sảnh." }),
            (2, new Announce { AnnouneId = 2, StartTime = "2026-12-10 10:00", Title = "Tặng 20% thẻ nạp", Content = "Nạp thẻ trong tuần nhận thêm 20% PELRINIX." }),
        };

        public static void Register(Server server)
        {
            server.Register("ANN0", (session, request) => Wire.Ok().Put(ANN_ParameterCode.AnnCates, Cates), false);
            server.Register("ANN1", List, false);
        }

        private static JObject List(Session session, JObject request)
        {
            byte cate = request.Get<byte>(ANN_ParameterCode.CateId);
            if (Array.Find(Cates, c => c.CateId == cate) == null)
            {
                return Wire.Error("Mục tin không tồn tại");
            }
            return Wire.Ok().Put(ANN_ParameterCode.Announces, Array.FindAll(Announces, a => a.CateId == cate).Select(a => a.Announce).ToArray());
        }
    }
}
