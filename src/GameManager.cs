/*
 * Runs a brick-breaking game as a small state machine: Initialize sets lives, score and the Menu
 * state, LoadContent builds the top-wall texture and loads fonts and object textures, and then
 * each frame calls Update and Draw. Update reads the keyboard and gamepad, sends control to the
 * menu or game logic according to the static GameState, and then saves the input as the previous
 * state so the next frame can detect fresh presses. The game logic moves the paddle, ball and
 * bricks, then ProcessGameState turns lost lives and an empty board into state changes. Level
 * builders append bricks to one shared list, and Update returns true whenever that list has been
 * rebuilt.
 */
using System.Collections;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using BrickBreaker.GameObjects;

namespace BrickBreaker
{
	/// <summary>
	/// Holds the ball, paddle, brick list, fonts and HUD, while score, lives, game state and input
	/// snapshots are static and can be read without an instance.
	/// </summary>
	class GameManager
	{
		public enum GameStates { Menu, Start, Play, Pause, EndOfGame, EndOfLevel };

		private SpriteFont Font, GameOverFont;
		/// <summary>
		/// Level counter used to pick the next layout. It wraps back to 1 after level 3.
		/// </summary>
		private int CurrentLevel;
		/// <summary>
		/// Untyped list of BaseBrick-derived objects. The level builders only ever append to it, so
		/// callers clear it first when a fresh layout is wanted.
		/// </summary>
		private ArrayList bricks = new ArrayList();

		public GameManager()
		{
			// Playfield size. It is used for the back buffer, the wall texture width, brick column
			// limits and text placement, so it must be set before Initialize or LoadContent run.
			ScreenResolution = new Vector2(800, 600);

			// Create an instance of both the ball and the paddle
			Ball = new Ball();
			Paddle = new Paddle();
		}

		/// <summary>
		/// Snapshots of the current input, shared statically. The current and previous pairs are
		/// compared to spot a button that has just gone down.
		/// </summary>
		public static KeyboardState KeyboardCurrentState { get; set; }
		public static GamePadState GamePadCurrentState { get; set; }
		public static KeyboardState KeyboardPreviousState { get; set; }
		public static GamePadState GamePadPreviousState { get; set; }

		public static Vector2 ScreenResolution { get; set; }

		public Color BackgroundColor
		{
			get { return Color.Black; }
		}

		public Ball Ball { get; set; }

		public Paddle Paddle { get; set; }

		public Texture2D TopWallTexture { get; set; }

		public Vector2 TopWallPosition
		{
			get { return new Vector2(LeftOffset, TopOffset); }
		}

	    /// <summary>
	    /// Recounted on every game frame, so its value is only meaningful after UpdateGame has run.
	    /// </summary>
	    public int BricksLeft { get; set; } // Number of bricks still in play
		public static int LivesLeft { get; set; }
		public static int Score { get; set; }
		public static GameStates GameState { get; set; }

		/// <summary>
		/// The playfield starts 50 pixels down and 20 pixels in. The wall and the first brick row
		/// sit at these coordinates.
		/// </summary>
		public static int TopOffset { get { return 50; } }
		public static int LeftOffset { get { return 20; } }

		#region Initialize Game

		public void Initialize(GraphicsDeviceManager Graphics)
		{
			// Adds a 30-pixel margin to each side, so 800x600 becomes a back buffer request of
			// 830x630.
			Graphics.PreferredBackBufferWidth = (int)ScreenResolution.X + 30;
			Graphics.PreferredBackBufferHeight = (int)ScreenResolution.Y + 30;

			// Initialize default game values
			LivesLeft = 3;
			Score = 0;
			GameState = GameStates.Menu;
			CurrentLevel = 1;
		}
		#endregion

		#region Game Loops

