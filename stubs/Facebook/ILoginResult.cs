// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the answer to a login.
namespace Facebook.Unity
{
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}
