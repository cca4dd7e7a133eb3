/*
 * Checks ButtCutSituation.GetCutPlane on the layout built by JointDbTests.Beams, an end beam along
 * Y from (0.5, 0, 0) against a cross beam along X. The plane is expected at the front end, facing
 * +Y, on the cross beam's side toward the end beam. A beam paired with itself gives no plane.
 */
using Zenledex.Alu;
using Zenledex.Core.Numerics;
using Xunit;

namespace Alu.Tests
{
    public class ButtCutTests
    {
        [Fact]
        public void TheNearEndIsCutAtTheCrossBeamSideFacingTheRest()
        {
            using var temp = new TempFolder();
            var (ends, cross) = JointDbTests.Beams(temp, JointDbTests.EndId);

            Plane? plane = new ButtCutSituation(ends[0], cross).GetCutPlane(out BeamEnd end);

            Assert.Equal(BeamEnd.Front, end);
            Assert.True(plane.Value.Normal.EqualsRoughly(Vector.UnitY));
            // The cross beam is 0.04 wide across its X axis, which runs along Y here.
            Assert.Equal(0.02, plane.Value.Point.Y, 9);
            Assert.Null(new ButtCutSituation(cross, cross).GetCutPlane(out _));
        }
    }
}
