/*
 * Shows one full-window picture and, after at least one second, moves to a TutorialGame when any
 * mouse button is released. Initialize must run before Draw, because Draw sizes the picture from
 * the graphics manager it stores.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TribbleExtinction
{
    public class GameOverGame : GenericGame
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public Texture2D Background;
        /// <summary>
        /// Seconds left before a click is accepted; starts at 1.
        /// </summary>
        private float Timer;
        MouseState prevMouse;

        public GameOverGame()
        {
        }

        public override void Initialize()
        {
            graphics = Program.masterGame.graphics;
            spriteBatch = Program.masterGame.spriteBatch;

            graphics.PreferredBackBufferWidth = 896;
            graphics.PreferredBackBufferHeight = 640;
            graphics.ApplyChanges();
            spriteBatch = new SpriteBatch(Program.masterGame.GraphicsDevice);

            Timer = 1;
            // A button already held on arrival is seen as pressed here, so letting it go counts as
            // a release only once the one-second wait is over.
            prevMouse = Mouse.GetState();
            Program.masterGame.IsMouseVisible = true;

            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            bool MouseReleased = false;

            Timer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            MouseState cState = Mouse.GetState();
            // A release is a button pressed in the previous update and up in this one; prevMouse
            // is refreshed at the end of each call.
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
                spriteBatch.Dispose();
            }

            prevMouse = cState;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Draws with the master batch; the batch made in Initialize is only disposed on the
            // switch.
            Program.masterGame.spriteBatch.Begin();
            Program.masterGame.spriteBatch.Draw(Background, new Rectangle(0, 0, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), Color.White);
            Program.masterGame.spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
