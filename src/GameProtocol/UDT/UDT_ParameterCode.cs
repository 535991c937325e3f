/*
 * Byte keys 10 to 22 without gaps; values are explicit, so the numbers, not the order of
 * declaration, decide which byte key each member casts to.
 */
using System;

namespace GameProtocol.UDT
{
    public enum UDT_ParameterCode : byte
    {
        Version = 10 ,
        Platform = 11 ,
        DeviceID = 12 ,
        BundleUrl = 13 ,
        Language = 14 ,
        IsExChange = 15 ,
        VipPelrinixUrl = 16 ,
        VipPelrinixImage = 17 ,
        Hotline = 18 ,
        PolicyUrl = 19 ,
        FanpageUrl = 20 ,
        IsDistributor  = 21,
        FeeOTPMessage = 22

    }

}
