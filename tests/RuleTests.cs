/*
 * Checks RandomGood and Tile.regenTile by drawing thousands of values and comparing the counts
 * with the expected spread.
 */
using System.Linq;
using Xunit;

namespace TribbleExtinction.Tests
{
    /// <summary>The rules play rests on: the shared random sequence and the weighted tile pick.</summary>
    public class RuleTests
    {
        [Fact]
        public void RandomGoodStaysInRangeFollowsPosAndToleratesAnUpperBoundBelowTheLower()
        {
            RandomGood rand = new RandomGood();
            rand.pos = 0;
            double[] doubles = Enumerable.Range(0, 2000).Select(_ => rand.NextDouble()).ToArray();
            // All 2000 draws must stay below 1, and nearly all of them must differ.
            Assert.All(doubles, d => Assert.InRange(d, 0, 0.9999999));
            Assert.True(doubles.Distinct().Count() > 1990);

            int[] ints = Enumerable.Range(0, 2000).Select(_ => rand.Next(-10, 10)).ToArray();
            Assert.Equal(Enumerable.Range(-10, 20), ints.Distinct().OrderBy(i => i));

            RandomGood again = new RandomGood();
            again.pos = 0;
            // NextDouble reads only pos, so a fresh RandomGood at pos 0 repeats the first draw.
            Assert.Equal(doubles[0], again.NextDouble());

            // With max below min the span is negative: Next(32, 0) adds to 32 a value truncated
            // toward zero from above -32, giving 1 to 32.
            for (int x = 0; x < 32; x++)
                Assert.InRange(rand.Next(32, x), x, 32);
        }

        [Fact]
        public void RegenTilePicksInProportionToTheWeightsAndClearsThem()
        {
            Program.game = new Game1();
            Tile tile = new Tile();
            int[] picks = new int[4];
            for (int i = 0; i < 4000; i++)
            {
                tile.tendencies[0] = 1;
                tile.tendencies[1] = 3;
                tile.regenTile();
                picks[tile.TileType]++;
                Assert.Equal(new double[4], tile.tendencies);
            }
            // Weights 1 and 3 give type 1 three times in four, about 3000 of 4000 picks.
            Assert.InRange(picks[1], 2800, 3200);
            Assert.Equal(4000, picks[0] + picks[1]);
        }
    }
}
