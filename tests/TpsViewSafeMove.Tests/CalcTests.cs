/*
 * Frame products and Frame.Multiply must agree with the frame's Matrix, and == and != compare
 * frames by value. The assembly attribute below runs tests one at a time, because StartedView and
 * TestSystem set a process-wide environment variable and GTPUMessageBox.AutoAnswer.
 */
using DRAVEVIO.Robotics.Calc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TpsViewSafeMove.Tests
{
    public class CalcTests
    {
        [Fact]
        public void FrameProductMovesPointsAsTheMatrixDoes()
        {
            // A base turned 90 degrees about Z at x = 100: its local x axis points along world y.
            Frame baseFrame = new Frame(100, 0, 0, 0, 0, 90);
            Frame tool = new Frame(10, 0, 0);

            Frame product = baseFrame * tool;
            Vector expected = (Matrix)baseFrame * new Vector(10, 0, 0);

            // The 90-degree turn carries tool x = 10 onto world y, so the origin (100, 0) moves by
            // (0, 10) to (100, 10).
            Assert.Equal(100.0, product.Trans.X, 6);
            Assert.Equal(10.0, product.Trans.Y, 6);
            Assert.Equal(expected.Y, Frame.Multiply(baseFrame, new Vector(10, 0, 0)).Y, 6);
            Assert.True(product.Rot == baseFrame.Rot);
            Assert.True(Frame.Empty == new Frame(0, 0, 0, 0, 0, 0));
            Assert.True(Frame.Empty != tool);
        }
    }
}
