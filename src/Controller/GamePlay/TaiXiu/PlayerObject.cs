namespace Controller.GamePlay.TaiXiu
{
    /// <summary>
    /// A player at the Tai Xiu table: the seat and what the table shows of them.
    /// </summary>
    public class PlayerObject
    {
        public int POSITION;
        public long MONEY;
        public string NICKNAME;
        public string AVATAR;

        public void InitData(string nickname, long cash, string avatar)
        {
            NICKNAME = nickname;
            MONEY = cash;
            AVATAR = avatar;
        }
    }
}
