// Stand-in for Json.NET's internal Newtonsoft.Json.Converters.IXmlNode, the base of the src fragments IXmlDeclaration and IXmlElement.
namespace Newtonsoft.Json.Converters
{
    public interface IXmlNode
    {
    }
}
