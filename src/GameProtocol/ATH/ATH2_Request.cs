/*
 * ATH request class that adds no properties to RequestBase and carries no fields.
 */
namespace GameProtocol.ATH
{
    public class ATH2_Request : RequestBase
    {
    }
}
