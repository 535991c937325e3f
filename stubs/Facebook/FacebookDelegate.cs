// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the callback of an SDK call.
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}