		/// <summary>
		/// Returns true only on a frame where the brick list was rebuilt.
		/// </summary>
		public bool Update()
		{
			// Both devices are polled each frame. Menu and game code then check the keyboard and
			// the gamepad alike, so either input works.
			GamePadCurrentState = GamePad.GetState(PlayerIndex.One);
			KeyboardCurrentState = Keyboard.GetState();

			// Determine what code to execute based on the value of GameState
		    bool Rebuilt;
		    // Only the Menu state uses the menu path. Every other state, including Start and the
		    // end screens, goes through UpdateGame.
		    if (GameState == GameStates.Menu)
		    {
		        // Return true when the set of bricks has been rebuilt
		        Rebuilt = UpdateMenu();
		    }
		    else
		    {
		        // Return true when the set of bricks has been rebuilt
		        Rebuilt = UpdateGame();
		    }

		    // Store the current state of the keyboard and gamepad so we can test for
		    // changes on the next pass of the game loop
		    GamePadPreviousState = GamePadCurrentState;
		    // Saved after the update, so that during the next frame the previous state holds what
		    // was pressed one frame earlier. This is what the fresh-press checks in UpdateGame
		    // rely on.
		    KeyboardPreviousState = KeyboardCurrentState;

		    return Rebuilt;
		}

        public void Draw(ref SpriteBatch SpriteBatch)
        {
            if (GameState == GameStates.Menu)
                DrawMenu(ref SpriteBatch);
            else
                DrawGame(ref SpriteBatch);
        }

		#endregion

		#region Load Content

		public void LoadContent(GraphicsDevice Device, ContentManager Content)
		{
			// The wall texture depends on ScreenResolution.X, so its width follows the playfield.
			TopWallTexture = CreateTopWallTexture(Device);

			// load the fonts
			Font = Content.Load<SpriteFont>(@"Fonts\DefaultFont");
			GameOverFont = Content.Load<SpriteFont>(@"Fonts\GameOverFont");

			Paddle.LoadContent(Device);
			Ball.LoadContent(Device);
			// Loads content only for bricks already in the list when this runs. Bricks added later
			// by the level builders are not covered by this call, which is why Update reports
			// rebuilds.
			foreach (BaseBrick Brick in bricks)
				Brick.LoadContent(Device, Content);
		}

		// Creates the white wall texture that will be drawn at the top of the screen
		private Texture2D CreateTopWallTexture(GraphicsDevice Device)
		{
			// A one-pixel-tall strip as wide as the playfield, for example 800x1 at the default
			// resolution.
			Texture2D WallTexture = new Texture2D(Device, (int)ScreenResolution.X, 1, false, SurfaceFormat.Color);

			Color[] c = new Color[(int)ScreenResolution.X];
			// Fills every pixel with white. SetData needs an array whose length matches the
			// texture's pixel count, here width times 1.
			for (int i = 0; i < c.Length; i++) c[i] = Color.White;
			WallTexture.SetData(c);

			return WallTexture;
		}
		#endregion

		#region Main Menu Code

		private void DrawMenu(ref SpriteBatch SpriteBatch)
		{
			string Message = "Brick Breaker 2010";
			// Each line is drawn with its origin at half its measured size, so the position given
			// is the text's centre. At the default resolution the centre X is (800 + 20) / 2 =
			// 410.
			Vector2 FontSize = GameOverFont.MeasureString(Message);

			// Display welcome message on the main menu
			SpriteBatch.DrawString(GameOverFont, Message, new Vector2((ScreenResolution.X + LeftOffset) / 2,
						TopOffset), Color.White, 0f, new Vector2(FontSize.X / 2, FontSize.Y / 2), 1f, SpriteEffects.None, 0.5f);
		
			// display instructions on how to play the game
			Message = "How to play:";
			FontSize = Font.MeasureString(Message);
			SpriteBatch.DrawString(Font, Message, new Vector2((ScreenResolution.X + LeftOffset) / 2, TopOffset + 50), Color.White, 
						0f, new Vector2(FontSize.X / 2, FontSize.Y / 2), 1f, SpriteEffects.None, 0.5f);

			Message = "Prevent the ball from hitting the ground by moving the paddle under the ball.";
			FontSize = Font.MeasureString(Message);
			SpriteBatch.DrawString(Font, Message, new Vector2((ScreenResolution.X + LeftOffset) / 2, TopOffset + 80), Color.White, 
						0f, new Vector2(FontSize.X / 2, FontSize.Y / 2), 1f, SpriteEffects.None, 0.5f);

			Message = "The paddle is moved using the left or right directional buttons.";
			FontSize = Font.MeasureString(Message);
			SpriteBatch.DrawString(Font, Message, new Vector2((ScreenResolution.X + LeftOffset) / 2, TopOffset + 110), Color.White, 
						0f, new Vector2(FontSize.X / 2, FontSize.Y / 2), 1f, SpriteEffects.None, 0.5f);

			// tell the player how to start the game
			Message = "Press A to begin play.";
			FontSize = Font.MeasureString(Message);
			// Anchored 50 pixels above the bottom of the playfield instead of below the other
			// lines.
			SpriteBatch.DrawString(Font, Message, new Vector2((ScreenResolution.X + LeftOffset) / 2, 
						ScreenResolution.Y - 50), Color.White, 0f, new Vector2(FontSize.X / 2, FontSize.Y / 2), 1f, 
						SpriteEffects.None, 0.5f);
		}

