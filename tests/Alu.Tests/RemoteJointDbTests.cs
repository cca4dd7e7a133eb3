/*
 * Checks the shared-folder joint store from start to finish. A folder cannot be connected to until
 * Init has run the SQL scripts on it. After that, a joint with one part file and one blind cut can
 * be added once, read back with its part file and section, copied into a local catalogue, and
 * deleted. Reading a deleted joint still returns Ok, but the joint it yields is null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Zenledex.Alu;
using Zenledex.Alu.Sqlite;
using Zenledex.Core.Numerics;
using Xunit;

namespace Alu.Tests
{
    public class RemoteJointDbTests
    {
        /// <summary>
        /// Builds a joint whose single part points to a real file in the temp folder, because the
        /// test later asserts that the read-back part file exists. The blind cut reuses the
        /// two-contour profile from SectionDbTests, so the section read back has 2 contours.
        /// </summary>
        private static ZJointData Joint(TempFolder temp)
        {
            string partFile = temp.FilePath("Bracket.SLDPRT");
            File.WriteAllText(partFile, "part");
            return new ZJointData
            {
                Uid = Guid.NewGuid(),
                Name = "T1",
                Type = JointType.TConnection,
                Parts = new Dictionary<string, ZJointPartData>
                {
                    ["1"] = new ZJointPartData
                    {
                        Part = new ZPartData { Uid = Guid.NewGuid(), File = partFile, BoxCorner1 = Point.Zero, BoxCorner2 = new Point(0.04, 0.04, 0.01) },
                        Transform = Matrix.Identity,
                    },
                },
                BlindCuts = new Dictionary<string, ZBlindCutData>
                {
                    ["EndBeam-1"] = new ZBlindCutData { Uid = Guid.NewGuid(), Depth = 0.01, SketchFaceRoot = Point.Zero, SketchFaceNormal = Vector.UnitZ, Section = SectionDbTests.Profile() },
                },
            };
        }

        [Fact]
        public void JointIsSharedThroughAFolderAndDeleted()
        {
            using var temp = new TempFolder();
            string share = Directory.CreateDirectory(temp.FilePath("share")).FullName;
            // On a folder that has not been initialised, Connect reports NotInitialized rather
            // than creating anything.
            Assert.Equal(RemoteJointDbStatus.NotInitialized, RemoteJointDb.Connect(share, false, out var none));
            Assert.Equal(RemoteJointDbStatus.Ok, RemoteJointDb.Init(share, TempFolder.Scripts.FullName));
            Assert.Equal(RemoteJointDbStatus.Ok, RemoteJointDb.Connect(share, false, out var remote));
            using (remote)
            {
                ZJointData joint = Joint(temp);
                // For this joint, with one part and one blind cut, the added list holds two
                // entries. A second add of the same joint is refused with DuplicateEntry.
                Assert.Equal(RemoteJointDbStatus.Ok, remote.AddJoint(joint, out var added, out _));
                Assert.Equal(2, added.Count);
                Assert.Equal(RemoteJointDbStatus.DuplicateEntry, remote.AddJoint(joint, out _, out _));

                Assert.Equal(RemoteJointDbStatus.Ok, remote.GetJoint(joint.Uid, out var read));
                Assert.Equal("T1", read.Name);
                // The test checks only that the file the read joint refers to exists, not which
                // path it has.
                Assert.True(File.Exists(read.Parts["1"].Part.File));
                Assert.Equal(2, read.BlindCuts["EndBeam-1"].Section.Contours.Count);

                // The joint taken from the share lands in a local catalogue under its own name.
                var local = JointDbTests.NewJointDb(temp, "local");
                Assert.True(local.ZPushAddJoint(read, out var conflicts, out _, out _));
                Assert.Empty(conflicts);
                Assert.Equal(read.Uid, local.ZGetJointByName("T1").Uid);

                // After deletion, GetJoint still returns Ok, and the missing joint shows up as a
                // null result, not as an error status.
                Assert.Equal(RemoteJointDbStatus.Ok, remote.DeleteJoint(joint.Uid, out _));
                Assert.Equal(RemoteJointDbStatus.Ok, remote.GetJoint(joint.Uid, out var gone));
                Assert.Null(gone);
            }
        }
    }
}
