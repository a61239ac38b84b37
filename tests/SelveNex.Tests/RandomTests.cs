using Xunit;

namespace SelveNex.Tests
{
    // Sellaren.Random drives every roll of the game (damage, dodges, shop stock): the same seed must replay
    // the same rolls, and integer ranges exclude their upper bound.
    public class RandomTests
    {
        [Fact]
        public void SameSeedGivesSameRollsAndIntRangeExcludesMax()
        {
            var a = new Sellaren.Random(42);
            var b = new Sellaren.Random(42);
            bool sawTop = false;
            for (int i = 0; i < 500; i++)
            {
                int roll = a.Range(0, 3);
                Assert.Equal(roll, b.Range(0, 3));
                Assert.InRange(roll, 0, 2);
                sawTop |= roll == 2;
                var p = a.insideUnitCircle;
                b.Range(0f, 1f); b.Range(0f, 1f);
                Assert.True(p.magnitude <= 1.0001f);
            }
            Assert.True(sawTop);
        }
    }
}
