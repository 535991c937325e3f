/*
 * An element of SLF2's WinLines: Index, Icon and WinCash by name.
 */
namespace GameProtocol.SLF
{
    public class Slot5WinLine
    {
        public byte Index { get; set; }

        public byte Icon { get; set; }

        public long WinCash { get; set; }
    }
}
