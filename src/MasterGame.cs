/*
 * The top-level game that hosts one GenericGame and forwards each Update and Draw to it. On the
 * first Update with no child set, it builds a TitleGame with the title background and installs it.
 * Assigning another GenericGame to ChildGame changes which game receives the calls.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using TribbleExtinction;

namespace TribbleExtinction
{
    public class MasterGame : Microsoft.Xna.Framework.Game
    {
        public GenericGame ChildGame = null;
        bool ContentLoaded = false;
        public GraphicsDeviceManager graphics;
        public SpriteBatch spriteBatch;
        public float TotalTime;

        public MasterGame()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {   
            // Total elapsed game seconds, kept in a public field for other code to read.
            TotalTime = (float)gameTime.TotalGameTime.TotalSeconds;
            if (ChildGame == null)
            {
                TitleGame g = new TitleGame();
                g.Background = Program.masterGame.Content.Load<Texture2D>("title");
                g.Initialize();

                Program.masterGame.ChildGame = g;
            }
            
            ChildGame.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            // Depends on Update having installed a child already, since ChildGame starts null.
            ChildGame.Draw(gameTime);
            base.Draw(gameTime);
        }
    }
}
