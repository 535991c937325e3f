/*
 * Two import conversion shapes: an internal object-to-object one and a public generic one from
 * TJson to TValue.
 */
namespace LitJson
{
	internal delegate object ImporterFunc (object input);
public	delegate TValue ImporterFunc<TJson, TValue> (TJson input);
}
