using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace BrickBreaker
{
    /// <summary>
    /// The start class: joins XNA's game loop to the GameManager.
    /// </summary>
    class Game : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public Game()
        {
            graphics = new GraphicsDeviceManager(this);
            GameManager = new GameManager();
            Content.RootDirectory = "Content";
        }

        public GameManager GameManager { get; private set; }

        #region Game Loop

        protected override void Initialize()
        {
            // Sets the back buffer size and the default game values
            GameManager.Initialize(graphics);
            graphics.ApplyChanges();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            GameManager.LoadContent(GraphicsDevice, Content);
        }

        protected override void Update(GameTime gameTime)
        {
            // A rebuilt brick list needs its content loaded
            if (GameManager.Update())
                GameManager.LoadContent(GraphicsDevice, Content);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(GameManager.BackgroundColor);

            spriteBatch.Begin();
            GameManager.Draw(ref spriteBatch);
            spriteBatch.End();

            base.Draw(gameTime);
        }
        #endregion
    }
}
