/*
 * Two export callback shapes taking a value and a JsonWriter: an internal one over object and a
 * public generic one typed to T.
 */
namespace LitJson
{
	internal delegate void ExporterFunc (object obj, JsonWriter writer);
public	delegate void ExporterFunc<T> (T obj, JsonWriter writer);
}
