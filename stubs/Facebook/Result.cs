// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the one result class behind the result interfaces.
namespace Facebook.Unity
{
    internal class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }

        public string RawResult { get; set; }

        public bool Cancelled { get; set; }

        public AccessToken AccessToken { get; set; }
    }
}
