/*
 * Byte keys 10 to 12; Message is 10 here, though other key enums give a member of that name a
 * different number.
 */
using System;
namespace GameProtocol.MSG
{
    public enum MSG_ParameterCode:byte
    {
        Message = 10,
        Type = 11,
        Chats = 12,
    }
}
