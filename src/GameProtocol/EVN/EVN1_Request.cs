/*
 * EVN request class that adds no properties to RequestBase and carries no fields.
 */
namespace GameProtocol.EVN
{
    public class EVN1_Request : RequestBase
    {
    }
}
