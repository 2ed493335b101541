// Stand-in for Steamworks.NET's overlay event: m_bActive is 1 when the overlay opened, 0 when it closed.
namespace Steamworks
{
    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }
}
