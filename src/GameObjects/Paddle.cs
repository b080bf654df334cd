using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BrickBreaker.GameObjects
{
    class Paddle
    {
        #region Generic Members and properties
        public Paddle()
        {
            Size = new Vector2(100, 10);
            // Centred in the play area, its top level with the bottom of a ball at rest
            Position = new Vector2((GameManager.ScreenResolution.X + GameManager.LeftOffset - Size.X) / 2, 580);
        }
        //the texture that represents the Paddle
        public Texture2D Texture { get; set; }

        //Current position and size of the Paddle
        public Vector2 Position { get; set; }
        public Vector2 Size { get; set; }

        //How far the paddle moves each step
        const float SPEED = 7f;

        //The whole paddle, then its five zones from left to right
        public Rectangle CollisionArea
        {
            get { return new Rectangle((int)Position.X, (int)Position.Y, (int)Size.X, (int)Size.Y); }
        }
        public Rectangle FarLeftCollisionArea { get { return Zone(0); } }
        public Rectangle MiddleLeftCollisionArea { get { return Zone(1); } }
        public Rectangle MiddleCollisionArea { get { return Zone(2); } }
        public Rectangle MiddleRightCollisionArea { get { return Zone(3); } }
        public Rectangle FarRightCollsionArea { get { return Zone(4); } }

        // One fifth of the paddle's width, counted from the left
        Rectangle Zone(int Index)
        {
            int Width = (int)Size.X / 5;
            return new Rectangle((int)Position.X + Index * Width, (int)Position.Y, Width, (int)Size.Y);
        }

        //Move the paddle with the left and right directional buttons
        public void Update()
        {
            float X = Position.X;

            if (GameManager.KeyboardCurrentState.IsKeyDown(Keys.Left) || GameManager.GamePadCurrentState.IsButtonDown(Buttons.DPadLeft))
                X -= SPEED;
            if (GameManager.KeyboardCurrentState.IsKeyDown(Keys.Right) || GameManager.GamePadCurrentState.IsButtonDown(Buttons.DPadRight))
                X += SPEED;

            // Stay between the side walls
            X = MathHelper.Clamp(X, GameManager.LeftOffset, GameManager.ScreenResolution.X - Size.X);
            Position = new Vector2(X, Position.Y);
        }

        public void Draw(ref SpriteBatch SpriteBatch)
        {
            //Draw the paddle
            SpriteBatch.Draw(Texture, Position, Color.White);
        }

        public void LoadContent(GraphicsDevice Device)
        {
            //Create the texture
            Texture = CreatePaddleTexture(Device);
        }
        #endregion

        Texture2D CreatePaddleTexture(GraphicsDevice Device)
        {
            Texture2D Texture = new Texture2D(Device, (int)Size.X, (int)Size.Y, false, SurfaceFormat.Color);

            //fill every pixel with white
            Color[] TextureData = new Color[(int)Size.X * (int)Size.Y];
            for (int i = 0; i < TextureData.Length; i++)
                TextureData[i] = Color.White;
            Texture.SetData(TextureData);

            return Texture;
        }
    }
}
