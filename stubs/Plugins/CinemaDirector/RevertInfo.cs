// Stand-in for CinemaDirector's RevertInfo: a snapshot an item could be reverted to; nothing is reverted.
namespace CinemaDirector.Helpers
{
    public class RevertInfo
    {
    }
}
