namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Gradient direction enum.
    /// </summary>
    public enum GradientDir
    {
        /// <summary>
        /// Vertical is 0, the default for an unset field.
        /// </summary>
        Vertical,
        Horizontal,
        DiagonalLeftToRight,//bottomleft to topright
        DiagonalRightToLeft //topleft to bottomright
    }
}
