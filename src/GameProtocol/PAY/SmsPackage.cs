/*
 * An element of PAY6's SmsPackages: two longs filled by name.
 */
namespace GameProtocol.PAY
{
    public class SmsPackage
    {
        public long Amount { get; set; }

        public long Cash { get; set; }
    }
}
