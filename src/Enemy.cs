/*
 * An enemy that spawns on the right or bottom edge. While its life is above zero, each update
 * animates it, heads it for the player's ship or drone when one is near and otherwise lets it
 * wander, moving 0.7 px per call and bouncing off the screen edges. Getting close counts as a
 * bite: it adds one to the player's ship or drone corruption counter for that update and renders
 * with the chomp texture. With no life left it only steps its frame up to 7 and holds there.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TribbleExtinction
{
    public class Enemy
    {
        //Properties
        public int life;
        public Vector2 pos;
        float angle;
        int frameOffset;
        int cFrame;
        int sumTime;
        int size;
        Color shade;
        Vector2 Center;
        public bool poisoned;

        Texture2D tribbleTex, skugs_chomp4;

        bool biting;

        public Enemy(Game1 cGame, int tileSize)
        {
            //Super
            if (Program.game.rand.Next(0, 10) >= 5)
                pos = new Vector2(896, Program.game.rand.Next(0, 640));
            else
                pos = new Vector2(Program.game.rand.Next(0, 896), 640);

            tribbleTex = Program.masterGame.Content.Load<Texture2D>("scurry01");
            skugs_chomp4 = Program.masterGame.Content.Load<Texture2D>("skugs_chomp4");
            // A random start keeps enemies spawned together from changing frames in step.
            sumTime = Program.game.rand.Next(0, 200);

            //Self
            size = 14;
            poisoned = false;
            shade = Color.White;
            shade.R = (byte)Program.game.rand.Next(160, 255);
            shade.G = (byte)Program.game.rand.Next(160, 255);
            shade.B = (byte)Program.game.rand.Next(160, 255);
            angle = (float)(Program.game.rand.NextDouble() * Math.PI * 2);
            cFrame = Program.game.rand.Next(0, 12);
            life = 100;
            Center = new Vector2(size/2, size/2);
        }

        public void update(GameTime cTime, Vector2 playerPos)
        {
            sumTime += cTime.ElapsedGameTime.Milliseconds;
            if(poisoned)
            {
                shade.R = (byte)Program.game.rand.Next(80, 120);
                shade.G = (byte)Program.game.rand.Next(200, 255);
                shade.B = (byte)Program.game.rand.Next(80, 120);
            }

            if (life > 0)
            {
                if (sumTime > 50)
                {
                    sumTime -= 50;
                    cFrame++;
                    if (cFrame > 3)
                        cFrame = 0;
                }

                float sDist = Vector2.DistanceSquared(this.pos, Program.game.myPlayer.shipPosition);
                float dDist = Vector2.DistanceSquared(this.pos, playerPos);
                biting = false;
                // Checks run in priority order on squared distances. Within 60 px of the ship it
                // bites; within 160 px it turns toward the ship. Only beyond that does the drone
                // matter: bitten within 10 px, chased within 64 px. Otherwise the heading drifts
                // by up to 0.1 rad per update.
                if (sDist < 3600)
                {
                    Program.game.myPlayer.shipCorruptionCount++;
                    biting = true;
                }
                else if (sDist < 25600)
                {
                    // This is Atan2(dy, dx) toward the ship, since -(pos.X - ship.X) equals ship.X
                    // - pos.X.
                    angle = (float)Math.Atan2(Program.game.myPlayer.shipPosition.Y - this.pos.Y, -(pos.X - Program.game.myPlayer.shipPosition.X));
                }
                else if (dDist < 100)
                {
                    Program.game.myPlayer.droneCorruptionCount++;
                    biting = true;
                }
                else if (dDist < 4096)
                {
                    angle = (float)Math.Atan2(playerPos.Y - this.pos.Y, -(pos.X - playerPos.X));
                }
                else
                {
                    angle += (((float)Program.game.rand.NextDouble()) - .5f) / 5f;
                }

                pos.X += .7f * (float)Math.Cos(angle);
                pos.Y += .7f * (float)Math.Sin(angle);
                
                #region "edges of screen"
                // Creatures may go up to 10 px past the screen before bouncing.
                if (pos.X < -10)
                {
                    pos.X = -10;
                    // Mirrors the heading horizontally; both branches flip the sign of cos(angle).
                    // At the right edge, angle 0.3 becomes PI - 0.3, about 2.84, heading left at
                    // the same slope.
                    if (angle < Math.PI)
                        angle = (float)(Math.PI - angle);
                    else if (angle > Math.PI)
                        angle = (float)(Math.PI * 3 - angle);
                }
                else if (pos.X > 906)
                {
                    pos.X = 906;
                    if (angle < Math.PI)
                        angle = (float)(Math.PI - angle);
                    else if (angle > Math.PI)
                        angle = (float)(Math.PI * 3 - angle);
                }
                if (pos.Y < -10)
                {
                    pos.Y = -10;
                    // 2PI - angle flips the sign of sin(angle) and keeps the horizontal motion.
                    angle = (float)(2 * Math.PI - angle);
                }
                else if (pos.Y > 650)
                {
                    pos.Y = 650;
                    angle = (float)(2 * Math.PI - angle);
                }
                #endregion
            }
            else
            {
                if (sumTime > 50)
                {
                    sumTime -= 50;
                    cFrame++;
                    if (cFrame > 7)
                        cFrame = 7;
                }
            }
        }
        public void render(SpriteBatch spriteBatch)
        {
            // Frame cFrame sits at column cFrame % 8 and row cFrame / 8 of the 20 px grid. The
            // first frame can be as high as 11 (row 1) before the living loop wraps it into 0..3.
            Rectangle tempRectangle = new Rectangle((cFrame % 8) * 20, cFrame / 8 * 20, 20, 20);
            if(biting)
                spriteBatch.Draw(skugs_chomp4, pos, tempRectangle, shade, angle, Center, .5f, SpriteEffects.None, 0);
            else
                spriteBatch.Draw(tribbleTex, pos, tempRectangle, shade, angle, Center, .5f, SpriteEffects.None, 0);
        }
    }
}
