/*
 * Base for the guns: Game1 calls update with the mouse each frame and render inside its batch, and
 * each gun calls its own fire.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace TribbleExtinction
{
    public class Weapon
    {
        float rechargeTime;
        public virtual void fire(Vector2 nLoc) { }
        public virtual void update(MouseState cMouse, GameTime cTime) { }
        public virtual void render(SpriteBatch spriteBatch) { }
    }
}
