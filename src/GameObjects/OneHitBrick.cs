/*
 * Gives a brick its texture by color from the content pipeline. Only Orange and Red map to a
 * texture; any other color leaves Texture as it was. One LoadContent overload takes the color and
 * stores it, and the other reuses the color already held by the brick.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace BrickBreaker.GameObjects
{
    class OneHitBrick : BaseBrick
    {
        public OneHitBrick(BrickColor Color) : base(Color) { }
        public OneHitBrick(BrickColor Color, Vector2 Position) : base(Color, Position) { }

        /// <summary>
        /// The switch reads the argument, and the stored Color is updated only afterwards.
        /// </summary>
        public override void LoadContent(GraphicsDevice Device, ContentManager Content, BrickColor Color)
        {
            switch(Color)
            {
                case BrickColor.Orange:
                        Texture = Content.Load<Texture2D>("Bricks\\OrangeBrick");
                        break;
                case BrickColor.Red:
                        Texture = Content.Load<Texture2D>("Bricks\\RedBrick");
                        break;
            }
            this.Color = Color;
        }
        public override void LoadContent(GraphicsDevice Device, ContentManager Content)
        {
            // Uses whatever Color the brick currently holds.
            switch (Color)
            {
                case BrickColor.Orange:
                    Texture = Content.Load<Texture2D>("Bricks\\OrangeBrick");
                    break;
                case BrickColor.Red:
                    Texture = Content.Load<Texture2D>("Bricks\\RedBrick");
                    break;
            }
        }
    }
}
