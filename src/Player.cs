/*
 * Holds the player's state: a fixed ship, a keyboard-steered drone plus a count of spare drones,
 * three resource bars, and per-update bite counters that enemies increment. update reads those
 * counters first, runs the loss and win sequences and the drone physics, then zeroes the counters,
 * so each value counts bites since the previous update. render draws the reserve drones, the ship
 * tinted by bites, the bars, the drone trail and the win blast, and it also advances the trail.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace TribbleExtinction
{
    public class Player
    {
        //Properties
        int drones;
        /// <summary>
        /// The ship is lost when more than 50 enemy bites land on it in one update.
        /// </summary>
        int numToKillShip = 50;
        public Vector2 shipPosition;
        public Vector2 dronePos;
        float droneSpeed;
        float droneMomentumCut, droneMomentumAdd, droneVelocityMax;
        public Vector2 droneVelocity;
        float droneAngle;
        float droneScale;
        int shipSize;
        public int shipCorruptionCount;
        public int droneCorruptionCount;
        public int shipCorruptionNow;
        bool Dead = false;
        SoundEffect DroneDead, ShipDead;
        /// <summary>
        /// Both timers count down from 3 seconds once death or victory begins.
        /// </summary>
        public float DeathTimer = 3;
        bool Win = false;
        public float WinTimer = 3;
        public float ResourceRed;
        public float ResourceGreen;
        public float ResourceBlue;
        Texture2D droneTex, droneTrailTex, shipTex, weaponTex, resourceRTex, resourceGTex, resourceBTex, WinBlast;

        /// <summary>
        /// The drone's last ten sampled positions, oldest at index 0. Entries stay at the zero
        /// vector until the trail fills.
        /// </summary>
        Vector2[] DroneTrail;

        bool Flash;

        byte teast = 0;
        float trailtime = 0;



        public Player(Game1 cGame, int tileSize)
        {
            droneTex = Program.masterGame.Content.Load<Texture2D>("Drone");
            droneTrailTex = Program.masterGame.Content.Load<Texture2D>("DroneTrail");
            shipTex = Program.masterGame.Content.Load<Texture2D>("Base");
            resourceBTex = Program.masterGame.Content.Load<Texture2D>("bars_animation_blue");
            resourceGTex = Program.masterGame.Content.Load<Texture2D>("bars_animation_green");
            resourceRTex = Program.masterGame.Content.Load<Texture2D>("bars_animation_red");
            DroneDead = Program.masterGame.Content.Load<SoundEffect>("DroneDeath");
            ShipDead = Program.masterGame.Content.Load<SoundEffect>("LiftOff");
            
            WinBlast = Program.masterGame.Content.Load<Texture2D>("WinBlast");

            dronePos = new Vector2(48, 48);
            shipPosition = new Vector2(80, 80);
       
            shipSize = 20;
            droneAngle = 0;
            droneScale = .5f;
            drones = 5;
            droneMomentumCut = .1f;
            droneMomentumAdd = .05f;
            droneVelocityMax = 1.5f;

            ResourceRed = 10;
            ResourceGreen = 10;
            ResourceBlue = 10;
            DroneTrail = new Vector2[10];
        }

        public void update(KeyboardState keybState, GameTime gameTime)
        {
            
            // The counter is reset at the end of every update, so this needs eight or more enemies
            // within 10 px of the drone in the same update. The drone is then blown up and
            // respawned at (48, 48).
            if (droneCorruptionCount > 7)
            {
                Program.game.effectLibrary.CreateRedBlobExplosion(dronePos);
                dronePos = new Vector2(48, 48);
                drones--;
                DroneDead.Play();
            }
            
            shipCorruptionNow = shipCorruptionCount;
            // Once entered this stays true, because Dead is set and drones is forced to 0 below.
            if (shipCorruptionCount > numToKillShip || Dead || drones == 0)
            {
                // Checked before Dead is set, so the sound plays only on the first update of the
                // death sequence.
                if (!Dead) ShipDead.Play();
                DeathTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                Dead = true;
                // Each update adds one explosion, picked from ten equal bands: the ship centre,
                // eight spots 50 px out along an axis or 30 px out on both axes, or one huge blob.
                float randomNum = (float)Program.game.rand.NextDouble();
                if (randomNum < .1f)
                    Program.game.effectLibrary.CreateRedBlobExplosion(shipPosition);
                else if (randomNum < .2f)
                    Program.game.effectLibrary.CreateRedBlobExplosion(shipPosition + new Vector2(50, 0));
                else if (randomNum < .3f)
                    Program.game.effectLibrary.CreateRedBlobExplosion(shipPosition + new Vector2(-50, 0));
                else if (randomNum < .4f)
                    Program.game.effectLibrary.CreateRedBlobExplosion(shipPosition + new Vector2(0, 50));
                else if (randomNum < .5f)
                    Program.game.effectLibrary.CreateRedBlobExplosion(shipPosition + new Vector2(0, -50));
                else if (randomNum < .6f)
                    Program.game.effectLibrary.CreateRedBlobExplosion(shipPosition + new Vector2(30, 30));
                else if (randomNum < .7f)
                    Program.game.effectLibrary.CreateRedBlobExplosion(shipPosition + new Vector2(-30, 30));
                else if (randomNum < .8f)
                    Program.game.effectLibrary.CreateRedBlobExplosion(shipPosition + new Vector2(-30, -30));
                else if (randomNum < .9f)
                    Program.game.effectLibrary.CreateRedBlobExplosion(shipPosition + new Vector2(30, -30));
                else
                    Program.game.effectLibrary.CreateHugeRedBlob(shipPosition);
                Program.game.effectLibrary.CreateRedBlobExplosion(dronePos);
                dronePos = new Vector2(48, 48);
                drones = 0;
            }

            if (ResourceRed > 75 && ResourceGreen > 75 && ResourceBlue > 75)
                Win = true;

            if (Win)
            {
                Program.game.enemyRate = 0;
                
                // Walks backward so removing an enemy shifts no unvisited index; it relies on
                // enemyCount matching enemies.Count.
                for (int i = Program.game.enemyCount-1; i >= 0; i--)
                {
                    Enemy enem = Program.game.enemies[i];
                    float sDist = (enem.pos-shipPosition).LengthSquared();
                    // The clear radius grows as WinTimer runs down. Squared distance over
                    // 1,000,000 must be below 1 - WinTimer/3, so at WinTimer 1.5 enemies within
                    // about 707 px die, and at 0 the reach is 1000 px.
                    if((sDist / (1000000f) < (1f-WinTimer/3f)))
                    {
                        Program.game.effectLibrary.CreateBloodSplat(enem.pos);
                        Program.game.enemyCount--;
                        Program.game.enemies.Remove(enem);
                    }
                }
                WinTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }

            float cMax = droneVelocityMax;
            // Bites slow the drone: seven enemies on it this update cut the top speed from 1.5 to
            // 0.5.
            cMax -= droneCorruptionCount / 7f;
            #region "keyboard"
            //up n' down
            if (keybState.IsKeyDown(Keys.Up) == true || keybState.IsKeyDown(Keys.W) == true)
            {
                // Holding a key adds 0.05 per update. Up wins over Down, and Right over Left, when
                // both are held.
                droneVelocity.Y -= droneMomentumAdd;
            }
            else if (keybState.IsKeyDown(Keys.Down) == true || keybState.IsKeyDown(Keys.S) == true)
            {
                droneVelocity.Y += droneMomentumAdd;
            }
            else
            {
                // With no key held, speed drops by 0.1 per update, and any speed below 0.1 snaps
                // straight to zero rather than crossing past it.
                if (Math.Abs(droneMomentumCut) > Math.Abs(droneVelocity.Y))
                    droneVelocity.Y = 0;
                else
                    droneVelocity.Y -= Math.Sign(droneVelocity.Y) * droneMomentumCut;
            }

            //side to side
            if (keybState.IsKeyDown(Keys.Right) == true || keybState.IsKeyDown(Keys.D) == true)
            {
                droneVelocity.X += droneMomentumAdd;
            }
            else if (keybState.IsKeyDown(Keys.Left) == true || keybState.IsKeyDown(Keys.A) == true)
            {
                droneVelocity.X -= droneMomentumAdd;
            }
            else
            {
                if (Math.Abs(droneMomentumCut) > Math.Abs(droneVelocity.X))
                    droneVelocity.X = 0;
                else
                    droneVelocity.X -= Math.Sign(droneVelocity.X) * droneMomentumCut;
            }

            // Each axis is capped separately, so a diagonal can reach about 1.41 times cMax,
            // around 2.12 when unhindered.
            if (Math.Abs(droneVelocity.X) > cMax)
            {
                droneVelocity.X = Math.Sign(droneVelocity.X) * cMax;
            }
            if (Math.Abs(droneVelocity.Y) > cMax)
            {
                droneVelocity.Y = Math.Sign(droneVelocity.Y) * cMax;
            }
            #endregion
            dronePos += droneVelocity;
            // Keeps the drone 10 px inside the 896 by 640 field.
            if (dronePos.X < 10)
                dronePos.X = 10;
            if (dronePos.X > 886)
                dronePos.X = 886;
            if (dronePos.Y < 10)
                dronePos.Y = 10;
            if (dronePos.Y > 630)
                dronePos.Y = 630;
            // Zeroed so enemies can count fresh bites before the next update; shipCorruptionNow
            // keeps a copy for render.
            droneCorruptionCount = 0;
            shipCorruptionCount = 0;
        }

        private void ResourceRender(float Resource, Texture2D image, SpriteBatch SpriteBatch)
        {
            Vector2 pos = new Vector2(shipPosition.X + 1, shipPosition.Y - 15);

            if (Resource > 80)
                Resource = 80;

            int defaultResource = (int)(Resource / 10);

            if (defaultResource > 10)
                defaultResource = 10;

            Flash = !Flash;

            // Bars above 75 are skipped on every other call, which makes them blink. Three bars
            // per frame toggle Flash three times, so each bar alternates from one frame to the
            // next.
            if (!(Resource > 75 && !Flash))
            {
                Rectangle tempRectangle;
                Color tempColor = Color.White;

                // The part of the value past its last whole ten sets the overlay alpha: 34 gives 4
                // × 25 = 100.
                tempColor.A = (byte)((Resource - defaultResource * 10) * 25);
                defaultResource++;
                // The sheet is 8 columns by 2 rows; frame f sits at column f % 8, row f / 8. For
                // 34, the index becomes 4, so frame 5 is drawn at alpha 100 and frame 4 at full
                // strength on top. At 80 the frames are 10 and 9.
                tempRectangle = new Rectangle((defaultResource + 1) % 8 * (image.Width / 8), (defaultResource + 1) / 8 * (image.Height / 2), image.Width / 8, image.Height / 2);
                SpriteBatch.Draw(image, pos, tempRectangle, tempColor, 0, new Vector2(80, 80), 1, SpriteEffects.None, 0);

                tempRectangle = new Rectangle(defaultResource % 8 * (image.Width / 8), defaultResource / 8 * (image.Height / 2), image.Width / 8, image.Height / 2);
                SpriteBatch.Draw(image, pos, tempRectangle, Color.White, 0, new Vector2(80, 80), 1, SpriteEffects.None, 0);
            }
        }

        public void render(SpriteBatch spriteBatch, GameTime cTime)
        {

            trailtime +=(float) cTime.ElapsedGameTime.TotalSeconds;
            for (int i = 0; i < drones - 1; i++)
            {
                // Reserve drones sit on an ellipse around the ship, 72 degrees apart (PI / 2.5)
                // starting at 0.2 rad. One fewer than drones is drawn, and the active drone is
                // drawn on its own at the end.
                float x = (float)Math.Cos(i * 3.1415 / 2.5 + .2) * shipTex.Width / 5.8f;
                float y = (float)Math.Sin(i * 3.1415 / 2.5 + .2) * shipTex.Width / 7.5f;
                spriteBatch.Draw(droneTex, new Vector2(shipPosition.X+x,shipPosition.Y+y), null, Color.Gray, droneAngle,
                    new Vector2(droneTex.Width / 2, droneTex.Height / 2), droneScale, SpriteEffects.None, 0);
            }

            Color playerColor = Color.White;
            // The ship turns redder with bites: 40 bites in the last update leaves green and blue
            // at 215.
            playerColor.G = playerColor.B = (byte)(255 - shipCorruptionNow);
            spriteBatch.Draw(shipTex, shipPosition, null, playerColor, 0,
                new Vector2(shipTex.Width / 2, shipTex.Height / 2), .5f, SpriteEffects.None, 0);

            ResourceRender(ResourceBlue, resourceBTex, spriteBatch);
            ResourceRender(ResourceGreen, resourceGTex, spriteBatch);
            ResourceRender(ResourceRed, resourceRTex, spriteBatch);

            // Subtracting 0.2 instead of zeroing carries leftover time forward, so samples average
            // one per 0.2 s. The trail advances only when render runs.
            if (trailtime > .2f)
            {
                trailtime -= .2f;
                for (int i = 0; i < 9; i++)
                {
                    DroneTrail[i] = DroneTrail[i + 1];
                }
                DroneTrail[9] = dronePos;
            }

            // The blast scale grows from 0 to 6 as WinTimer falls from 3 to 0.
            if (Win)
                spriteBatch.Draw(WinBlast, shipPosition, null, Color.White, 0,
                    new Vector2(WinBlast.Width / 2, WinBlast.Height / 2), 2*(3-WinTimer), SpriteEffects.None, 0);

            for (int i = 9; i >= 0; i--)
            {
                // Each point is scaled at i/10 of the drone's scale, so the newest is at 90 % and
                // the oldest at 0, and the trail tapers away.
                spriteBatch.Draw(droneTrailTex, DroneTrail[i], null, Color.White, 0,
                        new Vector2(droneTrailTex.Width / 2, droneTrailTex.Height / 2), ((float)i) / 10 * droneScale, SpriteEffects.None, 0);
            }

            spriteBatch.Draw(droneTex, dronePos, null, Color.White, droneAngle,
                    new Vector2(droneTex.Width/2, droneTex.Height/2), droneScale, SpriteEffects.None, 0);

        }
    }
}
