namespace BrareVo.Views.Common
{
    /// <summary>
    /// Keeps the namespace that PokemonScript import; nothing of it is used.
    /// </summary>
    internal static class NamespaceHolder
    {
    }
}
