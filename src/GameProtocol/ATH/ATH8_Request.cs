/*
 * ATH request class that adds no properties to RequestBase and carries no fields.
 */
namespace GameProtocol.ATH
{
    public class ATH8_Request : RequestBase
    {
    }
}
