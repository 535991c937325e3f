/*
 * ANN request class that adds no properties to RequestBase and carries no fields.
 */
namespace GameProtocol.ANN
{
    public class ANN0_Request : RequestBase
    {
    }
}
