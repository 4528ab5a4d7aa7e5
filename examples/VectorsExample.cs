// Part 008: vector maths and a transform.
using System;
using WSMDotNetWrapper;

namespace Examples
{
    static class VectorsExample
    {
        public static void Run()
        {
            var a = new APIVector3d(3, 4, 0);
            var b = new APIVector3d(0, 0, 2);
            APIVector3d cross = null;
            // op_Multiply writes its result into cross by ref. With a = (3, 4, 0) and b = (0, 0,
            // 2), the printout should show |a| = 5, a.b = 0, a x b = (8, -6, 0) and an angle of
            // π/2 ≈ 1.5708.
            a.op_Multiply(ref cross, b);
            Console.WriteLine("|a| = {0}, a.b = {1}, a x b = ({2}, {3}, {4})", a.length(), a.op_Modulus(b), cross.x, cross.y, cross.z);
            Console.WriteLine("angle(a, b) = {0:F4} rad", a.angle(b));

            // A quarter turn about Z, moved to (10, 0, 0).
            var turn = new APITransf3d(APIVector3d.kYDir, new APIVector3d(-1, 0, 0), APIVector3d.kZDir, new APIPoint3d(10, 0, 0));
            // a is changed in place by the transform, so the values printed afterwards are the
            // turned vector.
            a.op_MultiplicationAssignment(turn);
            APIPoint3d origin = turn.origin();
            Console.WriteLine("turned a = ({0}, {1}, {2}), origin = ({3}, {4}, {5})", a.x, a.y, a.z, origin[0], origin[1], origin[2]);
        }
    }
}
