// Stand-in for DOTween: only its namespace DG.Tweening is imported (SelveNex/PawnInfo.cs); this empty type makes it exist.
namespace DG.Tweening
{
    internal static class DOTween
    {
    }
}
