/*
 * HOL request class that adds no properties to RequestBase and carries no fields.
 */
namespace GameProtocol.HOL
{
    public class HOL3_Request : RequestBase
    {
    }
}
