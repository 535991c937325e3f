/*
 * COU request class that adds no properties to RequestBase and carries no fields.
 */
namespace GameProtocol.COU
{
    public class COU0_Request : RequestBase
    {
    }
}
