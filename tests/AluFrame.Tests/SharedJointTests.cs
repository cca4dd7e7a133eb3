/*
 * Runs the download of shared joints against a temporary share folder. The test sets up a remote
 * joint database there, adds two end caps and deletes one of them, and points the add-in's
 * settings at the share. SyncRemoteSilent must then copy only the kept cap into the local joint
 * database and record both remote events in the history.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using Zenledex.Alu;
using Zenledex.Alu.Sqlite;
using Zenledex.Core.Numerics;

namespace AluFrame.Tests
{
    /// <summary>
    /// The download of shared joints that inserting T-joints and end caps runs first (AutoDownloadSharedJoints).
    /// </summary>
    public class SharedJointTests
    {
        /// <summary>
        /// Builds an end cap (JointType.Foot) with a single part and no blind cuts. The part file
        /// is written into the given folder. The part's box spans from the origin to (0.04, 0.04,
        /// 0.01), and the part is placed with the identity transform.
        /// </summary>
        private static ZJointData EndCap(string folder, string name)
        {
            string partFile = Path.Combine(folder, name + ".SLDPRT");
            File.WriteAllText(partFile, "part");
            return new ZJointData
            {
                Uid = Guid.NewGuid(),
                Name = name,
                Type = JointType.Foot,
                Parts = new Dictionary<string, ZJointPartData>
                {
                    ["1"] = new ZJointPartData
                    {
                        Part = new ZPartData { Uid = Guid.NewGuid(), File = partFile, BoxCorner1 = Point.Zero, BoxCorner2 = new Point(0.04, 0.04, 0.01) },
                        Transform = Matrix.Identity,
                    },
                },
                BlindCuts = new Dictionary<string, ZBlindCutData>(),
            };
        }

        [Fact]
        public void SharedEndCapsAreDownloadedAndRemoteDeletionsRecorded()
        {
            // A new share folder for each run, so no earlier remote database is found there.
            var share = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "aluframe-share-" + Guid.NewGuid().ToString("N")));
            using (var host = new AddinHost())
            {
                host.Addin.Settings.EnableJointSharing = true;
                host.Addin.Settings.RemoteConnectionsFolder = share;
                // Init must succeed before Connect can open the share.
                Assert.Equal(RemoteJointDbStatus.Ok, RemoteJointDb.Init(share.FullName, AppDomain.CurrentDomain.BaseDirectory));
                ZJointData kept = EndCap(share.FullName, "Cap 40"), deleted = EndCap(share.FullName, "Cap 80");
                Assert.Equal(RemoteJointDbStatus.Ok, RemoteJointDb.Connect(share.FullName, false, out var remote));
                using (remote)
                {
                    foreach (var cap in new[] { kept, deleted })
                    {
                        // Each cap is added and then linked to the "40x40" profile id, which gives
                        // the cap a profile it belongs to.
                        Assert.Equal(RemoteJointDbStatus.Ok, remote.AddJoint(cap, out _, out _));
                        Assert.Equal(RemoteJointDbStatus.Ok, remote.AddFootBeamId(cap.Uid, new AluBeamId("Alu", "8", "40", "40x40")));
                    }
                    // The second cap is deleted remotely after it was added, so the remote side
                    // holds both the addition and the deletion.
                    Assert.Equal(RemoteJointDbStatus.Ok, remote.DeleteJoint(deleted.Uid, out _));
                }

                Assert.Equal(RemoteJointDbStatus.Ok, host.Addin.SyncRemoteSilent());

                // Only "Cap 40" reaches the local end caps, because the deleted cap is not
                // downloaded.
                Assert.Equal(new[] { "Cap 40" }, host.Addin.JointDb.ZGetJointsOfType(JointType.Foot).Select(j => j.Name));
                var history = host.Addin.JointDb.GetHistory();
                // The history is keyed by joint uid and records both the addition and the deletion
                // seen on the remote side.
                Assert.Equal("ConnectionAdded", history[kept.Uid]);
                Assert.Equal("ConnectionDeleted", history[deleted.Uid]);
            }
            // The pools are cleared so that pooled SQLite connections no longer hold the share's
            // database files when the folder is deleted.
            System.Data.SQLite.SQLiteConnection.ClearAllPools();
            share.Delete(true);
        }
    }
}