		private bool UpdateMenu()
		{
			// Checks only whether the key or button is held, not whether it was just pressed. Any
			// frame with Space or A down leaves the menu.
			if (KeyboardCurrentState.IsKeyDown(Keys.Space) || GamePadCurrentState.IsButtonDown(Buttons.A)) 
			{
				// Fills the empty list with the first layout and reports a rebuild. The Start
				// state that follows waits for another fresh press before it moves on to Pause.
				LevelOne();
				GameState = GameStates.Start; // Set the game to its initial state
				return true;
			}
			return false;
		}
		#endregion

		#region Game Code

		private void DrawGame(ref SpriteBatch SpriteBatch)
		{
			// Draw the top wall matte
			SpriteBatch.Draw(TopWallTexture, TopWallPosition, Color.White);

			// Display the user's available lives and score
			string ScoreMessage = "Lives Left - " + LivesLeft;
			Vector2 FontOrigin = Vector2.Zero; // Don't touch this unless you want to offset the position of the text
			// The HUD line sits halfway down the 50-pixel top margin (Y = 25). Score is drawn 125
			// pixels left of the right edge, for example at X = 675.
			SpriteBatch.DrawString(Font, ScoreMessage, new Vector2(35, TopOffset / 2), Color.White, 0, FontOrigin, 1.0f, SpriteEffects.None, 0.5f);

			ScoreMessage = "Score - " + Score;
			SpriteBatch.DrawString(Font, ScoreMessage, new Vector2(ScreenResolution.X - 125, TopOffset / 2), Color.White, 0, FontOrigin, 1.0f, SpriteEffects.None, 0.5f);

			// Draws a two-line overlay centred near mid-screen for the end-of-game, end-of-level
			// and pause states. Start and Play draw no overlay.
			switch (GameState)
			{
				case GameStates.EndOfGame:
					{
						string GameOverMessage = "Game Over";
						Vector2 GameOverFontSize = GameOverFont.MeasureString(GameOverMessage);
						// The two overlay lines are centred at (400, 330) and (400, 360) at the
						// default resolution.
						SpriteBatch.DrawString(GameOverFont, GameOverMessage, new Vector2(ScreenResolution.X / 2, ScreenResolution.Y / 2 + 30), Color.White,
							0f, new Vector2(GameOverFontSize.X / 2, GameOverFontSize.Y / 2), 1f, SpriteEffects.None, 0.5f);

						GameOverMessage = "Press A to Restart.";
						GameOverFontSize = GameOverFont.MeasureString(GameOverMessage);
						SpriteBatch.DrawString(GameOverFont, GameOverMessage, new Vector2(ScreenResolution.X / 2, ScreenResolution.Y / 2 + 60), Color.White,
							0f, new Vector2(GameOverFontSize.X / 2, GameOverFontSize.Y / 2), 1f, SpriteEffects.None, 0.5f);
						break;
					}
				case GameStates.EndOfLevel:
					{
						string GameOverMessage = "Level Cleared";
						Vector2 GameOverFontSize = GameOverFont.MeasureString(GameOverMessage);
						SpriteBatch.DrawString(GameOverFont, GameOverMessage, new Vector2(ScreenResolution.X / 2, ScreenResolution.Y / 2 + 30), Color.White,
							0f, new Vector2(GameOverFontSize.X / 2, GameOverFontSize.Y / 2), 1f, SpriteEffects.None, 0.5f);

						GameOverMessage = "Press A to Continue.";
						GameOverFontSize = GameOverFont.MeasureString(GameOverMessage);
						SpriteBatch.DrawString(GameOverFont, GameOverMessage, new Vector2(ScreenResolution.X / 2, ScreenResolution.Y / 2 + 60), Color.White,
							0f, new Vector2(GameOverFontSize.X / 2, GameOverFontSize.Y / 2), 1f, SpriteEffects.None, 0.5f);
						break;
					}
				case GameStates.Pause:
					{
						string GameOverMessage = "Game Paused";
						Vector2 GameOverFontSize = GameOverFont.MeasureString(GameOverMessage);
						SpriteBatch.DrawString(GameOverFont, GameOverMessage, new Vector2(ScreenResolution.X / 2, ScreenResolution.Y / 2 + 30), Color.White,
							0f, new Vector2(GameOverFontSize.X / 2, GameOverFontSize.Y / 2), 1f, SpriteEffects.None, 0.5f);

						GameOverMessage = "Press A to Continue.";
						GameOverFontSize = GameOverFont.MeasureString(GameOverMessage);
						SpriteBatch.DrawString(GameOverFont, GameOverMessage, new Vector2(ScreenResolution.X / 2, ScreenResolution.Y / 2 + 60), Color.White,
							0f, new Vector2(GameOverFontSize.X / 2, GameOverFontSize.Y / 2), 1f, SpriteEffects.None, 0.5f);
						break;
					}
			}
			// The paddle, ball and bricks are drawn in every non-menu state, so the board stays
			// visible behind the overlays.
			Paddle.Draw(ref SpriteBatch);
			Ball.Draw(ref SpriteBatch);

			// Draw onscreen objects relevant to the current game state
			foreach (BaseBrick Brick in bricks)
				Brick.Draw(ref SpriteBatch);
		}

