/*
 * Byte keys 10 to 29 without gaps; values are explicit, so a new member needs the next free
 * number, 30, rather than relying on its position in the list.
 */
using System;
namespace GameProtocol.LOB
{
    public enum LOB_ParameterCode:byte
    {
        GameId = 10,
        Channel = 11,
        Level = 12,
        Blind =13,
        TableId = 14,
        Username = 15,
        Position = 16,
        LevelName = 17,
        Cash = 18,
        Ruby = 19,
        TableState = 20,
        Avatar = 21,
        Exp = 22,
        Type = 23,
        TablePass = 24,
        TotalViewers =25,
        TopTables = 26,
        Message = 27,

        InviteTimeOut = 28,
        NumberOfInvitedPlayers = 29
    }
}
