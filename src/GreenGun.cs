/*
 * Drives the green weapon: each update turns the gun toward the mouse and, on a right click,
 * poisons every enemy within 20 pixels of the cursor for 3 green resource. Poisoned enemies are
 * then worn down in Game1.Update and spread poison when they die. A shot plays a cloud animation
 * at the target for 16 steps of 150 milliseconds, and no new shot starts until it ends.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TribbleExtinction
{
    class GreenGun : Weapon
    {
        Texture2D weaponTex;
        Texture2D blastTex;
        Vector2 pos;
        float angle;
        bool firing;
        Vector2 firingTar;
        int firingFrame;
        SoundEffect firingSound;
        float sumTime;

        public GreenGun(Game1 cGame)
        {
            weaponTex = Program.masterGame.Content.Load<Texture2D>("greengun");
            blastTex = Program.masterGame.Content.Load<Texture2D>("virus_animation");
            firingSound = Program.masterGame.Content.Load<SoundEffect>("PoisonGas");
            pos = new Vector2(25, 55);
            firing = false;
        }

        public override void fire(Vector2 nLoc)
        {
            firingTar = nLoc;
            // Shots closer than 100 pixels to the ship (10000 squared) do nothing: no cost, no
            // sound and no animation.
            if (Vector2.DistanceSquared(Program.game.myPlayer.shipPosition, firingTar) > 10000)
            {
                firing = true;
                firingFrame = 0;
                sumTime = 0;
                firingSound.Play();
                Program.game.myPlayer.ResourceGreen -= 3;
                for (int i = 0; i < Program.game.enemies.Count; i++)
                {
                    Enemy toCompare = Program.game.enemies[i];
                    if (Vector2.DistanceSquared(toCompare.pos, firingTar) < 20 * 20)
                    {
                        Program.game.enemies[i].poisoned = true;
                    }
                }
            }
        }

        public override void update(MouseState cMouse, GameTime cTime)
        {
            sumTime += cTime.ElapsedGameTime.Milliseconds;
            // Angle 0 points the gun straight up and turns clockwise on screen; a mouse directly
            // to the right gives pi/2.
            angle = (float)Math.Atan2(cMouse.X - pos.X, -(cMouse.Y - pos.Y));
            // More than 2 green is required, so the 3-unit cost leaves at most 1 below zero.
            if (cMouse.RightButton == ButtonState.Pressed && !firing && Program.game.myPlayer.ResourceGreen > 2)
            {
                fire(new Vector2(cMouse.X, cMouse.Y));
            }
            // Subtracting 150 rather than zeroing keeps leftover time, so a 200 ms update leaves
            // 50 toward the next step.
            if (sumTime > 150)
            {
                sumTime -= 150;
                firingFrame += 1;
                // Frames 0 to 15 make one shot last about 2.4 seconds.
                if (firingFrame > 15)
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
                // The strip is cut into eighths of its width with square cells, and only the first
                // six cells are used, cycling with firingFrame % 6.
                spriteBatch.Draw(blastTex, new Rectangle((int)firingTar.X - 50, (int)firingTar.Y - 50, 100, 100), new Rectangle(blastTex.Width / 8 * (firingFrame % 6), 0, blastTex.Width / 8, blastTex.Width / 8), Color.White);
            }
        }
    }
}
