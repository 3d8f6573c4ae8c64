namespace CurveExtended
{
    /// <summary>
    /// Tangent modes as KeyframeUtil packs them into two bits each; 0, a fresh key, is none of them.
    /// </summary>
    public enum TangentMode
    {
        Smooth = 1,
        Linear = 2,
        Stepped = 3
    }
}
