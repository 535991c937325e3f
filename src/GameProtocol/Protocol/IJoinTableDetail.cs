/*
 * Contract for an object that carries a game id and a table id as mutable strings.
 */
using System;
namespace GameProtocol.Protocol
{
    public interface IJoinTableDetail
    {
        String GameId { get; set; }
        String TableId { get; set; }
    }
}
