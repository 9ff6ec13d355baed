/*
 * A mouse-triggered area attack that spends 3 blue resource to delete enemies within 200 px of the
 * gun's stored position, and shows a flickering blast there. update must run every frame: it fires
 * on a left click, clears the firing flag on a one-second clock and swaps the two blast textures
 * every 100 ms. render draws only while that flag is set.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TribbleExtinction
{
    internal class BlueGun : Weapon
    {
        Texture2D activeTex, blastTex1, blastTex2;
        Vector2 pos;
        bool firing;
        Vector2 firingTar;
        SoundEffect firingSound;
        float sumTime, animTime;

       public BlueGun(Game1 cGame, Vector2 npos)
            : base()
        {
            activeTex = Program.masterGame.Content.Load<Texture2D>("shield1");
            blastTex1 = Program.masterGame.Content.Load<Texture2D>("shield1");
            blastTex2 = Program.masterGame.Content.Load<Texture2D>("shield2");
            firingSound = Program.masterGame.Content.Load<SoundEffect>("electricshield");
            pos = npos;
            firing = false;
            firingTar = new Vector2(0, 0);
            sumTime = 0;
        }

        public override void fire(Vector2 nLoc) 
        {
            firingTar = nLoc;
            // Squared distance, so 10000 means the click must land within 100 px of the ship;
            // clicks farther out do nothing and cost nothing.
            if (Vector2.DistanceSquared( Program.game.myPlayer.shipPosition,firingTar) < 10000)
            {
                firing = true;
                firingSound.Play();
                Program.game.myPlayer.ResourceBlue -= 3;
                for (int i = 0; i < Program.game.enemies.Count;i++)
                {
                    Enemy e = Program.game.enemies[i];
                    // The kill test is measured from pos, not from the click point, out to 200 px
                    // (40000 squared).
                    if (Vector2.DistanceSquared(e.pos, pos) < 40000)
                    {
                        Program.game.enemies.Remove(e);
                        Program.game.enemyCount--;
                        // Step back so the enemy that slid into slot i after Remove is still
                        // checked.
                        i--;
                    }
                }
            }
        }

        public override void update(MouseState cMouse, GameTime cTime)
        {
            sumTime += cTime.ElapsedGameTime.Milliseconds;
            animTime += cTime.ElapsedGameTime.Milliseconds;

            // Needs more than 2 blue, so the cost of 3 leaves at most 1 below zero. The firing flag
            // limits shots to one per firing window.
            if (cMouse.LeftButton == ButtonState.Pressed && Program.game.myPlayer.ResourceBlue > 2 && !firing)
            {
                fire(new Vector2(cMouse.X, cMouse.Y));
            }
            // The clock runs whether or not a shot is active, so a shot stays visible anywhere
            // from one frame up to about one second.
            if (sumTime > 1000)
            {
                sumTime = 0;
               firing = false;
            }
            if (animTime > 100)
            {
                animTime = 0;
                // Compares references; ContentManager returns the cached instance for a repeated
                // asset name, so activeTex starts equal to blastTex1.
                if(activeTex == blastTex1)
                    activeTex = blastTex2;
                else
                    activeTex = blastTex1;
            }
        }
        public override void render(SpriteBatch spriteBatch)
        {
            if (firing)
            {
                spriteBatch.Draw(activeTex, new Rectangle((int)pos.X - 100, (int)pos.Y - 100,200,200), Color.White);
            }
        }
    }
}
