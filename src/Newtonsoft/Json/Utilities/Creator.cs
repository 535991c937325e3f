/*
 * Parameterless factory returning a value typed as T, where D1 returns plain object.
 */
namespace Newtonsoft.Json.Utilities {
    internal delegate T Creator<T>();
}
