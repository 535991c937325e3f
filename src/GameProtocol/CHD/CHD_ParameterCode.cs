namespace GameProtocol.CHD
{
    /// <summary>
    /// Chat keys. The client parses the CHD9 push with BSF9_Push, so CHD9 travels with the BSF
    /// keys Nickname (21) and Message (28), not these.
    /// </summary>
    public enum CHD_ParameterCode : byte
    {
        Nickname = 10,
        Message = 11,
    }
}
