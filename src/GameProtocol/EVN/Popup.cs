/*
 * Popup entry holding an int PopupType, an image URL string and PopupInfo text.
 */
namespace GameProtocol.EVN
{
    public class Popup
    {
        public int PopupType { get; set; }

        public string UrlImage { get; set; }

        public string PopupInfo { get; set; }
    }
}