	    /// <summary>
	    /// Returns true only from the end-of-game and end-of-level branches, where the brick list
	    /// is cleared and rebuilt.
	    /// </summary>
	    private bool UpdateGame()
		{
			// Update the paddle's position every game cycle
		    Paddle.Update();

            // Check for a state change
		    if ((GamePadCurrentState.IsButtonDown(Buttons.A) && !GamePadPreviousState.IsButtonDown(Buttons.A)) ||
                (KeyboardCurrentState.IsKeyDown(Keys.Space) && !KeyboardPreviousState.IsKeyDown(Keys.Space)) ||
                GameState == GameStates.Play)
            {
                switch (GameState)
                {
                    // Resets score, lives and level, and loads the first layout again. It goes to
                    // Pause, so the ball is relaunched on the next fresh press.
                    case GameStates.EndOfGame:
                        Score = 0;
                        LivesLeft = 3;
                        GameState = GameStates.Pause;
                        bricks.Clear();
                        LevelOne();
                        CurrentLevel = 1;
                        return true;

                    case GameStates.EndOfLevel:
                        GameState = GameStates.Pause;
                        bricks.Clear();
                        CurrentLevel++;
                        // Chooses the next layout. When the counter goes past 3 (for example from
                        // 3 to 4), the default branch restarts at level one.
                        switch (CurrentLevel)
                        {
                            case 1:
                                LevelOne();
                                break;
                            case 2:
                                LevelTwo();
                                break;
                            case 3:
                                LevelThree();
                                break;
                            default:
                                LevelOne();
                                CurrentLevel = 1;
                                break;
                        }
                        return true;

                    case GameStates.Start:
                        GameState = GameStates.Pause;
                        // Returns before the ball and bricks are updated. From the menu, one press
                        // leads to Start, a second to Pause, and a third to Play.
                        return false;

                    case GameStates.Pause:
                        GameState = GameStates.Play;
                        // Centres the ball over the paddle, 2 pixels above its top edge. For
                        // example, a paddle at X = 300 that is 100 wide and a ball that is 10 wide
                        // puts the ball at X = 300 + 50 - 5 = 345.
                        Ball.Position = new Vector2(Paddle.Position.X + Paddle.Size.X / 2 - Ball.Size.X / 2,
                                                    Paddle.Position.Y - Ball.Size.Y - 2);

                        // Set the initial velocity of the ball at the start of gameplay
                        Ball.Velocity = new Vector2(-5, -5);
                        break;
                }
            }

            // Check for a sequence paddle hit or life loss
            bool LifeLost = Ball.Update(Paddle);
            BricksLeft = 0;
            for (int i = 0; i < bricks.Count; i++)
            {
                // Unbreakable bricks are skipped in the count, so a level ends when only those
                // remain.
                if (!(bricks[i] is NoBreakBrick))
                {
                    BricksLeft++;
                }
                
                // Each brick's Update gets the shared list itself and may change it. A true result
                // stops the pass, and BricksLeft then counts only the bricks visited up to that
                // point.
                if (((BaseBrick)bricks[i]).Update(Ball, bricks))
                    break;
            }
            ProcessGameState(LifeLost);
		    return false;
		}

