/*
 * Builds short-lived sprite effects and queues them on the game's EffectList. The factory methods
 * set starting values, and the burst methods call them repeatedly with random offsets and
 * staggered lifetimes. Each Effect ages itself in render: it counts progress down in real seconds,
 * spins the sprite, fades it over its last duration seconds and stops drawing once progress
 * reaches zero.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TribbleExtinction
{
    public class EffectLibrary
    {
        Game1 game;

        Texture2D RedBlob, Dust, Blood, Poison;

        public EffectLibrary()
        {
            RedBlob = Program.masterGame.Content.Load<Texture2D>("Explosion");
            Dust = Program.masterGame.Content.Load<Texture2D>("Dust");
            Blood = Program.masterGame.Content.Load<Texture2D>("Blood");
            Poison = Program.masterGame.Content.Load<Texture2D>("Poison");
        }

        public Effect CreateRedBlob(Vector2 Position)
        {
            Effect e = new Effect();
            e.duration = 1f;
            e.progress = 1.5f;
            e.scale = 2.5f;
            e.position = Position;
            e.spin = 1f;
            e.texture = RedBlob;

            return e;
        }

        public void CreateRedBlobExplosion(Vector2 Position)
        {
            // Ten overlapping blobs. Offsets are squared to bunch them near the centre: Next(-10,
            // 10) yields -10..9, so x = -10 becomes -33.3 while x = 3 stays 3. Later blobs start
            // younger and smaller (blob 9: progress 1.05, scale 1.6), and odd ones spin the other
            // way.
            for (int i = 0; i < 10; i++)
            {
                float x = Program.game.rand.Next(-10, 10);
                float y = Program.game.rand.Next(-10, 10);
                x = (x * x / 3) * Math.Sign(x);
                y = (y * y / 3) * Math.Sign(y);
                Vector2 Rand = new Vector2(x, y);
                Effect RE = CreateRedBlob(Position + Rand);
                RE.progress -= (float)i/20;
                RE.scale = 2.5f - (float)i/10;
                if ((i&1) == 1)
                    RE.spin = -1;
                Program.game.EffectList.Add(RE);
            }
        }

        public void CreateHugeRedBlob(Vector2 Position)
        {
            // A single blob at scale 10; offsets reach about 75 px, since -15 squared over 3 is
            // 75.
            float x = Program.game.rand.Next(-15, 15);
            float y = Program.game.rand.Next(-15, 15);
            x = (x * x / 3) * Math.Sign(x);
            y = (y * y / 3) * Math.Sign(y);
            Vector2 Rand = new Vector2(x, y);
            Effect RE = CreateRedBlob(Position + Rand);
            RE.progress = 1.5f;
            RE.scale = 10;
            Program.game.EffectList.Add(RE);
        }

        public Effect CreateDust(Vector2 Position)
        {
            Effect e = new Effect();
            // Because progress 2.5 is below duration 3, dust starts partly faded, at alpha about
            // 212, and thins out from the first frame.
            e.duration = 3f;
            e.progress = 2.5f;
            e.scale = 2.5f;
            e.position = Position;
            e.spin = 0f;
            e.texture = Dust;
            
            return e;
        }
        
        public void CreateDustPuffs(Vector2 Position)
        {
            for (int i = 0; i < 40; i++)
            {
                float x = Program.game.rand.Next(-10, 10);
                float y = Program.game.rand.Next(-10, 10);
                x = (x * x / 4) * Math.Sign(x);
                y = (y * y / 4) * Math.Sign(y);
                Vector2 Rand = new Vector2(x, y);
                Effect RE = CreateDust(Position + Rand);
                RE.progress -= (float)i / 70;
                // Puffs farther from the centre are smaller: offsets of 25 on both axes give 2.5 -
                // 50/38, about 1.18.
                RE.scale = 2.5f - (Math.Abs(x)+Math.Abs(y))/38;
                Program.game.EffectList.Add(RE);
            }
        }

        public void CreateBloodSplat(Vector2 Position)
        {
            Effect e = new Effect();
            e.duration = .3f;
            e.progress = 1.0f;
            // Scale lands in [0.25, 0.5). With progress 1 and duration 0.3, the splat stays opaque
            // for 0.7 s and then fades over 0.3 s. spin keeps its default of zero, so it does not
            // rotate.
            e.scale = (float)(Program.game.rand.NextDouble()+1)/4;
            e.position = Position;
            e.angle = (float)Program.game.rand.NextDouble() * 6.28f;
            e.texture = Blood;

            Program.game.EffectList.Add(e);
        }

        public void CreatePoisonSplat(Vector2 Position)
        {
            Effect e = new Effect();
            e.duration = .3f;
            e.progress = 1.0f;
            // Poison splats are larger, with scale in [1, 2), and turn at half a radian per
            // second.
            e.scale = (float)Program.game.rand.NextDouble() + 1;
            e.position = Position;
            e.angle = (float)Program.game.rand.NextDouble() * 6.28f;
            e.spin = .5f;
            e.texture = Poison;

            Program.game.EffectList.Add(e);
        }
    }

    public class Effect
    {
        public float duration;
        public float progress;
        public Vector2 position;
        public float spin; //Radians per second
        public float angle;
        public float scale;
        public Texture2D texture;

        public void render(SpriteBatch spriteBatch,GameTime cTime)
        {
            float totalSecs = (float)cTime.ElapsedGameTime.TotalSeconds;
            // Drawing is what ages an effect, so each render call must pass that frame's elapsed
            // time exactly once.
            progress -= totalSecs;
            angle += spin * totalSecs;
            Color c = Color.White;
            if (progress > 0)
            {
                if (progress <= duration)
                    c.A = (byte)(255 * (progress / duration));
                spriteBatch.Draw(texture, position, null, c, angle,
                    new Vector2(texture.Width / 2, texture.Height / 2), scale, SpriteEffects.None, 0);
            }
        }
    }
}
