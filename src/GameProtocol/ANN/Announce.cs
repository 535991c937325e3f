/*
 * A single announcement; StartTime is kept as a string, not as a DateTime.
 */
namespace GameProtocol.ANN
{
    public class Announce
    {
        public int AnnouneId { get; set; }

        public string Title { get; set; }

        public string Content { get; set; }

        public string StartTime { get; set; }
    }
}
