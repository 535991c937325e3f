namespace GameProtocol.ANN
{
    /// <summary>
    /// Inbox keys, numbered from 10 like the other modules.
    /// </summary>
    public enum ANN_ParameterCode : byte
    {
        CateId = 10,
        AnnCates = 11,
        Announces = 12,
    }
}