	    private void ProcessGameState(bool LifeLost)
        {
            // A lost life counts only during Play, so a ball reported lost while paused or on an
            // end screen costs nothing.
            if (LifeLost && GameState == GameStates.Play)
            {
                LivesLeft--;
                if (LivesLeft == 0)
                    GameState = GameStates.EndOfGame;
                else
                    GameState = GameStates.Pause;
            }
            
            // Checked after the life check, so if the last life and the last brick go in the same
            // frame, the state ends up as EndOfLevel.
            if(BricksLeft == 0)
            {
                // Stops the ball so it cannot move or be lost while the level-cleared screen is
                // shown.
                Ball.Velocity = Vector2.Zero;
                GameState = GameStates.EndOfLevel;
            }
        }

	    private void LevelOne()
	    {
            // Fills columns from X = 20 while X < 820, one brick width apart. A column is added as
            // long as its left edge starts before that limit.
            for (float i = LeftOffset; i < (ScreenResolution.X + LeftOffset); i += BaseBrick.Size.X)
            {
                // Eight rows going down from TopOffset, with row n at Y = 50 + n * Size.Y,
                // coloured red, red, orange, orange and repeating.
                OneHitBrick brick = new OneHitBrick(BaseBrick.BrickColor.Red, new Vector2(i, TopOffset));
                bricks.Add(brick);

                brick = new OneHitBrick(BaseBrick.BrickColor.Red, new Vector2(i, BaseBrick.Size.Y + TopOffset));
                bricks.Add(brick);

                brick = new OneHitBrick(BaseBrick.BrickColor.Orange, new Vector2(i, BaseBrick.Size.Y * 2 + TopOffset));
                bricks.Add(brick);

                brick = new OneHitBrick(BaseBrick.BrickColor.Orange, new Vector2(i, BaseBrick.Size.Y * 3 + TopOffset));
                bricks.Add(brick);

                brick = new OneHitBrick(BaseBrick.BrickColor.Red, new Vector2(i, BaseBrick.Size.Y * 4 + TopOffset));
                bricks.Add(brick);

                brick = new OneHitBrick(BaseBrick.BrickColor.Red, new Vector2(i, BaseBrick.Size.Y * 5 + TopOffset));
                bricks.Add(brick);

                brick = new OneHitBrick(BaseBrick.BrickColor.Orange, new Vector2(i, BaseBrick.Size.Y * 6 + TopOffset));
                bricks.Add(brick);

                brick = new OneHitBrick(BaseBrick.BrickColor.Orange, new Vector2(i, BaseBrick.Size.Y * 7 + TopOffset));
                bricks.Add(brick);
            }
	    }

