/*
 * Receives an update by function name with untyped parameters, matching the shape of
 * IController.OnHandleUIEvent.
 */
namespace Interface
{
    public interface IView
    {
        void OnUpdateView(string Function, params object[] Params);
    }
}
