// Stand-in for the SolidWorks API (SolidWorks.Interop.sldworks): the math utility of the stand-in host. The transforms,
// vectors and points it makes hold the array data they are given.
namespace SolidWorks.Interop.sldworks
{
    public class MathUtilityClass : MathUtility
    {
        public dynamic CreateTransform(object p1) => new MathTransformClass { ArrayData = (double[])p1 };
        public dynamic CreateVector(object p1) => new MathVectorClass { ArrayData = (double[])p1 };
        public dynamic CreatePoint(object p1) => new MathPointClass { ArrayData = (double[])p1 };
    }

    public class MathTransformClass : MathTransform
    {
        public dynamic ArrayData { get; set; }
    }

    public class MathVectorClass : MathVector
    {
        public dynamic ArrayData { get; set; }
    }

    public class MathPointClass : MathPoint
    {
        public dynamic ArrayData { get; set; }
    }
}
