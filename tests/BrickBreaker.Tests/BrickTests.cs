/*
 * Calls BaseBrick.Update directly with one ball and two bricks in a shared list. It checks the
 * bounce, the push out of the brick, the two-hit break with its score, and that the unbreakable
 * brick stays.
 */
using System.Collections;
using BrickBreaker.GameObjects;
using Microsoft.Xna.Framework;
using Xunit;

namespace BrickBreaker.Tests
{
    public class BrickTests
    {
        [Fact]
        public void TwoHitBrickBreaksAtTheSecondHitAndNoBreakBrickNever()
        {
            // Score is static, so it is reset to make the totals below exact.
            GameManager.Score = 0;
            Ball Ball = new Ball();
            TwoHitBrick Two = new TwoHitBrick(BaseBrick.BrickColor.Blue, new Vector2(100, 100));
            NoBreakBrick Wall = new NoBreakBrick(new Vector2(300, 100));
            ArrayList Bricks = new ArrayList { Two, Wall };

            // From below: the ball goes back down, out of the brick
            for (int Hit = 1; Hit <= 2; Hit++)
            {
                // The brick spans rows 100 to 120 and the ball starts below its top, so the shift
                // is downward: the Y velocity flips and the ball ends at the brick's bottom edge,
                // 120.
                Ball.Position = new Vector2(130, 118);
                Ball.Velocity = new Vector2(2, -5);
                Assert.Equal(Hit == 2, Two.Update(Ball, Bricks));
                Assert.Equal(new Vector2(2, 5), Ball.Velocity);
                Assert.Equal(120, Ball.Position.Y);
            }
            Assert.DoesNotContain(Two, Bricks.ToArray());
            Assert.Equal(20, GameManager.Score);

            // From the left side: the ball goes back left, and the brick stays
            for (int Hit = 1; Hit <= 3; Hit++)
            {
                // The ball starts left of the brick's X of 300, so it is pushed left and its X
                // velocity flips.
                Ball.Position = new Vector2(287, 105);
                Ball.Velocity = new Vector2(5, 2);
                Assert.False(Wall.Update(Ball, Bricks));
                Assert.Equal(new Vector2(-5, 2), Ball.Velocity);
                Assert.Equal(285, Ball.Position.X);
            }
            Assert.Contains(Wall, Bricks.ToArray());
            // A HitsLeft of 0 is never counted down, so no hit scores.
            Assert.Equal(20, GameManager.Score);
        }
    }
}
