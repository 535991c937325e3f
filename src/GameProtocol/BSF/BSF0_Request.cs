/*
 * BSF request class that adds no properties to RequestBase and carries no fields.
 */
namespace GameProtocol.BSF
{
    public class BSF0_Request : RequestBase
    {
    }
}
