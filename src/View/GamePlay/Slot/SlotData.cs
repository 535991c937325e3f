namespace View.GamePlay.Slot
{
    /// <summary>
    /// What the slot screen chose: the stake the spins and jackpot requests carry, and whether the
    /// reels run sped up.
    /// </summary>
    public static class SlotData
    {
        public static int BLIND;
        public static bool isSpeedUp;
    }
}
