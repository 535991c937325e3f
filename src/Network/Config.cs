/*
 * Two-valued setting with implicit values, NORMAL at 0 and HARDLY at 1, so NORMAL is the type's
 * default.
 */
namespace Network {
    public enum Config
    {
        NORMAL,
        HARDLY,
    }
}
