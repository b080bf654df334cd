/*
 * Brick that takes two hits to break and is worth 20 points. Its texture is chosen from its colour
 * when content loads, and BaseBrick.Update counts the hits down.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace BrickBreaker.GameObjects
{
    /// <summary>
    /// Brick that breaks at its second hit; Blue, Green and Orange have a texture here.
    /// </summary>
    class TwoHitBrick : BaseBrick
    {
        public TwoHitBrick(BrickColor Color, Vector2 Position) : base(Color, Position)
        {
            // Each hit takes one from this, so the first hit leaves 1 and the second reaches 0 and
            // removes the brick.
            HitsLeft = 2;
            Points = 20;
        }

        public override void LoadContent(GraphicsDevice Device, ContentManager Content, BrickColor Color)
        {
            // Red and Gray match no case, so they leave Texture as it was.
            switch (Color)
            {
                case BrickColor.Blue:
                    Texture = Content.Load<Texture2D>("Bricks\\BlueBrick");
                    break;
                case BrickColor.Green:
                    Texture = Content.Load<Texture2D>("Bricks\\GreenBrick");
                    break;
                case BrickColor.Orange:
                    Texture = Content.Load<Texture2D>("Bricks\\OrangeBrick");
                    break;
            }
            this.Color = Color;
        }
    }
}
