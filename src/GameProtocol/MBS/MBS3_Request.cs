/*
 * MBS request class that adds no properties to RequestBase and carries no fields.
 */
namespace GameProtocol.MBS
{
    public class MBS3_Request : RequestBase
    {
    }
}
