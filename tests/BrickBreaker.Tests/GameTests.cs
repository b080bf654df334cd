/*
 * Tests the whole game through Play's helpers. Each test makes a Game, steps it with Frame, and
 * changes state with Press, which holds Space for two frames and then releases it, or it starts
 * from Launched. The static GameManager values brought in by the using static line are read
 * directly. Ball positions and velocities are set by hand, so each check follows from one or two
 * known steps.
 */
using System.Linq;
using BrickBreaker.GameObjects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static BrickBreaker.GameManager;

namespace BrickBreaker.Tests
{
    public class GameTests
    {
        [Fact]
        public void StartOpensTheMenu()
        {
            using (Game Game = new Game())
            {
                Game.Frame();

                Assert.Equal(830, Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.Equal(630, Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.Equal(GameStates.Menu, GameState);
                // No level is built before the first press, so the brick list is still empty.
                Assert.Empty(Game.Bricks());
            }
        }

        [Fact]
        public void EachPressMovesMenuToStartToPauseToPlay()
        {
            using (Game Game = new Game())
            {
                Game.Frame();
                // The first press builds level one, and Game.Update loads its content because
                // GameManager.Update returns true, so every brick has a texture.
                Game.Press();
                Assert.Equal(GameStates.Start, GameState);
                Assert.Equal(80, Game.Bricks().Count);
                Assert.All(Game.Bricks().Cast<BaseBrick>(), Brick => Assert.NotNull(Brick.Texture));

                Game.Press();
                Assert.Equal(GameStates.Pause, GameState);
                Assert.Equal(Vector2.Zero, Game.GameManager.Ball.Velocity);

                // The launch frame moves the ball once from above the paddle's centre
                Game.Frame(Keys.Space);
                Paddle Paddle = Game.GameManager.Paddle;
                Assert.Equal(GameStates.Play, GameState);
                Assert.Equal(new Vector2(-5, -5), Game.GameManager.Ball.Velocity);
                // Before the step, the ball is centred on the paddle with its bottom 2 pixels
                // above the paddle's top. The step then takes 5 from both X and Y.
                Assert.Equal(new Vector2(Paddle.Position.X + Paddle.Size.X / 2 - Ball.Size.X / 2 - 5, Paddle.Position.Y - Ball.Size.Y - 2 - 5),
                             Game.GameManager.Ball.Position);
                Assert.Equal((3, 0, 80), (LivesLeft, Score, Game.GameManager.BricksLeft));
            }
        }

        [Fact]
        public void PaddleMovesAndStopsAtTheWalls()
        {
            using (Game Game = new Game())
            {
                Game.Frame();
                Game.Press();
                Paddle Paddle = Game.GameManager.Paddle;
                // The paddle moves 7 pixels per frame, so a single frame to the right must raise
                // X.
                float X = Paddle.Position.X;

                Game.Frame(Keys.Right);
                Assert.True(Paddle.Position.X > X);
                // 120 frames at 7 pixels is 840 pixels of travel. Paddle.Update clamps X at
                // ScreenResolution.X minus the paddle's 100-pixel width.
                for (int i = 0; i < 120; i++)
                    Game.Frame(Keys.Right);
                Assert.Equal(ScreenResolution.X - Paddle.Size.X, Paddle.Position.X);

                // The same count to the left ends at the clamp's lower bound, LeftOffset.
                for (int i = 0; i < 120; i++)
                    Game.Frame(Keys.Left);
                Assert.Equal(LeftOffset, Paddle.Position.X);
            }
        }

        [Fact]
        public void BallBouncesOffTheWalls()
        {
            using (Game Game = Play.Launched())
            {
                // An empty brick list ends the level on the next frame, as
                // ClearedLevelsRunOneTwoThreeThenOne shows, so one brick is kept.
                Ball Ball = Game.GameManager.Ball;
                // Only the bottom-right brick stays, out of the ball's way
                Game.Bricks().RemoveRange(0, Game.Bricks().Count - 1);

                // The ball starts 2 pixels inside the left wall, moving 5 per frame toward it.
                // After two frames only the X component is expected to have flipped.
                Ball.Position = new Vector2(LeftOffset + 2, 300);
                Ball.Velocity = new Vector2(-5, 5);
                Game.Frame();
                Game.Frame();
                Assert.Equal(new Vector2(5, 5), Ball.Velocity);

                // The velocity is still (5, 5) from the last bounce, so the ball now heads toward
                // the right wall, starting 2 pixels short of it.
                Ball.Position = new Vector2(ScreenResolution.X - Ball.Size.X - 2, 300);
                Game.Frame();
                Game.Frame();
                Assert.Equal(new Vector2(-5, 5), Ball.Velocity);

                // At the top wall only Y turns, and X stays at -5.
                Ball.Position = new Vector2(300, TopOffset + 2);
                Ball.Velocity = new Vector2(-5, -5);
                Game.Frame();
                Game.Frame();
                Assert.Equal(new Vector2(-5, 5), Ball.Velocity);
            }
        }

        [Fact]
        public void BallBouncesOffEachPaddleZone()
        {
            using (Game Game = Play.Launched())
            {
                Ball Ball = Game.GameManager.Ball;
                Paddle Paddle = Game.GameManager.Paddle;

                // The zone's left edge, the incoming velocity and the one expected back
                var Cases = new[]
                {
                    (Paddle.FarLeftCollisionArea.X, new Vector2(5, 5), new Vector2(-5, -5)),
                    (Paddle.FarRightCollsionArea.X, new Vector2(-5, 5), new Vector2(5, -5)),
                    (Paddle.FarLeftCollisionArea.X, new Vector2(-5, 5), new Vector2(-5, -5)),
                    (Paddle.FarRightCollsionArea.X, new Vector2(5, 5), new Vector2(5, -5)),
                    (Paddle.MiddleLeftCollisionArea.X, new Vector2(-6, 5), new Vector2(-6.5f, -5.25f)),
                    (Paddle.MiddleRightCollisionArea.X, new Vector2(5, 5), new Vector2(5.5f, -5.25f)),
                    (Paddle.MiddleCollisionArea.X, new Vector2(3, 6.5f), new Vector2(4.5f, -6.37f)),
                };
                // The far zones send the ball outward whichever way it came: -5 on the left and 5
                // on the right. The middle zones change the speed instead; for example, -6 becomes
                // -6.5 and an incoming Y of 5 comes back as -5.25.
                foreach (var (X, In, Out) in Cases)
                {
                    // The ball sits 2 pixels right of the zone's left edge, and its bottom is 3
                    // pixels below the paddle's top. With a 100-pixel paddle, each zone is 20
                    // pixels wide.
                    Ball.Position = new Vector2(X + 2, Paddle.Position.Y - Ball.Size.Y + 3);
                    Ball.Velocity = In;
                    Game.Frame();

                    // The values are compared to three decimal places, because float results such
                    // as -6.37 rarely match exactly.
                    Assert.Equal(Out.X, Ball.Velocity.X, 3);
                    Assert.Equal(Out.Y, Ball.Velocity.Y, 3);
                    Assert.Equal(GameStates.Play, GameState);
                }
            }
        }

        [Fact]
        public void BrickBreaksWhenTheBallMeetsItAndTheScoreRises()
        {
            using (Game Game = Play.Launched())
            {
                Ball Ball = Game.GameManager.Ball;
                // The last brick in the list is the one the ball is aimed at. The 10 points
                // asserted below match BaseBrick's default Points.
                BaseBrick Brick = Game.Bricks().Cast<BaseBrick>().Last();

                // Three pixels below the brick, moving up five: it meets the brick this step
                Ball.Position = new Vector2(Brick.Position.X + 30, Brick.Position.Y + BaseBrick.Size.Y + 3);
                Ball.Velocity = new Vector2(0, -5);
                Game.Frame();

                Assert.DoesNotContain(Brick, Game.Bricks().Cast<BaseBrick>());
                Assert.Equal(10, Score);
                // The Y velocity turns from -5 to 5, a bounce off the brick's bottom.
                Assert.Equal(5, Ball.Velocity.Y);
            }
        }

        [Fact]
        public void LostBallsCostLivesThenGameOverRestartsOnLevelOne()
        {
            using (Game Game = Play.Launched())
            {
                Ball Ball = Game.GameManager.Ball;
                // A non-zero score makes the reset to 0 on restart visible.
                Score = 50;
                for (int Lives = 2; Lives >= 0; Lives--)
                {
                    // The ball's bottom starts on the screen's lower edge, so one frame takes it
                    // out and costs a life.
                    Ball.Position = new Vector2(300, ScreenResolution.Y - Ball.Size.Y);
                    Game.Frame();
                    Assert.Equal(Lives, LivesLeft);
                    // While lives remain, the game waits in Pause; losing the last life ends it.
                    Assert.Equal(Lives > 0 ? GameStates.Pause : GameStates.EndOfGame, GameState);

                    if (Lives > 0)
                    {
                        Game.Press();
                        Assert.Equal(GameStates.Play, GameState);
                        // The press relaunches the ball from above the paddle.
                        Assert.True(Ball.Position.Y < Game.GameManager.Paddle.Position.Y);
                    }
                }

                // One press restarts, paused on level one
                Game.Press();
                Assert.Equal(GameStates.Pause, GameState);
                Assert.Equal((3, 0, 80), (LivesLeft, Score, Game.GameManager.BricksLeft));
                Assert.All(Game.Bricks().Cast<BaseBrick>(), Brick => Assert.IsType<OneHitBrick>(Brick));

                // and goes on to level two
                Game.Bricks().Clear();
                // With the list cleared, this frame ends level one. The press builds the next
                // level, and the next frame counts its bricks.
                Game.Frame();
                Game.Press();
                Game.Frame();
                // 76 is level two's count, the same first value that
                // ClearedLevelsRunOneTwoThreeThenOne expects.
                Assert.Equal(76, Game.GameManager.BricksLeft);
            }
        }

        [Fact]
        public void ClearedLevelsRunOneTwoThreeThenOne()
        {
            using (Game Game = Play.Launched())
            {
                // BricksLeft after levels two, three and then one again, so the levels cycle after
                // the third.
                foreach (int Breakable in new[] { 76, 72, 80 })
                {
                    Game.Bricks().Clear();
                    Game.Frame();
                    Assert.Equal(GameStates.EndOfLevel, GameState);
                    Assert.Equal(Vector2.Zero, Game.GameManager.Ball.Velocity);

                    // One press builds the next level and leaves it paused
                    Game.Press();
                    Assert.Equal(GameStates.Pause, GameState);
                    Assert.Equal(Breakable, Game.GameManager.BricksLeft);
                    // The new list gets its textures through Game.Update's LoadContent call after
                    // the press.
                    Assert.All(Game.Bricks().Cast<BaseBrick>(), Brick => Assert.NotNull(Brick.Texture));
                }
            }
        }

        [Fact]
        public void BallOutlineDrawsOnTheDevice()
        {
            using (Game Game = new Game())
            {
                // The frame starts the game so its GraphicsDevice can be used here.
                Game.Frame();
                Ball Ball = new Ball();
                Ball.CreateBall(Game.GraphicsDevice);

                Ball.CreateCircle(10, 64);
                Assert.True(Ball.CountVectors > 64);
                SpriteBatch SpriteBatch = new SpriteBatch(Game.GraphicsDevice);
                SpriteBatch.Begin();
                // Render is called between Begin and End, as Game.Draw does for the rest of the
                // scene.
                Ball.Render(ref SpriteBatch);
                SpriteBatch.End();

                Ball.ClearVectors();
                Ball.AddVector(new Vector2(0, 0));
                Ball.AddVector(new Vector2(4, 0));
                Ball.InsertVector(1, new Vector2(2, 2));
                Ball.RemoveVector(new Vector2(4, 0));
                Ball.RemoveVector(0);
                // The list grows to 2 and then to 3 with the insert at index 1. Removing the
                // vector (4, 0) and then the entry at 0 leaves only (2, 2).
                Assert.Equal(1, Ball.CountVectors);
            }
        }
    }
}
