/*
 * Lifecycle contract: a start and stop pair, plus a UI-event entry point that takes a function
 * name and loose arguments, the same shape IView uses for updates.
 */
namespace Interface
{
    public interface IController
    {
        //----Lifecycle class---
        void StartController();
        void StopController();
        void OnHandleUIEvent(string Function, params object[] Params);
    }
}
