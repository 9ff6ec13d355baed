/*
 * Resource nodes: each sits at a random spot and, while the player's drone is inside its radius,
 * pours its store into the player's red, green or blue resource at its rate per second. When the
 * store runs out, the node moves to a new random point with a fresh store, rate and colour, and
 * leaves a dust puff. Game1 calls update then render every frame. Render shows the remaining store
 * as brightness and flickers while the drone stays.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TribbleExtinction
{
    public class Node
    {
        /// <summary>
        /// Shared by all nodes and loaded by the first one built.
        /// </summary>
        static Texture2D nodeTex = null;

        SoundEffect nodeSound;

        Vector2 position;
        /// <summary>
        /// Pickup radius kept squared, between 24 and 48 pixels before squaring, so 30 becomes 900.
        /// </summary>
        float dist2;

        float store;
        float rate;
        /// <summary>
        /// Count of consecutive updates with the drone in range; reset to 0 when it leaves.
        /// </summary>
        int active;
        NodeColor type;

        public Node()
        {
            if (nodeTex == null)
                nodeTex = Program.masterGame.Content.Load<Texture2D>("Node");
            bool good = false;

            nodeSound = Program.masterGame.Content.Load<SoundEffect>("ResourceBeamLoop");
            // Draws a new point until it is at least 64 pixels from each node already in NodeList
            // and outside the 200 by 200 top-left corner that holds the gun positions.
            while (!good)
            {
                good = true;
                position = new Vector2((float)Program.game.rand.NextDouble() * 896, (float)Program.game.rand.NextDouble() * 640);
                foreach (Node toCompare in Program.game.NodeList)
                    if ((position - toCompare.position).LengthSquared() < 64 * 64)
                        good = false;
                if (position.X < 200 && position.Y < 200)
                    good = false;
            }
            dist2 = (float)Program.game.rand.NextDouble() * 24 + 24;
            dist2 *= dist2;

            // Store lies in 8 to 14 and rate is store/2 plus 0 to 2, so store 10 gives a rate of 5
            // to 7 and drains in about 1.4 to 2 seconds.
            store = (float)Program.game.rand.NextDouble() * 6 + 8;
            rate = (float)Program.game.rand.NextDouble() * 2 + store / 2;

            type = (NodeColor)Program.game.rand.Next(0, 3);
        }

        public void update(GameTime gameTime)
        {
            if ((Program.game.myPlayer.dronePos - position).LengthSquared() < dist2)
            {
                Player player = Program.game.myPlayer;
                nodeSound.Play(0.2f, ((float)Program.game.rand.NextDouble() + 4) / 5, 0);
                if (store > 0)
                {
                    if (type == NodeColor.blue)
                        player.ResourceBlue += (float)gameTime.ElapsedGameTime.TotalSeconds * rate;
                    else if (type == NodeColor.green)
                        player.ResourceGreen += (float)gameTime.ElapsedGameTime.TotalSeconds * rate;
                    else if (type == NodeColor.red)
                        player.ResourceRed += (float)gameTime.ElapsedGameTime.TotalSeconds * rate;

                    // The last tick can push store below zero; the check below then moves the node
                    // in the same update.
                    store -= (float)gameTime.ElapsedGameTime.TotalSeconds * rate;
                }

                active++;
            }
            else
                active = 0;

            if (store <= 0)
            {
                // The node keeps its pickup radius across the move.
                position = new Vector2((float)Program.game.rand.NextDouble() * 896, (float)Program.game.rand.NextDouble() * 640);
                store = (float)Program.game.rand.NextDouble() * 6 + 8;
                rate = (float)Program.game.rand.NextDouble() * 2 + store / 2;

                type = (NodeColor)Program.game.rand.Next(0, 3);

                Program.game.effectLibrary.CreateDustPuffs(position);
            }
        }

        public void render(SpriteBatch spriteBatch, GameTime cTime)
        {
            Color color = Color.Black;
            // Brightness is store times 40 clamped to 0..255, so it stays full until store drops
            // under 6.4, and store 3 gives 120. The clamp tests the int, because the byte cast
            // alone would wrap 560 to 48.
            int intensity = (int)(store * 40);
            byte byteIntense = (byte)intensity;
            if (intensity > 255)
                byteIntense = 255;
            else if (intensity < 0)
                byteIntense = 0;
            // Bit 2 of active is set for updates 4 to 7, 12 to 15 and so on, so while the drone
            // stays the node switches between its colour and a random colour every four updates.
            if ((active & 4) != 4)
            {
                if (type == NodeColor.red)
                    color.R = byteIntense;
                else if (type == NodeColor.blue)
                    color.B = byteIntense;
                else if (type == NodeColor.green)
                    color.G = byteIntense;
            }
            else
            {
                // byteIntense falls below 32 as the store runs out; rand.Next then gives a value
                // between the two bounds all the same.
                color.R = (byte)Program.game.rand.Next(32, byteIntense);
                color.G = (byte)Program.game.rand.Next(32, byteIntense);
                color.B = (byte)Program.game.rand.Next(32, byteIntense);
            }

            spriteBatch.Draw(nodeTex, position, null, color, 0, new Vector2(nodeTex.Width / 2, nodeTex.Height / 2), 1, SpriteEffects.None, 0);
        }
    }
}
