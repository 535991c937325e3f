namespace Listener
{
    /// <summary>
    /// Waits for the response to one request: Network runs its handler as a coroutine when the
    /// response with the request's CodeRun arrives.
    /// </summary>
    public class DataListener
    {
        public DataListener(HandleResponse handler)
        {
            Handler = handler;
        }

        public HandleResponse Handler { get; private set; }
    }
}
