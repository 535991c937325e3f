namespace GameProtocol.OTP
{
    /// <summary>
    /// Keys of a one-time-code request, numbered from 10 like the other modules.
    /// </summary>
    public enum OTP_ParameterCode : byte
    {
        Phone = 10,
        Otp = 11,
    }
}
