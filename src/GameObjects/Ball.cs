/*
 * Models the game's ball: it holds a position, a velocity and a square collision rectangle, moves
 * once per Update call, and bounces off the left, right and top walls and off the paddle. Update
 * resolves collisions against the current position first and only then advances the position by
 * the velocity. Collision checks the paddle only when the ball has not reached the bottom edge; on
 * reaching it the ball stops and Update reports true. Size and the collision rectangle are static,
 * so every Ball instance shares them, and each Position assignment rebuilds the rectangle from the
 * current Size. A separate drawing path keeps a list of points, such as a circle outline, and
 * renders each segment with a stretched one-pixel texture.
 */
using System;
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace BrickBreaker.GameObjects
{
    class Ball
    {
        #region Generic Members and properties
        public Ball()
        {
            Velocity = Vector2.Zero;
            // Size is set before Position because the Position setter builds the collision
            // rectangle from Size; reversed, the first rectangle would use whatever static Size
            // was there before.
            Size = new Vector2(15, 15);
            // Starts horizontally centred, 20 pixels above the bottom edge; at 800 by 600 this
            // gives (400, 565).
            Position = new Vector2(GameManager.ScreenResolution.X / 2, GameManager.ScreenResolution.Y -Size.Y - 20);
           
        }
        //the texture that represents the Ball
        public Texture2D Texture { get; set; }

        //The velocity of the Ball
        public Vector2 Velocity { get; set; } 

        //Current position of the Ball
        Vector2 c_position = Vector2.Zero;
        /// <summary>
        /// The setter keeps the shared collision rectangle in step with the position, so code that
        /// wrote c_position directly would leave the rectangle stale.
        /// </summary>
        public Vector2 Position 
        {
            get {
                return c_position;
            }
            set {
                // The collision area moves with the new position
                CollsionArea = new Rectangle((int)value.X, (int)value.Y, (int)Size.X, (int)Size.Y);
                c_position = value;
            }
        }

        //Size of the Ball
        public static Vector2 Size { get; set; }

        //The area that the Ball can 'collide' with
        public static Rectangle CollsionArea { get; set; }


        //Update the state of the ball
        public bool Update(Paddle Paddle)
        {
            //Does collision
            bool HasIntersection = Collision(Paddle);

            // Moving after the collision pass means a bounce chosen this frame already steers this
            // frame's step.
            Position = new Vector2(Position.X + Velocity.X, Position.Y + Velocity.Y);

            // True only when the ball touched the bottom edge during this call.
            return HasIntersection;
        }
        
        public void Draw(ref SpriteBatch SpriteBatch)
        {
            //Draw the ball
            SpriteBatch.Draw(Texture, Position, Color.White);
        }

        public void LoadContent(GraphicsDevice Device)
        {
            //Create the texutre
            Texture = CreateBallTexture(Device);
        }

        //Handles collisions within the game
        bool Collision(Paddle Paddle)
        {
            if (WallCollision())
                return true;
            else
            {
                PaddleCollision(Paddle);

                //no intersection, return false
                return false;
            }
        }

        //Handles ball collisions with the wall
        bool WallCollision()
        {
            //hit left wall
            if (Position.X <= GameManager.LeftOffset)
            {
                Velocity = new Vector2(Velocity.X * -1, Velocity.Y);
                // Pushing the ball one pixel back inside the wall stops the next frame from seeing
                // the same contact and flipping the velocity back.
                Position = new Vector2(GameManager.LeftOffset + 1, Position.Y);
            }

            //hit right wall
            if (Position.X + Size.X >= GameManager.ScreenResolution.X)
            {
                Velocity = new Vector2(Velocity.X * -1, Velocity.Y);
                Position = new Vector2(GameManager.ScreenResolution.X - Size.X - 1, Position.Y);
            }

            //hit top wall
            if (Position.Y <= GameManager.TopOffset)
            {
                Velocity = new Vector2(Velocity.X, Velocity.Y * -1);
                Position = new Vector2(Position.X, GameManager.TopOffset+1);
            }

            //hit bottom wall
            if (Position.Y + Size.Y >= GameManager.ScreenResolution.Y)
            {
                // Left, right and top corrections made earlier in this call still stand; only the
                // bottom contact stops the ball.
                Velocity = Vector2.Zero;
                return true;
            }
            else
                return false;
        }
        
        //Handles Collisions between the ball and the paddle
        const float MAXIMUM_SPEED = 6.5f;
        /// <summary>
        /// The upper bound applies to both middle-zone branches, the lower bound only to the centre
        /// zone.
        /// </summary>
        const float MINIMUM_SPEED = 4.5f;

        void PaddleCollision(Paddle Paddle)
        {
            float xVelocity, yVelocity;

            //Is the intersectin area > 0 ?
            if (CollsionArea.Intersects(Paddle.CollisionArea))
            {
                //Invert the vertical velocity; the zones below decide the horizontal
                xVelocity = Velocity.X;
                // These defaults stand when the ball touches the paddle's outer rectangle but none
                // of the zones below.
                yVelocity = Velocity.Y * -1f;

                //The far left of the paddle
                if (CollsionArea.Intersects(Paddle.FarLeftCollisionArea))
                {
                    // A ball moving right is sent back left, and one already moving left keeps its
                    // direction, so after this step xVelocity is never positive.
                    if (Velocity.X > 0)
                        xVelocity = Velocity.X * -1;

                    yVelocity = Velocity.Y * -1;
                }
                else if (CollsionArea.Intersects(Paddle.FarRightCollsionArea))
                {
                    // Mirror of the far-left case: after this step xVelocity is never negative.
                    if (Velocity.X < 0)
                        xVelocity = Velocity.X * -1;

                    yVelocity = Velocity.Y * -1;
                }

                else if (
                    CollsionArea.Intersects(Paddle.MiddleLeftCollisionArea) ||
                    CollsionArea.Intersects(Paddle.MiddleRightCollisionArea)

                    )
                {
                    //hit the second sweet spot!
                    xVelocity = (float)Math.Abs(Velocity.X * 1.1);
                    // For an incoming (4, 5) this gives 4.4 and 5.25, both under the cap, and the
                    // sign steps below turn it into (4.4, -5.25).
                    yVelocity = (float)Math.Abs(-Velocity.Y * (1 + 0.05));

                    xVelocity = Math.Min(Math.Abs(xVelocity), MAXIMUM_SPEED);
                    yVelocity = Math.Min(Math.Abs(yVelocity), MAXIMUM_SPEED);
                    if (Velocity.X < 0)
                        xVelocity *= -1;
                    // In screen coordinates a falling ball has positive Y, so this makes the new
                    // vertical speed point up.
                    if (-Velocity.Y < 0)
                        yVelocity *= -1;
                }
                else if (CollsionArea.Intersects(Paddle.MiddleCollisionArea))
                {
                    //Hit the sweet spot
                    xVelocity = (float)Math.Abs(Velocity.X * 0.9);
                    // For an incoming (4, 5) this gives 3.6 and 4.9; the clamps raise 3.6 to 4.5,
                    // so the result is (4.5, -4.9).
                    yVelocity = (float)Math.Abs(-Velocity.Y * 0.98);

                    xVelocity = Math.Min(Math.Abs(xVelocity), MAXIMUM_SPEED);
                    xVelocity = Math.Max(Math.Abs(xVelocity), MINIMUM_SPEED);
                    yVelocity = Math.Min(Math.Abs(yVelocity), MAXIMUM_SPEED);
                    yVelocity = Math.Max(Math.Abs(yVelocity), MINIMUM_SPEED);
                    if (Velocity.X < 0)
                        xVelocity *= -1;
                    if (-Velocity.Y < 0)
                        yVelocity *= -1;
                }
                //Apply the velocity
                this.Velocity = new Vector2(xVelocity, yVelocity);

                // Placing the ball 5 pixels above the paddle's Y keeps the next frame from
                // intersecting again and undoing the bounce.
                Position = new Vector2(Position.X, Paddle.Position.Y - Size.Y - 5);
            }
        }
        #endregion

        /// <summary>
        /// Builds a solid white square the size of the static Size, so Size must already be set, as
        /// the constructor does.
        /// </summary>
        Texture2D CreateBallTexture(GraphicsDevice Device)
        {
            //Create a texutre
            Texture2D Texture = new Texture2D(Device, (int)Size.X, (int)Size.Y, false, SurfaceFormat.Color);

            //the array holds the color for teh texture data
            Color[] TextureData = new Color[(int)Size.X * (int)Size.Y];

            //fill color for data
            for (int i = 0; i < TextureData.Length; i++)
            {
                TextureData[i] = Color.White;
            }

            //set the color
            Texture.SetData(TextureData);

            //return the texture for use
            return Texture;
        }
        
        
        #region DRAWING
        private const int Sides = 64;
        private Texture2D pixel;
        /// <summary>
        /// Holds boxed Vector2 points relative to Position; it is created only in CreateBall.
        /// </summary>
        private ArrayList vectors;
        private Color Color;
        private float Depth;

        public int CountVectors { get { return vectors.Count; } }
       

        /// <summary>
        /// Must run before any of the vector methods or Render, since it creates the pixel texture
        /// and the point list they use.
        /// </summary>
        public void CreateBall(GraphicsDevice graphicsDevice)
        {
            this.pixel = new Texture2D(graphicsDevice, 1, 1, false, SurfaceFormat.Color);
            Color[] pixelData = new Color[1];
            pixelData[0] = Color.White;
            pixel.SetData(pixelData);

            this.Color = Color.White;
            this.Depth = 0;
            this.vectors = new ArrayList();
        }

        public void AddVector(Vector2 vector)
        {
            vectors.Add(vector);
        }

        public void InsertVector(int index, Vector2 vector)
        {
            vectors.Insert(index, vector);
        }

        public void RemoveVector(Vector2 vector)
        {
            // ArrayList.Remove drops only the first equal point and does nothing if none matches.
            vectors.Remove(vector);
        }

        public void RemoveVector(int index)
        {
            vectors.RemoveAt(index);
        }

        public void ClearVectors()
        {
            vectors.Clear();
        }

        /// <summary>
        /// N points give N - 1 segments; with fewer than two there is nothing to join.
        /// </summary>
        public void Render(ref SpriteBatch spriteBatch)
        {
            if (vectors.Count < 2)
                return;

            for (int i = 1; i < vectors.Count; i++)
            {
                Vector2 vector1 = (Vector2)vectors[i - 1];
                Vector2 vector2 = (Vector2)vectors[i];

                float length = Vector2.Distance(vector1, vector2);
                float theta = (float)Math.Atan2(vector2.Y - vector1.Y, vector2.X - vector1.X);

               
                    // Scaling the 1x1 pixel to (length, 1) and rotating it by theta about its
                    // top-left corner draws a one-pixel line from vector1 to vector2, offset by
                    // Position.
                    spriteBatch.Draw(
                        pixel,
                        Position + vector1,
                        null,
                        Color,
                        theta,
                        Vector2.Zero,
                        new Vector2(length, 1),
                        SpriteEffects.None,
                        Depth);
            }
        }

        /// <summary>
        /// Replaces any existing points with a ring centred on the origin, which Render places at
        /// Position.
        /// </summary>
        public void CreateCircle(float radius, int sides)
        {
            const float max = MathHelper.TwoPi;
            vectors.Clear();

            float step = max / sides;

            // With sides = 4 the step is a quarter turn, giving points at 0, 90, 180 and 270
            // degrees; the closing point below makes five points and four segments.
            for (float theta = 0.0f; theta < max; theta += step)
            {
                vectors.Add(
                    new Vector2(
                        radius * (float)Math.Cos(theta),
                        radius * (float)Math.Sin(theta)
                        )
                    );
            }

            // then add the first step to close the circle
            vectors.Add(
                new Vector2(
                    radius * (float)Math.Cos(0.0f),
                    radius * (float)Math.Sin(0.0f)
                    )
                );
        }
        #endregion
    }
}
