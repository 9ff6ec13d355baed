/*
 * GenericGame gives each screen empty Initialize, Update and Draw calls, and Program.masterGame
 * runs whichever screen is its ChildGame. TitleGame shows a full-window picture and, once a second
 * has passed, moves to a TutorialGame on any mouse button release. Game1 reuses it for its Win and
 * Lose pictures by setting Background before Initialize.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TribbleExtinction 
{
    public class GenericGame
    {
        public virtual void Initialize() { }
        public virtual void Update(GameTime gameTime) { }
        public virtual void Draw(GameTime gameTime) { }
    }

    public class TitleGame : GenericGame
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public Texture2D Background;
        private float Timer;
        MouseState prevMouse;

        public TitleGame()
        {
        }

        /// <summary>
        /// Must run before the first Draw, which reads the graphics manager stored here.
        /// </summary>
        public override void Initialize()
        {
            graphics = Program.masterGame.graphics;
            spriteBatch = Program.masterGame.spriteBatch;

            graphics.PreferredBackBufferWidth = 896;
            graphics.PreferredBackBufferHeight = 640;
            graphics.ApplyChanges();
            // The drawable follows the new window size only after a swap and another reset;
            // without them the first screen draws into the old 800 by 480 corner.
            Program.masterGame.GraphicsDevice.Present();
            Program.masterGame.GraphicsDevice.Reset();
            spriteBatch = new SpriteBatch(Program.masterGame.GraphicsDevice);

            // Clicks are ignored for the first second, so a hurried click does not skip this
            // screen straight away.
            Timer = 1;
            prevMouse = Mouse.GetState();
            Program.masterGame.IsMouseVisible = true;

            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            bool MouseReleased = false;

            Timer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            MouseState cState = Mouse.GetState();
            // Release means pressed in the last update and up now; any of the three buttons
            // counts.
            if (prevMouse.LeftButton == ButtonState.Pressed && cState.LeftButton == ButtonState.Released
                || prevMouse.MiddleButton == ButtonState.Pressed && cState.MiddleButton == ButtonState.Released
                || prevMouse.RightButton == ButtonState.Pressed && cState.RightButton == ButtonState.Released)
                    MouseReleased = true;

            if (Timer < 0 && MouseReleased)
            {
                TutorialGame MyGame = new TutorialGame();
                MyGame.Background = Program.masterGame.Content.Load<Texture2D>("Tutorial");
                MyGame.Initialize();
                Program.masterGame.ChildGame = MyGame;
                // Only the batch made in Initialize is disposed; Draw uses the master batch.
                spriteBatch.Dispose();
            }

            prevMouse = cState;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Program.masterGame.spriteBatch.Begin();
            // The picture is stretched to the 896 by 640 buffer size set in Initialize.
            Program.masterGame.spriteBatch.Draw(Background, new Rectangle(0, 0, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), Color.White);
            Program.masterGame.spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
