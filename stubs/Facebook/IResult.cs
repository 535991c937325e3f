// Stand-in for the Facebook SDK for Unity (Facebook.Unity): what every SDK call answers.
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }
}
