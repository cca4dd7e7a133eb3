/*
 * Holds a drawing view's outline as two corner points, read from a four-element array of
 * lower-left X and Y followed by upper-right X and Y.
 */
namespace Zenledex.Core.Wrapper.Drawings
{
    public readonly struct ViewOutline
    {
        public readonly (double X, double Y) LowerLeftCorner;
        public readonly (double X, double Y) UpperRightCorner;
        internal ViewOutline(double[] cornerArray)
        {
            LowerLeftCorner = (cornerArray[0], cornerArray[1]);
            UpperRightCorner = (cornerArray[2], cornerArray[3]);
        }
    }
}
