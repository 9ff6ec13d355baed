using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace TribbleExtinction
{
    /// <summary>
    /// Shows the tutorial image; a click after one second starts a round of play.
    /// </summary>
    public class TutorialGame : GenericGame
    {
        GraphicsDeviceManager graphics;

        public Texture2D Background;
        private float Timer;
        MouseState prevMouse;

        public override void Initialize()
        {
            graphics = Program.masterGame.graphics;

            graphics.PreferredBackBufferWidth = 896;
            graphics.PreferredBackBufferHeight = 640;
            graphics.ApplyChanges();

            // One second of grace so the click that opened this screen cannot skip it.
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
            // Acts on release of any button, so a button held on arrival only counts once let go.
            if (prevMouse.LeftButton == ButtonState.Pressed && cState.LeftButton == ButtonState.Released
                || prevMouse.MiddleButton == ButtonState.Pressed && cState.MiddleButton == ButtonState.Released
                || prevMouse.RightButton == ButtonState.Pressed && cState.RightButton == ButtonState.Released)
                MouseReleased = true;

            if (Timer < 0 && MouseReleased)
            {
                Game1 MyGame = new Game1();
                MyGame.Initialize();
                // The round becomes the active screen from the next frame.
                Program.masterGame.ChildGame = MyGame;
            }

            prevMouse = cState;
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Program.masterGame.spriteBatch.Begin();
            Program.masterGame.spriteBatch.Draw(Background, new Rectangle(0, 0, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), Color.White);
            Program.masterGame.spriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
