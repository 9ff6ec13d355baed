/*
 * One map cell: it collects four weights, one per tile type, and regenTile picks a type with
 * chance proportional to its weight, then clears the weights for the next round.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TribbleExtinction
{
    public class Tile
    {
        public int TileType;
        public double[] tendencies;

        public Tile() 
        {
            tendencies = new double[4];
            for (int i = 0; i < 4; i++)
                tendencies[i] = 0.0;
        }

        public void regenTile()
        {
            RandomGood rand = Program.game.rand;
            double sum = tendencies[0] + tendencies[1] + tendencies[2] + tendencies[3];
            // Weights 2, 1, 1, 0 sum to 4; a draw of 2.5 fails the first test but is under 2 + 1,
            // giving type 1. With all weights zero every test fails and the type becomes 3.
            double chosen = rand.NextDouble() * sum;
            if (chosen < tendencies[0])
                TileType = 0;
            else if (chosen < tendencies[0] + tendencies[1])
                TileType = 1;
            else if (chosen < tendencies[0] + tendencies[1] + tendencies[2])
                TileType = 2;
            else
                TileType = 3;
            for (int i = 0; i < 4; i++)
                tendencies[i] = 0.0;
        }

        public void render()
        {
        }
    };
}
