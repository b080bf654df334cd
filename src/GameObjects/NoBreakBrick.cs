using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace BrickBreaker.GameObjects
{
    /// <summary>
    /// Brick that never breaks; the ball still bounces off it.
    /// </summary>
    class NoBreakBrick : BaseBrick
    {
        public NoBreakBrick(Vector2 Position) : base(BrickColor.Gray, Position)
        {
            HitsLeft = 0;
        }

        public override void LoadContent(GraphicsDevice Device, ContentManager Content, BrickColor Color)
        {
            Texture = Content.Load<Texture2D>("Bricks\\GrayBrick");
        }
    }
}
