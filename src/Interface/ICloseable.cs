/*
 * Contract for something that can be shown and closed; Close reports a bool outcome while Show
 * returns nothing.
 */
namespace Interface
{
    public interface ICloseable
    {
        void Show();
        bool Close();
    }
}
