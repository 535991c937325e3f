// Stand-in for Google Analytics for Unity (GoogleAnalyticsV4): the code imports the namespace and uses nothing from it, so one empty type makes it exist.
namespace GoogleAnalyticsV4
{
    internal static class GoogleAnalyticsV4Namespace
    {
    }
}
