using System.Collections;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace BrickBreaker.GameObjects
{
    /// <summary>
    /// What every brick shares: its place, its texture and the ball's bounce off it.
    /// </summary>
    abstract class BaseBrick
    {
        public enum BrickColor { Orange, Red, Blue, Green, Gray };

        public BaseBrick(BrickColor Color)
        {
            this.Color = Color;
        }
        public BaseBrick(BrickColor Color, Vector2 Position) : this(Color)
        {
            this.Position = Position;
        }

        //Size of every brick, read by the level builders before any content is loaded
        public static Vector2 Size
        {
            get { return new Vector2(80, 20); }
        }

        public BrickColor Color { get; set; }
        public Texture2D Texture { get; set; }
        public Vector2 Position { get; set; }

        //Hits left before the brick breaks; 0 never breaks
        protected int HitsLeft = 1;

        //Points added to the score when the brick breaks
        protected int Points = 10;

        public Rectangle CollisionArea
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, (int)Size.X, (int)Size.Y); }
        }

        #region Load Content and Draw
        public virtual void LoadContent(GraphicsDevice Device, ContentManager Content)
        {
            LoadContent(Device, Content, Color);
        }

        public abstract void LoadContent(GraphicsDevice Device, ContentManager Content, BrickColor Color);

        public void Draw(ref SpriteBatch SpriteBatch)
        {
            SpriteBatch.Draw(Texture, Position, Microsoft.Xna.Framework.Color.White);
        }
        #endregion

        /// <summary>
        /// Bounces the ball off the brick it meets. Returns true when the brick broke and left
        /// the list.
        /// </summary>
        public bool Update(Ball Ball, ArrayList Bricks)
        {
            if (!Ball.CollsionArea.Intersects(CollisionArea))
                return false;

            // The ball came in from the side where the overlap is narrower: reverse that
            // direction and move the ball out of the brick
            Rectangle Overlap = Rectangle.Intersect(Ball.CollsionArea, CollisionArea);
            if (Overlap.Width < Overlap.Height)
            {
                int Shift = Ball.Position.X < Position.X ? -Overlap.Width : Overlap.Width;
                Ball.Velocity = new Vector2(-Ball.Velocity.X, Ball.Velocity.Y);
                Ball.Position = new Vector2(Ball.Position.X + Shift, Ball.Position.Y);
            }
            else
            {
                int Shift = Ball.Position.Y < Position.Y ? -Overlap.Height : Overlap.Height;
                Ball.Velocity = new Vector2(Ball.Velocity.X, -Ball.Velocity.Y);
                Ball.Position = new Vector2(Ball.Position.X, Ball.Position.Y + Shift);
            }

            // Take the hit
            if (HitsLeft == 0 || --HitsLeft > 0)
                return false;

            Bricks.Remove(this);
            GameManager.Score += Points;
            return true;
        }
    }
}
