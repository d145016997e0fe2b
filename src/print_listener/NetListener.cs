/*
 * Declares an empty internal class in the print_listener namespace.
 */
namespace print_listener
{
    class NetListener
    {
    }
}
