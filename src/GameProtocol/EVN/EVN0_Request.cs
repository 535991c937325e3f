/*
 * EVN request class that adds no properties to RequestBase and carries no fields.
 */
namespace GameProtocol.EVN
{
    public class EVN0_Request : RequestBase
    {
    }
}
