/*
 * ACC request class that adds no properties to RequestBase and carries no fields.
 */
namespace GameProtocol.ACC
{
    public class ACC50_Request : RequestBase
    {
    }
}