        private void LevelTwo()
        {
            for (float i = LeftOffset; i < (ScreenResolution.X + LeftOffset); i += BaseBrick.Size.X)
            {
                TwoHitBrick brick = new TwoHitBrick(BaseBrick.BrickColor.Blue, new Vector2(i, TopOffset));
                bricks.Add(brick);

                brick = new TwoHitBrick(BaseBrick.BrickColor.Blue, new Vector2(i, BaseBrick.Size.Y + TopOffset));
                bricks.Add(brick);

                OneHitBrick Bbrick = new OneHitBrick(BaseBrick.BrickColor.Red, new Vector2(i, BaseBrick.Size.Y * 2 + TopOffset));
                bricks.Add(Bbrick);

                // Compares the absolute X, which already includes the 20-pixel left offset. The
                // columns whose left edge lies in [4w, 6w), where w is the brick width, get
                // unbreakable bricks in rows 3 and 4.
                if (i >= BaseBrick.Size.X * 4 && i < BaseBrick.Size.X * 6)
                {
                    NoBreakBrick nbbrick = new NoBreakBrick(new Vector2(i, BaseBrick.Size.Y * 3 + TopOffset));
                    bricks.Add(nbbrick);

                    nbbrick = new NoBreakBrick(new Vector2(i, BaseBrick.Size.Y * 4 + TopOffset));
                    bricks.Add(nbbrick);
                }
                else
                {
                    Bbrick = new OneHitBrick(BaseBrick.BrickColor.Red, new Vector2(i, BaseBrick.Size.Y * 3 + TopOffset));
                    bricks.Add(Bbrick);

                    brick = new TwoHitBrick(BaseBrick.BrickColor.Green, new Vector2(i, BaseBrick.Size.Y * 4 + TopOffset));
                    bricks.Add(brick);
                }

                brick = new TwoHitBrick(BaseBrick.BrickColor.Green, new Vector2(i, BaseBrick.Size.Y * 5 + TopOffset));
                bricks.Add(brick);

                Bbrick = new OneHitBrick(BaseBrick.BrickColor.Orange, new Vector2(i, BaseBrick.Size.Y * 6 + TopOffset));
                bricks.Add(Bbrick);

                Bbrick = new OneHitBrick(BaseBrick.BrickColor.Orange, new Vector2(i, BaseBrick.Size.Y * 7 + TopOffset));
                bricks.Add(Bbrick);
            }
        }

        private void LevelThree()
        {
            for (float i = LeftOffset; i < (ScreenResolution.X + LeftOffset); i += BaseBrick.Size.X)
            {
                TwoHitBrick brick = new TwoHitBrick(BaseBrick.BrickColor.Blue, new Vector2(i, TopOffset));
                bricks.Add(brick);

                brick = new TwoHitBrick(BaseBrick.BrickColor.Blue, new Vector2(i, BaseBrick.Size.Y + TopOffset));
                bricks.Add(brick);

                OneHitBrick Bbrick = new OneHitBrick(BaseBrick.BrickColor.Red, new Vector2(i, BaseBrick.Size.Y * 2 + TopOffset));
                bricks.Add(Bbrick);

                // Columns whose left edge lies in [w, 9w) get an unbreakable brick in row 3. Row 4
                // is a green two-hit brick in both branches.
                if (i >= BaseBrick.Size.X * 1 && i < BaseBrick.Size.X * 9)
                {
                    NoBreakBrick nbbrick = new NoBreakBrick(new Vector2(i, BaseBrick.Size.Y * 3 + TopOffset));
                    bricks.Add(nbbrick);

                    brick = new TwoHitBrick(BaseBrick.BrickColor.Green, new Vector2(i, BaseBrick.Size.Y * 4 + TopOffset));
                    bricks.Add(brick);
                }
                else
                {
                    Bbrick = new OneHitBrick(BaseBrick.BrickColor.Red, new Vector2(i, BaseBrick.Size.Y * 3 + TopOffset));
                    bricks.Add(Bbrick);

                    brick = new TwoHitBrick(BaseBrick.BrickColor.Green, new Vector2(i, BaseBrick.Size.Y * 4 + TopOffset));
                    bricks.Add(brick);
                }

                brick = new TwoHitBrick(BaseBrick.BrickColor.Green, new Vector2(i, BaseBrick.Size.Y * 5 + TopOffset));
                bricks.Add(brick);

                // Unlike level two, the bottom two rows here are two-hit bricks.
                brick = new TwoHitBrick(BaseBrick.BrickColor.Orange, new Vector2(i, BaseBrick.Size.Y * 6 + TopOffset));
                bricks.Add(brick);

                brick = new TwoHitBrick(BaseBrick.BrickColor.Orange, new Vector2(i, BaseBrick.Size.Y * 7 + TopOffset));
                bricks.Add(brick);
            }
        }

	    private void TestLevel()
	    {
            // A single row of one-hit bricks in every other column, starting two brick widths in
            // and stopping before X reaches the screen width.
            for (float i = BaseBrick.Size.X * 2 + LeftOffset; i < (ScreenResolution.X); i += BaseBrick.Size.X * 2)
            {
                OneHitBrick brick = new OneHitBrick(BaseBrick.BrickColor.Orange, new Vector2(i, TopOffset));
                bricks.Add(brick);
            }
	    }
		#endregion
	}
}
