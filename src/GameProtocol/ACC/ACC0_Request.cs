/*
 * ACC request class that adds no properties to RequestBase, so it carries only what the base
 * holds.
 */
namespace GameProtocol.ACC
{
    public class ACC0_Request : RequestBase
    {
    }
}
