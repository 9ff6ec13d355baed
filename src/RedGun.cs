/*
 * Drives the red weapon: each update aims the gun at the mouse and, on a left click, removes every
 * enemy within 96 pixels of the cursor for 3 red resource, leaving a blood splat for each. Removal
 * goes straight into Game1's enemies list and enemyCount, which must stay equal to the list
 * length. After a shot, an explosion plays at the target for six steps of 150 milliseconds before
 * the gun can fire again.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TribbleExtinction
{
    class RedGun : Weapon
    {
        Texture2D weaponTex;
        Texture2D blastTex;
        Vector2 pos;
        float angle;
        SoundEffect firingSound;
        bool firing;
        Vector2 firingTar;
        int firingFrame;
        float sumTime;

        public RedGun(Game1 cGame)
        {
            weaponTex = Program.masterGame.Content.Load<Texture2D>("redgun");
            blastTex = Program.masterGame.Content.Load<Texture2D>("nuke_animation");
            firingSound = Program.masterGame.Content.Load<SoundEffect>("NukeExplosion");
            pos = new Vector2(135, 55);
            firing = false;
            firingTar = new Vector2(0, 0);
            firingFrame = 0;
            sumTime = 0;
        }
        
        public override void fire(Vector2 nLoc)
        {
            firingTar = nLoc;
            // Nothing happens within 100 pixels of the ship, squared as 10000, matching the blue
            // crosshair Game1 draws there.
            if (Vector2.DistanceSquared(Program.game.myPlayer.shipPosition, firingTar) > 10000)
            {
                firingSound.Play();
                firing = true;
                firingFrame = 0;
                sumTime = 0;

                Program.game.myPlayer.ResourceRed -= 3;
                // Counting i back by one after each removal makes the next pass look at the enemy
                // that slid into the freed index.
                for (int i = 0; i < Program.game.enemies.Count; i++)
                {
                    Enemy toCompare = Program.game.enemies[i];
                    if (Vector2.DistanceSquared(toCompare.pos, firingTar) < 96 * 96)
                    {
                        Program.game.effectLibrary.CreateBloodSplat(toCompare.pos);
                        Program.game.enemies.Remove(toCompare);
                        // Keeps enemyCount equal to enemies.Count, which Game1 uses as its loop
                        // bound.
                        Program.game.enemyCount--;
                        i--;
                    }
                }
            }
        }

        public override void update(MouseState cMouse, GameTime cTime)
        {
            sumTime += cTime.ElapsedGameTime.Milliseconds;
            // Same aiming rule as GreenGun: 0 is straight up, turning clockwise on screen.
            angle = (float)Math.Atan2(cMouse.X - pos.X, -(cMouse.Y - pos.Y));
            // Needs more than 2 red, so a shot takes ResourceRed at most 1 below zero (2.5 - 3 =
            // -0.5, 3.1 - 3 = 0.1).
            if (cMouse.LeftButton == ButtonState.Pressed && Program.game.myPlayer.ResourceRed > 2 && !firing)
            {
                fire(new Vector2(cMouse.X, cMouse.Y));
            }
            if (sumTime > 150)
            {
                sumTime -= 150;
                firingFrame += 1;
                // Frames 0 to 5 give about 0.9 seconds per shot.
                if (firingFrame > 5)
                {
                    firingFrame = 0;
                    firing = false;
                }
            }
        }

        public override void render(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(weaponTex, pos, null, Color.White, angle, new Vector2(weaponTex.Width / 2, weaponTex.Height / 2), 0.5f, SpriteEffects.None, 0);
            if (firing)
            {
                // Six frames cut from eighths of the strip's width, each a square cell.
                spriteBatch.Draw(blastTex, new Rectangle((int)firingTar.X - 50, (int)firingTar.Y - 50, 100, 100), new Rectangle(blastTex.Width / 8 * (firingFrame % 6), 0, blastTex.Width / 8, blastTex.Width / 8), Color.White);
            }
        }
    }
}
