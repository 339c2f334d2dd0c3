/*
 * Lists connection states backed by int: CONNECTED 0, DEMOMODE 1, DISCONNECTED 2.
 */
namespace LANVETEC.ViewModel
{
    public enum ConnectionStatus:int
    {
        CONNECTED, DEMOMODE, DISCONNECTED
    }
}
