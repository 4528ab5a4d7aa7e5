// Part 008: vector maths and the transform that vectors are multiplied by.
using WSMDotNetWrapper;
using Xunit;

namespace Tests
{
    public class VectorMathsTests
    {
        [Fact]
        public void CrossDotLengthAndAngle()
        {
            var a = new APIVector3d(3, 4, 0);
            APIVector3d cross = null;
            // op_Multiply writes the cross product into the ref argument: X × Y gives Z.
            APIVector3d.kXDir.op_Multiply(ref cross, APIVector3d.kYDir);
            Assert.True(cross.isEqual(APIVector3d.kZDir, 1e-12));
            Assert.Equal(5.0, a.length());
            // lengthRect adds the absolute components: 3 + 4 = 7.
            Assert.Equal(7.0, new APIVector3d(3, -4, 0).lengthRect());
            // op_Modulus is the dot product here: (3,4,0)·(0,0,1) = 0.
            Assert.Equal(0.0, a.op_Modulus(APIVector3d.kZDir));
            Assert.Equal(System.Math.PI, a.angle(new APIVector3d(-3, -4, 0)), 12);
        }

        [Fact]
        public void TooShortVectorsNormaliseToZeroAndAreNeverParallel()
        {
            var tiny = new APIVector3d(1e-13, 0, 0);
            // A length of 1e-13 is too short to normalise and gives the exact null vector.
            Assert.True(tiny.normalize().isExactNull());
            Assert.False(tiny.isParallel(APIVector3d.kXDir, 1e-10));
            // Opposite directions count as parallel.
            Assert.True(new APIVector3d(-2, 0, 0).isParallel(APIVector3d.kXDir, 1e-10));
        }

        [Fact]
        public void TransformTurnsVectorsWithoutMovingThem()
        {
            // A quarter turn about Z placed at (10, 0, 0): the origin is not added to a vector.
            var turn = new APITransf3d(APIVector3d.kYDir, new APIVector3d(-1, 0, 0), APIVector3d.kZDir, new APIPoint3d(10, 0, 0));
            var v = new APIVector3d(3, 4, 5);
            v.op_MultiplicationAssignment(turn);
            Assert.True(v.isEqual(new APIVector3d(-4, 3, 5), 1e-12));

            var u = new APIUnitVector3d(1, 0, 0, true);
            u.op_MultiplicationAssignment(turn);
            Assert.Equal(1.0, u.y, 12);

            Assert.Equal(new[] { 0.0, 1.0, 0.0 }, new[] { turn.xDir()[0], turn.xDir()[1], turn.xDir()[2] });
            Assert.Equal(10.0, turn.origin()[0]);
            // Element (2,2) is the z axis's z component, which is 1.
            Assert.Equal(1.0, turn.op_FunctionCall(2, 2));
        }
    }
}
