/*
 * Keeps joints (feet and T connections), their parts, placements and blind cuts in a SQLite
 * database, with part files copied into a Parts folder beside it and each cut's section held in a
 * separate section store under the cut's uid. Every public method opens its own connection, and
 * writes that touch several tables run in one transaction that is committed only as the last step.
 * Part files and sections live outside that transaction, so the add paths record what they created
 * and delete it by hand when a later step fails or the user cancels. Reads go through Joint, which
 * combines the connections row with JointParts and BlindCuts; the type-specific feet or
 * tconnections row is read or written separately. Most Push and ZPush methods also append rows to
 * modificationhistory and hand the same entries back to the caller; GetHistory reads that log back
 * and SetRemoteUid clears it.
 */
namespace Zenledex.Alu.Sqlite
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Zenledex.Core.Numerics;
    using Zenledex.Sections;

    /// <summary>
    /// Holds no cached data: every call reads the tables afresh, so two calls may see different
    /// states if another writer changes the database in between.
    /// </summary>
    public class JointDb : IJointDb
    {
        /// <summary>
        /// Source of connections; each public method takes a new connection from it and disposes it
        /// before returning, so no connection or transaction is shared between calls.
        /// </summary>
        private readonly Database database;
        /// <summary>
        /// Full path of the database folder. Part rows store only a bare file name, and Part,
        /// AddJointParts, PushAddJoint and ZFillJointData all rebuild the real path by combining
        /// this folder with Parts and that name.
        /// </summary>
        private readonly string folder;
        /// <summary>
        /// Store for blind-cut sections, keyed by the uid of the extrudedcuts row. The code here
        /// removes sections itself when an add fails or a joint is deleted, instead of relying on a
        /// SQLite rollback.
        /// </summary>
        private readonly IDatabase sectionDatabase;

        /// <summary>
        /// info is checked by hand before GetFolder is called on it; sectionDatabase is checked
        /// only after the Database has been created from info.
        /// </summary>
        public JointDb(ConnectionDatabaseInfo info, IDatabase sectionDatabase)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            this.folder = info.GetFolder().FullName;
            this.database = new Database(info);
            this.sectionDatabase = sectionDatabase ?? throw new ArgumentNullException(nameof(sectionDatabase));
        }

        /// <summary>
        /// Loads one parts row and turns the stored file name into a FileInfo under folder/Parts
        /// and the six corner columns into the box tuple. A missing row is treated as a broken
        /// database and throws, so pass only uids read from other rows such as connectionparts.
        /// </summary>
        private PartData Part(Guid uid, SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT\n" +
              "\tfilename,\n" +
              "\tboxcorner1x, boxcorner1y, boxcorner1z,\n" +
              "\tboxcorner2x, boxcorner2y, boxcorner2z\n" +
              "FROM parts\n" +
              "WHERE uid = :uid;";
            // Uids are bound as their default Guid text, the same form every query in this class
            // uses and Guid.Parse reads back.
            command.Parameters.AddWithValue(":uid", uid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            // HasRows is tested before Read so a missing part gives a message naming the uid
            // instead of a reader error on the first GetString.
            if (!reader.HasRows)
            {
                throw new Exception($"Database error: Part with UID {uid.ToString()} missing");
            }

            reader.Read();

            // Column indices follow the SELECT: 0 is filename, 1 to 3 the first corner, 4 to 6 the
            // second.
            var p1 = new Point(reader.GetDouble(1), reader.GetDouble(2), reader.GetDouble(3));
            var p2 = new Point(reader.GetDouble(4), reader.GetDouble(5), reader.GetDouble(6));

            return new PartData(uid, new FileInfo(Path.Combine(this.folder, "Parts", reader.GetString(0))), (p1, p2));
        }

        /// <summary>
        /// Builds the part map of one joint: each connectionparts row becomes an entry under its
        /// key, holding the PartData loaded by Part on the same connection and a Matrix made from
        /// the stored origin and three axes. A joint with no rows gives an empty dictionary; if two
        /// rows share a key, the one read later replaces the earlier.
        /// </summary>
        private Dictionary<string, JointPartData> JointParts(Guid jointUid, SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT\n" +
              "\tpartuid,\n" +
              "\tkey,\n" +
              "\toriginx, originy, originz,\n" +
              "\taxisxx, axisxy, axisxz,\n" +
              "\taxisyx, axisyy, axisyz,\n" +
              "\taxiszx, axiszy, axiszz\n" +
              "FROM connectionparts\n" +
              "WHERE connectionuid = :connectionuid;";
            command.Parameters.AddWithValue(":connectionuid", jointUid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            var dict = new Dictionary<string, JointPartData>();
            while (reader.Read())
            {
                var key = reader.GetString(1);

                var origin = new Point(reader.GetDouble(2), reader.GetDouble(3), reader.GetDouble(4));
                var axisX = new Vector(reader.GetDouble(5), reader.GetDouble(6), reader.GetDouble(7));
                var axisY = new Vector(reader.GetDouble(8), reader.GetDouble(9), reader.GetDouble(10));
                var axisZ = new Vector(reader.GetDouble(11), reader.GetDouble(12), reader.GetDouble(13));

                // Part is called once per row, so a part used under two keys is loaded twice, and
                // it throws if the referenced part row is missing. Matrix takes the three axes
                // first and the origin last, the same split AddJointParts wrote from the
                // CoordinateSystem.
                dict[key] = new JointPartData(
                    this.Part(Guid.Parse(reader.GetString(0)), connection),
                    new Matrix(axisX, axisY, axisZ, origin));
            }

            return dict;
        }

        /// <summary>
        /// Reads every extrudedcuts row of a joint into a map keyed by the cut's key. The row's own
        /// uid is not kept in BlindCutData; it is only used to fetch the section from
        /// sectionDatabase, because AddBlindCut stored the section under that same uid.
        /// </summary>
        private Dictionary<string, BlindCutData> BlindCuts(Guid jointUid, SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT\n" +
              "\tuid,\n" +
              "\tkey,\n" +
              "\tdepth,\n" +
              "\tsketchfacerootx, sketchfacerooty, sketchfacerootz,\n" +
              "\tsketchfacenormalx, sketchfacenormaly, sketchfacenormalz\n" +
              "FROM extrudedcuts\n" +
              "WHERE connectionuid = :connectionuid;";
            command.Parameters.AddWithValue(":connectionuid", jointUid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            var dict = new Dictionary<string, BlindCutData>();
            while (reader.Read())
            {
                var key = reader.GetString(1);
                // Columns 3 to 5 are the sketch face root and 6 to 8 its normal; column 2, the
                // depth, is read straight into the constructor call below.
                var sketchFaceRoot = new Point(reader.GetDouble(3), reader.GetDouble(4), reader.GetDouble(5));
                var sketchFaceNormal = new Vector(reader.GetDouble(6), reader.GetDouble(7), reader.GetDouble(8));

                dict[key] = new BlindCutData(
                    reader.GetDouble(2),
                    sketchFaceRoot,
                    sketchFaceNormal,
                    this.sectionDatabase.GetSection(Guid.Parse(reader.GetString(0))));
            }

            return dict;
        }

        /// <summary>
        /// Common read path: fetches name and type from connections, parses the type text back into
        /// JointType with Enum.Parse, and loads parts and blind cuts. With throwMissing left at
        /// true a missing row throws; TJointData and FootData pass false so an unknown uid yields
        /// null. A stored type text that is not a JointType name makes Enum.Parse throw.
        /// </summary>
        private ConstJointData? Joint(Guid uid, SQLiteConnection connection, bool throwMissing = true)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT name, type\n" +
              "FROM connections\n" +
              "WHERE uid = :uid;";
            command.Parameters.AddWithValue(":uid", uid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            if (!reader.HasRows)
            {
                if (throwMissing)
                {
                    throw new Exception($"Database error: Joint with UID {uid.ToString()} missing");
                }
                else
                {
                    return null;
                }
            }

            reader.Read();

            // JointParts and BlindCuts run while this reader is still open on the same connection;
            // all three queries use the same uid.
            return new ConstJointData(
              reader.GetString(0),
              (JointType)Enum.Parse(typeof(JointType), reader.GetString(1)),
              this.JointParts(uid, connection),
              this.BlindCuts(uid, connection));
        }

        /// <summary>
        /// Loads a joint that must be a TConnection; any other stored type throws rather than
        /// returning null. MatchingTJoints calls it only for uids taken from the tconnections join,
        /// so the check holds there.
        /// </summary>
        private TJointData TJoint(Guid uid, SQLiteConnection connection)
        {
            var baseData = this.Joint(uid, connection)!;
            if (baseData.Type != JointType.TConnection)
            {
                // The message names both the expected and the stored type so a mismatched row can
                // be found.
                throw new Exception($"Database error: Expected joint type {JointType.TConnection.ToString()}, got {baseData.Type.ToString()}");
            }

            // TJointData takes blind cuts before parts, the reverse of FootData in Foot below, so
            // keep the argument order when editing either constructor call.
            return new TJointData(uid, baseData.Name, baseData.BlindCuts, baseData.Parts);
        }

        /// <summary>
        /// Foot counterpart of TJoint: throws when the stored type is not Foot. MatchingFeet relies
        /// on this for uids taken from the feet join.
        /// </summary>
        private FootData Foot(Guid uid, SQLiteConnection connection)
        {
            var baseData = this.Joint(uid, connection)!;
            if (baseData.Type != JointType.Foot)
            {
                throw new Exception($"Database error: Expected joint type {JointType.Foot.ToString()}, got {baseData.Type.ToString()}");
            }

            return new FootData(uid, baseData.Name, baseData.Parts, baseData.BlindCuts);
        }

        /// <summary>
        /// Lists every joint name with no type filter and in no set order; AddJoint and
        /// PushAddJoint use it to test a new name for uniqueness.
        /// </summary>
        private List<string> AllJointNames(SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT name\n" +
              "FROM connections;";

            using SQLiteDataReader reader = command.ExecuteReader();

            var names = new List<string>();
            while (reader.Read())
            {
                names.Add(reader.GetString(0));
            }

            return names;
        }

        /// <summary>
        /// Finds a joint uid by scanning all connections rows in C# and comparing names with
        /// OrdinalIgnoreCase, so asking for tjoint1 also finds TJoint1. The first matching row wins
        /// and null means no match; nothing is filtered in SQL, so the cost grows with the number
        /// of joints.
        /// </summary>
        private Guid? JointUidFromName(string name, SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT name, uid\n" +
              "FROM connections;";

            using SQLiteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                if (name.Equals(reader.GetString(0), StringComparison.OrdinalIgnoreCase))
                {
                    return Guid.Parse(reader.GetString(1));
                }
            }

            return null;
        }

        /// <summary>
        /// Opens a connection just for the lookup; matching follows the private overload.
        /// </summary>
        public Guid? JointUidFromName(string name)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            return this.JointUidFromName(name, connection);
        }

        /// <summary>
        /// Same scan as JointUidFromName over the parts table, comparing file names
        /// case-insensitively. fileName must be a bare name such as Bracket.ext, because rows hold
        /// no folder part.
        /// </summary>
        private Guid? PartUidFromFileName(string fileName, SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT filename, uid\n" +
              "FROM parts;";

            using SQLiteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                if (fileName.Equals(reader.GetString(0), StringComparison.OrdinalIgnoreCase))
                {
                    return Guid.Parse(reader.GetString(1));
                }
            }

            return null;
        }

        /// <summary>
        /// Removes files copied during a failed or cancelled add. Exceptions from FileInfo.Delete
        /// are not caught, so one failing file stops the loop and the rest stay on disk.
        /// </summary>
        private void DeleteFiles(IEnumerable<FileInfo> files)
        {
            foreach (FileInfo file in files)
            {
                file.Delete();
            }
        }

        /// <summary>
        /// Removes the sections inserted into sectionDatabase during a failed add, using the uids
        /// AddBlindCut returned.
        /// </summary>
        private void DeleteSections(IEnumerable<Guid> sections)
        {
            foreach (Guid section in sections)
            {
                this.sectionDatabase.DeleteSection(section);
            }
        }

        /// <summary>
        /// Inserts the parts of a new joint and its connectionparts rows. Drafts are first grouped
        /// by lower-cased full path so one file used under several keys is stored once: keys left
        /// and right pointing at the same bolt file form one group, one AddPart call and two
        /// connectionparts rows sharing one part uid. Returns the files copied into Parts for later
        /// rollback, or null if the user cancelled naming, in which case those copies are already
        /// deleted.
        /// </summary>
        private List<FileInfo>? AddJointParts(Guid jointUid, IReadOnlyDictionary<string, JointPartDraft> jointParts, IAddJointCallbacks callbacks, SQLiteConnection connection)
        {
            var aggregatedParts = new Dictionary<string, Dictionary<string, JointPartDraft>>();
            foreach (KeyValuePair<string, JointPartDraft> kvp in jointParts)
            {
                // Lower-casing the path makes grouping ignore case, in line with the
                // OrdinalIgnoreCase comparisons used for file names elsewhere in this class.
                var partPath = kvp.Value.Part().File().FullName.ToLowerInvariant();

                if (!aggregatedParts.ContainsKey(partPath))
                {
                    aggregatedParts[partPath] = new Dictionary<string, JointPartDraft>();
                }

                aggregatedParts[partPath][kvp.Key] = kvp.Value;
            }

            var addedFiles = new List<FileInfo>();
            // The same folder Part reads from; AddPart compares a file's directory against it to
            // tell stored parts from new ones.
            var partFolder = Path.Combine(this.folder, "Parts");

            // Returns the uid for one part file. A file already inside Parts reuses its existing
            // row; any other file gets a name from the callbacks, is copied into Parts and gets a
            // new parts row. Returns null only when GetPartName returns null, which ends the whole
            // add.
            Guid? AddPart(PartDraft part)
            {
                FileInfo partFile = part.File();

                // A file already in Parts must have a row; finding none means folder and table
                // disagree, and that throws rather than inserting a second copy.
                if (partFile.DirectoryName!.Equals(partFolder, StringComparison.OrdinalIgnoreCase))
                {
                    Guid? uid = this.PartUidFromFileName(partFile.Name, connection);
                    if (!uid.HasValue)
                    {
                        throw new Exception($"Database error: Part with file name {partFile.Name} missing");
                    }

                    return uid;
                }

                // The source name without extension is offered as the suggestion; whatever the
                // user picks, the extension always comes from the source file.
                var name = Path.GetFileNameWithoutExtension(partFile.Name);

                bool nameUnavailable;

                FileInfo designatedPartFile;
                string? partName;
                string shortName;
                // Repeats until the chosen name is free in Parts or the user takes the existing
                // file of that name. Example: source Bracket.ext, answer Bracket, Parts already
                // holds Bracket.ext; if UseExistingPartWithSameName returns true that part's uid
                // is returned and nothing is copied, otherwise the prompt is shown again with the
                // same suggestion.
                do
                {
                    if ((partName = callbacks.GetPartName(name, null)) == null)
                    {
                        return null;
                    }

                    shortName = $"{partName}{partFile.Extension}";

                    designatedPartFile = new FileInfo(Path.Combine(partFolder, shortName));

                    nameUnavailable = designatedPartFile.Exists;
                    // The test is against the disk, not the table: an existing file with no parts
                    // row makes the lookup below return null, which throws.
                    if (nameUnavailable && callbacks.UseExistingPartWithSameName(shortName))
                    {
                        return this.PartUidFromFileName(shortName, connection)
                          ?? throw new Exception($"Database error: Part with file name {shortName} missing");
                    }
                }
                while (nameUnavailable);

                // The model is marked and saved before its file is copied, so whatever Save writes
                // to partFile is present in the copy placed in Parts.
                new AluPartAttribute().Write(part.Model);
                part.Model.Save();

                // CopyTo does not overwrite; the loop above has already made sure the target does
                // not exist. The copy is recorded at once so a later failure can delete it.
                partFile.CopyTo(designatedPartFile.FullName);
                addedFiles.Add(designatedPartFile);

                using SQLiteCommand command = connection.CreateCommand();
                command.CommandText = "INSERT INTO parts VALUES (\n" +
                  "\t:uid,\n" +
                  "\t:filename,\n" +
                  "\t:boxcorner1x, :boxcorner1y, :boxcorner1z,\n" +
                  "\t:boxcorner2x, :boxcorner2y, :boxcorner2z,\n" +
                  "\t0);";

                // Every new part row gets a fresh Guid; this is the value the connectionparts rows
                // for this file will reference.
                var guid = Guid.NewGuid();
                command.Parameters.AddWithValue(":uid", guid.ToString());
                command.Parameters.AddWithValue(":filename", designatedPartFile.Name);

                (Point p1, Point p2) = part.Box();
                command.Parameters.AddWithValue(":boxcorner1x", p1.X);
                command.Parameters.AddWithValue(":boxcorner1y", p1.Y);
                command.Parameters.AddWithValue(":boxcorner1z", p1.Z);
                command.Parameters.AddWithValue(":boxcorner2x", p2.X);
                command.Parameters.AddWithValue(":boxcorner2y", p2.Y);
                command.Parameters.AddWithValue(":boxcorner2z", p2.Z);

                _ = command.ExecuteNonQuery();

                return guid;
            }

            // Parts is created before the first copy, because CopyTo fails when the target folder
            // is missing.
            if (!Directory.Exists(partFolder))
            {
                _ = Directory.CreateDirectory(partFolder);
            }

            try
            {
                // Each group stands for one file: its first entry supplies the part to add, and
                // every entry in the group then links to that single uid.
                foreach (Dictionary<string, JointPartDraft> parts in aggregatedParts.Values)
                {
                    Guid partUid;
                    {
                        KeyValuePair<string, JointPartDraft> firstEntry = parts.First();

                        Guid? potentialPartUid = AddPart(firstEntry.Value.Part());
                        if (!potentialPartUid.HasValue)
                        {
                            // Cancelling in a later group also deletes files copied for earlier
                            // groups; the rows already inserted are left for the caller's
                            // transaction to discard.
                            this.DeleteFiles(addedFiles);
                            return null;
                        }

                        partUid = potentialPartUid.Value;
                    }

                    foreach (KeyValuePair<string, JointPartDraft> kvp in parts)
                    {
                        using SQLiteCommand command = connection.CreateCommand();
                        // One row per key, holding the placement as origin and three axes, the
                        // layout JointParts reads back into a Matrix.
                        command.CommandText = "INSERT INTO connectionparts VALUES (\n" +
                          "\t:connectionuid,\n" +
                          "\t:partuid,\n" +
                          "\t:key,\n" +
                          "\t:originx, :originy, :originz,\n" +
                          "\t:axisxx, :axisxy, :axisxz,\n" +
                          "\t:axisyx, :axisyy, :axisyz,\n" +
                          "\t:axiszx, :axiszy, :axiszz);";

                        command.Parameters.AddWithValue(":connectionuid", jointUid.ToString());
                        command.Parameters.AddWithValue(":partuid", partUid.ToString());
                        command.Parameters.AddWithValue(":key", kvp.Key);

                        // The transform is stored through its CoordinateSystem: twelve numbers,
                        // origin first, then the X, Y and Z axes.
                        CoordinateSystem coordinateSystem = kvp.Value.Transform().GetCoordinateSystem();
                        command.Parameters.AddWithValue(":originx", coordinateSystem.Origin.X);
                        command.Parameters.AddWithValue(":originy", coordinateSystem.Origin.Y);
                        command.Parameters.AddWithValue(":originz", coordinateSystem.Origin.Z);
                        command.Parameters.AddWithValue(":axisxx", coordinateSystem.XAxis.X);
                        command.Parameters.AddWithValue(":axisxy", coordinateSystem.XAxis.Y);
                        command.Parameters.AddWithValue(":axisxz", coordinateSystem.XAxis.Z);
                        command.Parameters.AddWithValue(":axisyx", coordinateSystem.YAxis.X);
                        command.Parameters.AddWithValue(":axisyy", coordinateSystem.YAxis.Y);
                        command.Parameters.AddWithValue(":axisyz", coordinateSystem.YAxis.Z);
                        command.Parameters.AddWithValue(":axiszx", coordinateSystem.ZAxis.X);
                        command.Parameters.AddWithValue(":axiszy", coordinateSystem.ZAxis.Y);
                        command.Parameters.AddWithValue(":axiszz", coordinateSystem.ZAxis.Z);

                        _ = command.ExecuteNonQuery();
                    }
                }

                return addedFiles;
            }
            catch
            {
                // Any exception deletes the copies and is rethrown; rows written so far are undone
                // only by the enclosing transaction not being committed.
                this.DeleteFiles(addedFiles);
                throw;
            }
        }

        /// <summary>
        /// Inserts one extrudedcuts row under a fresh Guid and stores the cut's section in
        /// sectionDatabase under that same Guid, which is how BlindCuts finds it again. The row is
        /// written first, so if the section insert fails the row is left for the caller's
        /// transaction to discard. The returned Guid lets AddJoint delete the section if a later
        /// cut fails.
        /// </summary>
        private Guid AddBlindCut(Guid jointUid, string key, BlindCutData data, SQLiteConnection connection)
        {
            SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "INSERT INTO extrudedcuts VALUES (\n" +
                "\t:uid,\n" +
                "\t:connectionuid,\n" +
                "\t:key,\n" +
                "\t:depth,\n" +
                "\t:sketchfacerootx, :sketchfacerooty, :sketchfacerootz,\n" +
                "\t:sketchfacenormalx, :sketchfacenormaly, :sketchfacenormalz);";

            var guid = Guid.NewGuid();
            command.Parameters.AddWithValue(":uid", guid.ToString());
            command.Parameters.AddWithValue(":connectionuid", jointUid.ToString());

            command.Parameters.AddWithValue(":key", key);
            command.Parameters.AddWithValue(":depth", data.Depth);
            Point root = data.SketchFaceRoot;
            command.Parameters.AddWithValue(":sketchfacerootx", root.X);
            command.Parameters.AddWithValue(":sketchfacerooty", root.Y);
            command.Parameters.AddWithValue(":sketchfacerootz", root.Z);
            Vector normal = data.SketchFaceNormal;
            command.Parameters.AddWithValue(":sketchfacenormalx", normal.X);
            command.Parameters.AddWithValue(":sketchfacenormaly", normal.Y);
            command.Parameters.AddWithValue(":sketchfacenormalz", normal.Z);

            _ = command.ExecuteNonQuery();
            this.sectionDatabase.InsertSection(guid, data.Section);

            return guid;
        }

        /// <summary>
        /// Shared first half of AddFoot and AddTJoint: picks a unique name, inserts the connections
        /// row, then the parts and blind cuts, all on the caller's connection and transaction.
        /// Returns null on cancel, and otherwise returns what it created outside SQLite so the
        /// caller can undo it if its own insert fails.
        /// </summary>
        private AddedJointData? AddJoint(IJointDraft data, IAddJointCallbacks callbacks, SQLiteConnection connection)
        {
            List<string> names = this.AllJointNames(connection);
            string? name = data.Name();
            bool nameIsUnique;
            // Names are compared case-insensitively; while the name is taken, GetNewJointName is
            // given the rejected name and asked for another. Example: with Foot A stored, a draft
            // named foot a clashes, and a reply of Foot B ends the loop. A null reply cancels the
            // add.
            while (!(nameIsUnique = names.All(n => !n.Equals(name, StringComparison.OrdinalIgnoreCase))))
            {
                if ((name = callbacks.GetNewJointName(name)) == null)
                {
                    return null;
                }
            }

            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "INSERT INTO connections VALUES (:uid, :name, :type, 0);";

                // The joint uid is created here and becomes the key of the connectionparts and
                // extrudedcuts rows and of the feet or tconnections row the caller writes.
                var jointUid = Guid.NewGuid();
                command.Parameters.AddWithValue(":uid", jointUid.ToString());
                command.Parameters.AddWithValue(":name", name);
                // The type is stored as the enum member's name, which Joint and the other readers
                // parse back with Enum.Parse.
                command.Parameters.AddWithValue(":type", data.Type().ToString());

                _ = command.ExecuteNonQuery();

                // Add Parts
                var addedFiles = this.AddJointParts(jointUid, data.Parts(), callbacks, connection);
                // Cancel during part naming: AddJointParts has already deleted its copies, and the
                // connections row goes away with the uncommitted transaction.
                if (addedFiles == null)
                {
                    return null;
                }

                // Add BlindCuts
                var addedSections = new List<Guid>();
                // Section uids are collected one at a time so a failure part way deletes exactly
                // the sections already inserted, along with all the part copies.
                try
                {
                    foreach (KeyValuePair<string, BlindCutData> kvp in data.BlindCuts())
                    {
                        addedSections.Add(this.AddBlindCut(jointUid, kvp.Key, kvp.Value, connection));
                    }
                }
                catch
                {
                    this.DeleteFiles(addedFiles);
                    this.DeleteSections(addedSections);
                    throw;
                }

                return new AddedJointData(jointUid, addedFiles, addedSections);
            }
        }

        /// <summary>
        /// Adds a foot from a draft; all three arguments are required. AddJoint writes the shared
        /// rows and one feet row then stores the beam id of the situation. Everything runs in one
        /// transaction committed only at the end, so a cancel, which returns null, or an exception
        /// leaves no rows; files and sections are deleted by hand.
        /// </summary>
        public Guid? AddFoot(IJointDraft? data, FootSituation? situation, IAddJointCallbacks? callbacks)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (situation == null)
            {
                throw new ArgumentNullException(nameof(situation));
            }

            if (callbacks == null)
            {
                throw new ArgumentNullException(nameof(callbacks));
            }

            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();

            AddedJointData? addedJointData = this.AddJoint(data, callbacks, connection);
            if (addedJointData == null)
            {
                // Returning without Commit disposes the transaction, which rolls back the
                // connections row and any part rows AddJoint wrote.
                return null;
            }

            try
            {
                using SQLiteCommand command = connection.CreateCommand();
                command.CommandText = "INSERT INTO feet VALUES (\n" +
                    "\t:uid,\n" +
                    "\t:beammanufacturer, :beamslotsize, :beamgridsize, :beamname);";

                command.Parameters.AddWithValue(":uid", addedJointData.Uid.ToString());

                AluBeamId beamId = situation.BeamId();
                command.Parameters.AddWithValue(":beammanufacturer", beamId.Manufacturer);
                command.Parameters.AddWithValue(":beamslotsize", beamId.SlotSize);
                command.Parameters.AddWithValue(":beamgridsize", beamId.GridSize);
                command.Parameters.AddWithValue(":beamname", beamId.Name);

                _ = command.ExecuteNonQuery();
            }
            catch
            {
                // The feet insert failed after files and sections were created outside the
                // transaction, so they are removed before the exception is rethrown.
                this.DeleteFiles(addedJointData.AddedFiles);
                this.DeleteSections(addedJointData.AddedSectionUids);
                throw;
            }

            // Commit is the final step; the uid returned is the one AddJoint generated.
            transaction.Commit();

            return addedJointData.Uid;
        }

        /// <summary>
        /// Same sequence as AddFoot, but the type-specific row goes to tconnections and holds both
        /// beam ids, the two slot flags and the angle.
        /// </summary>
        public Guid? AddTJoint(IJointDraft? data, TSituation? situation, IAddJointCallbacks? callbacks)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }

            if (situation == null)
            {
                throw new ArgumentNullException(nameof(situation));
            }

            if (callbacks == null)
            {
                throw new ArgumentNullException(nameof(callbacks));
            }

            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();

            AddedJointData? addedJointData = this.AddJoint(data, callbacks, connection);
            if (addedJointData == null)
            {
                return null;
            }

            try
            {
                using SQLiteCommand command = connection.CreateCommand();
                command.CommandText = "INSERT INTO tconnections VALUES (\n" +
                    "\t:uid,\n" +
                    "\t:endbeammanufacturer, :endbeamslotsize, :endbeamgridsize, :endbeamname,\n" +
                    "\t:crossbeammanufacturer, :crossbeamslotsize, :crossbeamgridsize, :crossbeamname,\n" +
                    "\t:endisslot,\n" +
                    "\t:crossisslot,\n" +
                    "\t:angle);";

                command.Parameters.AddWithValue(":uid", addedJointData.Uid.ToString());

                AluBeamId endBeamId = situation.EndBeamId();
                command.Parameters.AddWithValue(":endbeammanufacturer", endBeamId.Manufacturer);
                command.Parameters.AddWithValue(":endbeamslotsize", endBeamId.SlotSize);
                command.Parameters.AddWithValue(":endbeamgridsize", endBeamId.GridSize);
                command.Parameters.AddWithValue(":endbeamname", endBeamId.Name);

                AluBeamId crossBeamId = situation.CrossBeamId();
                command.Parameters.AddWithValue(":crossbeammanufacturer", crossBeamId.Manufacturer);
                command.Parameters.AddWithValue(":crossbeamslotsize", crossBeamId.SlotSize);
                command.Parameters.AddWithValue(":crossbeamgridsize", crossBeamId.GridSize);
                command.Parameters.AddWithValue(":crossbeamname", crossBeamId.Name);

                // Flags are stored as 1 or 0; MatchingTJoints filters with the same encoding and
                // the readers map any nonzero value back to true.
                command.Parameters.AddWithValue(":endisslot", situation.EndAxisIsSlot ? 1 : 0);
                command.Parameters.AddWithValue(":crossisslot", situation.CrossAxisIsSlot ? 1 : 0);
                // This path always writes an angle; a NULL angle only comes from PushAddTJoint or
                // ZPushAddTJointSituation when the situation has none.
                command.Parameters.AddWithValue(":angle", situation.Angle);

                _ = command.ExecuteNonQuery();
            }
            catch
            {
                this.DeleteFiles(addedJointData.AddedFiles);
                this.DeleteSections(addedJointData.AddedSectionUids);
                throw;
            }

            transaction.Commit();

            return addedJointData.Uid;
        }

        /// <summary>
        /// Finds feet whose stored beam matches the situation's beam at the chosen strictness and
        /// loads each through Foot. The switch falls through from strict to loose: Name tests name,
        /// grid size, slot size and manufacturer; NameAndGrid drops the name; SlotAndManufacturer
        /// keeps only those two. A stored NULL name or grid size matches any value.
        /// </summary>
        public IEnumerable<FootData> MatchingFeet(FootSituation situation, BeamIdFilter beamIdFilter)
        {
            if (situation == null)
            {
                throw new ArgumentNullException(nameof(situation));
            }

            // Rejects numeric values that are not members of BeamIdFilter before they reach the
            // switch.
            if (!Enum.IsDefined(typeof(BeamIdFilter), beamIdFilter))
            {
                throw new ArgumentOutOfRangeException(nameof(beamIdFilter));
            }

            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();

            // The base query has no WHERE; one is added below only when some condition was built.
            string sqlBase = "SELECT uid\n" +
              "FROM connections NATURAL JOIN feet";

            var builder = new StringBuilder();
            AluBeamId beamId = situation.BeamId();

            switch (beamIdFilter)
            {
                case BeamIdFilter.Name:
                    builder.Append("\tAND (beamname IS NULL OR beamname = :beamname)\n");
                    command.Parameters.AddWithValue(":beamname", beamId.Name);
                    // goto case makes each stricter filter also add every looser condition, so
                    // Name ends up with four conditions and SlotAndManufacturer with two.
                    goto case BeamIdFilter.NameAndGrid;

                case BeamIdFilter.NameAndGrid:
                    builder.Append("\tAND (beamgridsize IS NULL OR beamgridsize = :beamgridsize)\n");
                    command.Parameters.AddWithValue(":beamgridsize", beamId.GridSize);
                    goto case BeamIdFilter.SlotAndManufacturer;

                case BeamIdFilter.SlotAndManufacturer:
                    builder.Append("\tAND beamslotsize = :beamslotsize\n");
                    builder.Append("\tAND beammanufacturer = :beammanufacturer\n");
                    command.Parameters.AddWithValue(":beamslotsize", beamId.SlotSize);
                    command.Parameters.AddWithValue(":beammanufacturer", beamId.Manufacturer);
                    break;
            }

            // Each clause begins with a tab followed by AND and a space; Remove(1, 4) deletes
            // those four characters after the first tab, and WHERE is inserted in front. Example
            // with SlotAndManufacturer: the text starting tab, AND beamslotsize = :beamslotsize
            // becomes newline, WHERE, newline, tab, beamslotsize = :beamslotsize. With an empty
            // builder no WHERE is added and every foot is returned.
            if (builder.Length != 0)
            {
                _ = builder.Remove(1, 4);
                _ = builder.Insert(0, "\nWHERE\n");
            }

            // The semicolon closes the statement whether or not a WHERE was built.
            _ = builder.Append(';');

            command.CommandText = sqlBase + builder.ToString();

            using SQLiteDataReader reader = command.ExecuteReader();

            var feet = new List<FootData>();
            while (reader.Read())
            {
                var uid = Guid.Parse(reader.GetString(0));

                // Foot runs while this reader is still open on the same connection; it re-reads
                // the joint rows and throws if the stored type is not Foot.
                feet.Add(this.Foot(uid, connection));
            }

            return feet;
        }

        /// <summary>
        /// Same fall-through filter as MatchingFeet, applied to both the end and the cross beam,
        /// plus equality of both slot flags and, unless ignoreAngle is set, an angle within 1e-6.
        /// sqlBase already ends in WHERE because the slot-flag clauses are always added, so the
        /// builder is never empty.
        /// </summary>
        public IEnumerable<TJointData> MatchingTJoints(TSituation situation, BeamIdFilter beamIdFilter, bool ignoreAngle = false)
        {
            if (situation == null)
            {
                throw new ArgumentNullException(nameof(situation));
            }

            if (!Enum.IsDefined(typeof(BeamIdFilter), beamIdFilter))
            {
                throw new ArgumentOutOfRangeException(nameof(beamIdFilter));
            }

            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();

            string sqlBase = "SELECT uid\n" +
              "FROM connections NATURAL JOIN tconnections\n" +
              "WHERE\n";

            var builder = new StringBuilder();

            AluBeamId endBeamId = situation.EndBeamId();
            AluBeamId crossBeamId = situation.CrossBeamId();

            switch (beamIdFilter)
            {
                case BeamIdFilter.Name:
                    builder.Append("\tAND (endbeamname IS NULL OR endbeamname = :endbeamname)\n");
                    builder.Append("\tAND (crossbeamname IS NULL OR crossbeamname = :crossbeamname)\n");
                    command.Parameters.AddWithValue(":endbeamname", endBeamId.Name);
                    command.Parameters.AddWithValue(":crossbeamname", crossBeamId.Name);
                    goto case BeamIdFilter.NameAndGrid;

                case BeamIdFilter.NameAndGrid:
                    builder.Append("\tAND (endbeamgridsize IS NULL OR endbeamgridsize = :endbeamgridsize)\n");
                    builder.Append("\tAND (crossbeamgridsize IS NULL OR crossbeamgridsize = :crossbeamgridsize)\n");
                    command.Parameters.AddWithValue(":endbeamgridsize", endBeamId.GridSize);
                    command.Parameters.AddWithValue(":crossbeamgridsize", crossBeamId.GridSize);
                    goto case BeamIdFilter.SlotAndManufacturer;

                case BeamIdFilter.SlotAndManufacturer:
                    builder.Append("\tAND endbeamslotsize = :endbeamslotsize\n");
                    builder.Append("\tAND crossbeamslotsize = :crossbeamslotsize\n");
                    builder.Append("\tAND endbeammanufacturer = :endbeammanufacturer\n");
                    builder.Append("\tAND crossbeammanufacturer = :crossbeammanufacturer\n");
                    command.Parameters.AddWithValue(":endbeamslotsize", endBeamId.SlotSize);
                    command.Parameters.AddWithValue(":crossbeamslotsize", crossBeamId.SlotSize);
                    command.Parameters.AddWithValue(":endbeammanufacturer", endBeamId.Manufacturer);
                    command.Parameters.AddWithValue(":crossbeammanufacturer", crossBeamId.Manufacturer);
                    break;
            }

            builder.Append("\tAND endisslot = :endisslot\n");
            builder.Append("\tAND crossisslot = :crossisslot\n");
            command.Parameters.AddWithValue(":endisslot", situation.EndAxisIsSlot ? 1 : 0);
            command.Parameters.AddWithValue(":crossisslot", situation.CrossAxisIsSlot ? 1 : 0);

            // The angle is matched in a band rather than with equality to absorb floating-point
            // noise: for 90 the band runs from 89.999999 to 90.000001. A stored NULL angle matches
            // any angle.
            if (!ignoreAngle)
            {
                var angle = situation.Angle;
                builder.Append("\tAND (angle IS NULL OR angle BETWEEN :anglelow AND :anglehigh)\n");
                command.Parameters.AddWithValue(":anglelow", angle - 1e-6);
                command.Parameters.AddWithValue(":anglehigh", angle + 1e-6);
            }

            // Strips AND and its space from the first clause, which always exists; for Name that
            // first clause is the endbeamname test.
            _ = builder.Remove(1, 4);
            _ = builder.Append(';');

            command.CommandText = sqlBase + builder.ToString();

            using SQLiteDataReader reader = command.ExecuteReader();

            var tJoints = new List<TJointData>();
            while (reader.Read())
            {
                var uid = Guid.Parse(reader.GetString(0));

                // TJoint runs while this reader is still open and throws if the stored type is not
                // TConnection.
                tJoints.Add(this.TJoint(uid, connection));
            }

            return tJoints;
        }

        /// <summary>
        /// True when modificationhistory holds any row for this uid, whatever its type; the delete
        /// paths use it so a deletion is logged only for items that already have history.
        /// </summary>
        private bool HistoryEntryExists(Guid uid, SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT *\n" +
              "FROM modificationhistory\n" +
              "WHERE uid = :uid;";
            command.Parameters.AddWithValue(":uid", uid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            return reader.HasRows;
        }

        /// <summary>
        /// Deletes a joint found by case-insensitive name; an unknown name is ignored. Section uids
        /// are read first, and the sections themselves are removed only after the connections
        /// delete has run, all within the caller's transaction scope but in the separate section
        /// store.
        /// </summary>
        private void DeleteJointByName(string name, SQLiteConnection connection)
        {
            Guid? jointUid = this.JointUidFromName(name, connection);
            if (!jointUid.HasValue)
            {
                return;
            }

            var sections = new List<string>();
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT uid\n" +
                  "FROM extrudedcuts\n" +
                  "WHERE connectionuid = :uid;";
                command.Parameters.AddWithValue(":uid", jointUid.Value.ToString());

                using SQLiteDataReader sectionReader = command.ExecuteReader();

                while (sectionReader.Read())
                {
                    sections.Add(sectionReader.GetString(0));
                }
            }

            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM connections\n" +
                  "WHERE uid = :uid;";
                command.Parameters.AddWithValue(":uid", jointUid.Value.ToString());

                _ = command.ExecuteNonQuery();

                // ConnectionDeleted is logged only when the joint already has history, for example
                // a ConnectionAdded entry from a push; a joint never logged leaves no entry.
                if (this.HistoryEntryExists(jointUid.Value, connection))
                {
                    this.AddHistoryEntry(jointUid.Value, "ConnectionDeleted", connection);
                }

                foreach (string section in sections)
                {
                    this.sectionDatabase.DeleteSection(Guid.Parse(section));
                }
            }
        }

        /// <summary>
        /// Runs the delete in one transaction, so the row delete and the history entry are
        /// committed together; the section removals happen before Commit and are not undone by a
        /// rollback.
        /// </summary>
        public void DeleteJointByName(string? name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();
            this.DeleteJointByName(name, connection);
            transaction.Commit();
        }

        /// <summary>
        /// Looks up by case-insensitive name and returns null both for an unknown name and for a
        /// joint of another type. Joint is called with its default throw, but the uid was just read
        /// from the table.
        /// </summary>
        public TJointData? TJointByName(string? name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            using SQLiteConnection connection = this.database.GetConnection();

            Guid? uid = this.JointUidFromName(name, connection);
            if (!uid.HasValue)
            {
                return null;
            }

            ConstJointData jointData = this.Joint(uid.Value, connection)!;

            return jointData.Type == JointType.TConnection
                ? new TJointData(uid.Value, jointData.Name, jointData.BlindCuts, jointData.Parts)
                : null;
        }

        /// <summary>
        /// Returns the joint together with its raw situation, or (null, null) when the uid is
        /// unknown or belongs to another type. A TConnection is expected to have its tconnections
        /// row, since the result of Read is ignored before the columns are read.
        /// </summary>
        public (TJointData? TJointData, RawTJointSituation? Situation) TJointData(Guid uid)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            ConstJointData? tJointData = this.Joint(uid, connection, false);
            if (tJointData == null || tJointData.Type != JointType.TConnection)
            {
                return (null, null);
            }

            var data = new TJointData(uid, tJointData.Name, tJointData.BlindCuts, tJointData.Parts);

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT\n" +
              "\tendbeammanufacturer, endbeamslotsize, endbeamgridsize, endbeamname,\n" +
              "\tcrossbeammanufacturer, crossbeamslotsize, crossbeamgridsize, crossbeamname,\n" +
              "\tendisslot,\n" +
              "\tcrossisslot,\n" +
              "\tangle\n" +
              "FROM tconnections\n" +
              "WHERE uid = :uid;";
            command.Parameters.AddWithValue(":uid", uid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            _ = reader.Read();

            // Slot flags are stored as integers; any nonzero value reads as true.
            var situation = new RawTJointSituation()
            {
                EndIsSlot = reader.GetInt32(8) != 0,
                CrossIsSlot = reader.GetInt32(9) != 0,
            };

            situation.EndBeamId = new AluBeamId(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3));
            situation.CrossBeamId = new AluBeamId(reader.GetString(4), reader.GetString(5), reader.GetString(6), reader.GetString(7));
            // A NULL angle leaves Angle without a value, which PushAddTJoint writes back as NULL.
            if (!reader.IsDBNull(10))
            {
                situation.Angle = reader.GetDouble(10);
            }

            return (data, situation);
        }

        /// <summary>
        /// Foot counterpart of TJointByName: null for an unknown name or a joint of another type.
        /// </summary>
        public FootData? FootByName(string? name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            using SQLiteConnection connection = this.database.GetConnection();

            Guid? uid = this.JointUidFromName(name, connection);
            if (!uid.HasValue)
            {
                return null;
            }

            ConstJointData jointData = this.Joint(uid.Value, connection)!;

            return jointData.Type == JointType.Foot
                ? new FootData(uid.Value, jointData.Name, jointData.Parts, jointData.BlindCuts)
                : null;
        }

        /// <summary>
        /// Returns the foot and its beam id, or (null, null) when the uid is unknown or not a Foot.
        /// A Foot is expected to have its feet row, whose four beam columns are read as strings in
        /// manufacturer, slot size, grid size, name order.
        /// </summary>
        public (FootData? FootData, AluBeamId? BeamId) FootData(Guid uid)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            ConstJointData? footData = this.Joint(uid, connection, false);
            if (footData == null || footData.Type != JointType.Foot)
            {
                return (null, null);
            }

            var data = new FootData(uid, footData.Name, footData.Parts, footData.BlindCuts);

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT beammanufacturer, beamslotsize, beamgridsize, beamname\n" +
              "FROM feet\n" +
              "WHERE uid = :uid;";
            command.Parameters.AddWithValue(":uid", uid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            _ = reader.Read();

            var beamId = new AluBeamId(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3));

            return (data, beamId);
        }

        /// <summary>
        /// A null type returns every joint name; otherwise only joints whose stored type text
        /// equals the enum name. The order is whatever SQLite returns.
        /// </summary>
        public IEnumerable<string> AllJointNamesOfType(JointType? type)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();

            if (!type.HasValue)
            {
                command.CommandText = "SELECT name\n" +
                  "FROM connections;";
            }
            else
            {
                command.CommandText = "SELECT name\n" +
                  "FROM connections\n" +
                  "WHERE type = :type;";
                command.Parameters.AddWithValue(":type", type.Value.ToString());
            }

            using SQLiteDataReader reader = command.ExecuteReader();

            var names = new List<string>();

            while (reader.Read())
            {
                names.Add(reader.GetString(0));
            }

            return names;
        }

        /// <summary>
        /// Deletes a part row and its file by bare file name. Returns true when the part is gone
        /// afterwards, including when no part has that name; returns false, changing nothing, when
        /// joints use the part and deleteJoints is false. With deleteJoints true, each such joint
        /// is removed first through DeleteJointByName in the same transaction.
        /// </summary>
        public bool DeletePartByFileName(string? partFileName, bool deleteJoints = false)
        {
            if (partFileName == null)
            {
                throw new ArgumentNullException(nameof(partFileName));
            }

            using SQLiteConnection connection = this.database.GetConnection();

            Guid? partUid = this.PartUidFromFileName(partFileName, connection);
            if (!partUid.HasValue)
            {
                return true;
            }

            List<string> jointNames = this.JointNamesByPart(partUid.Value, connection);
            if (jointNames.Count != 0 && !deleteJoints)
            {
                return false;
            }

            // The file path is read before the transaction starts, while the row still exists.
            var file = this.Part(partUid.Value, connection).File;

            using SQLiteTransaction transaction = connection.BeginTransaction();
            foreach (var jointName in jointNames)
            {
                // Joints are removed first, so the part row is deleted only after every joint that
                // used it; each is found again by case-insensitive name.
                this.DeleteJointByName(jointName, connection);
            }

            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM parts\n" +
                  "WHERE uid = :uid;";
                command.Parameters.AddWithValue(":uid", partUid.Value.ToString());

                _ = command.ExecuteNonQuery();

                // File removal is not part of the transaction; it happens after the row delete and
                // before Commit.
                file.Delete();

                // As with joints, PartDeleted is logged only for a part that already has history.
                if (this.HistoryEntryExists(partUid.Value, connection))
                {
                    this.AddHistoryEntry(partUid.Value, "PartDeleted", connection);
                }
            }

            transaction.Commit();
            return true;
        }

        /// <summary>
        /// Distinct uids of joints that link to the part; PushDeletePart uses the count to choose
        /// between deleting the part and giving it a new uid.
        /// </summary>
        private List<Guid> JointsByPart(Guid uid, SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT DISTINCT connectionuid\n" +
              "FROM connectionparts\n" +
              "WHERE partuid = :partuid;";
            command.Parameters.AddWithValue(":partuid", uid.ToString());

            var uids = new List<Guid>();
            using SQLiteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                uids.Add(Guid.Parse(reader.GetString(0)));
            }

            return uids;
        }

        /// <summary>
        /// Distinct names of joints that use the part, found through the parts, connectionparts and
        /// connections join; an unknown uid gives an empty list.
        /// </summary>
        private List<string> JointNamesByPart(Guid uid, SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT DISTINCT connections.name\n" +
              "FROM parts\n" +
              "\tJOIN connectionparts ON parts.uid = connectionparts.partuid\n" +
              "\tJOIN connections ON connectionparts.connectionuid = connections.uid\n" +
              "WHERE parts.uid = :partuid;";
            command.Parameters.AddWithValue(":partuid", uid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            var names = new List<string>();

            while (reader.Read())
            {
                names.Add(reader.GetString(0));
            }

            return names;
        }

        public List<string> JointNamesByPart(Guid uid)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            return this.JointNamesByPart(uid, connection);
        }

        /// <summary>
        /// Resolves the file name case-insensitively first; an unknown name gives an empty list
        /// rather than null.
        /// </summary>
        public List<string> JointNamesByPartFileName(string? partFileName)
        {
            if (partFileName == null)
            {
                throw new ArgumentNullException(nameof(partFileName));
            }

            using SQLiteConnection connection = this.database.GetConnection();

            Guid? partUid = this.PartUidFromFileName(partFileName, connection);

            return partUid.HasValue
                ? this.JointNamesByPart(partUid.Value, connection)
                : new List<string>();
        }

        /// <summary>
        /// Bare stored file names, not full paths, in no set order; ZGetPartFileNames returns the
        /// same names sorted.
        /// </summary>
        public IEnumerable<string> AllPartFileNames()
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT filename\n" +
              "FROM parts;";

            using SQLiteDataReader reader = command.ExecuteReader();

            var fileNames = new List<string>();
            while (reader.Read())
            {
                fileNames.Add(reader.GetString(0));
            }

            return fileNames;
        }

        /// <summary>
        /// Appends one history row holding NULL, the type text and the uid, in table column order;
        /// the NULL column is the id GetHistory sorts on.
        /// </summary>
        private void AddHistoryEntry(Guid uid, string type, SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();

            command.CommandText = "INSERT INTO modificationhistory VALUES (NULL, :type, :uid);";
            command.Parameters.AddWithValue(":type", type);
            command.Parameters.AddWithValue(":uid", uid.ToString());

            _ = command.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes all given entries in one transaction, in enumeration order, so an exception part
        /// way leaves none of them.
        /// </summary>
        public void AddHistoryEntries(IEnumerable<(Guid, string)> entries)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();
            foreach ((Guid id, string type) in entries)
            {
                this.AddHistoryEntry(id, type, connection);
            }

            transaction.Commit();
        }

        /// <summary>
        /// Collapses the log to the latest type per uid: rows are read in id order and each
        /// replaces the earlier entry for its uid. Example: id 1 PartAdded for part A, then id 2
        /// PartDeleted for A, gives A mapped to PartDeleted. The dictionary's enumeration order
        /// should not be taken as id order.
        /// </summary>
        public Dictionary<Guid, string> GetHistory()
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT uid, type\n" +
              "FROM modificationhistory\n" +
              "ORDER BY id;";

            using SQLiteDataReader reader = command.ExecuteReader();

            var dict = new Dictionary<Guid, string>();

            while (reader.Read())
            {
                var uid = Guid.Parse(reader.GetString(0));
                dict[uid] = reader.GetString(1);
            }

            return dict;
        }

        /// <summary>
        /// Shared body of PushAddTJoint and PushAddFoot, writing a joint that already carries its
        /// uids into the caller's transaction. Parts already stored by uid are reused; new ones are
        /// copied into Parts under their own file name and inserted with PartAdded history. A
        /// file-name clash or a taken joint name returns false after Revert; otherwise it writes
        /// the connections, connectionparts and extrudedcuts rows, the sections and ConnectionAdded
        /// history, and returns true.
        /// </summary>
        private bool PushAddJoint(IJointData data, SQLiteConnection connection, out List<(Guid, string)> historyEntries, out List<string> partConflicts)
        {
            // Filled before the loop; each part added below joins the set, so a part used under
            // two keys is copied and inserted once.
            var existingPartUids = new HashSet<Guid>();
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT uid FROM parts;";

                using SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    existingPartUids.Add(Guid.Parse(reader.GetString(0)));
                }
            }

            var addedParts = new List<Guid>();
            var copiedFiles = new List<string>();

            // Revert removes the rows, the history and the copied files of parts added by this
            // call.
            void Revert()
            {
                foreach (string copiedFile in copiedFiles)
                {
                    File.Delete(copiedFile);
                }
                foreach (Guid uid in addedParts)
                {
                    using SQLiteCommand command = connection.CreateCommand();
                    command.CommandText = "DELETE FROM parts WHERE uid = :uid;";
                    command.Parameters.AddWithValue(":uid", uid.ToString());
                    _ = command.ExecuteNonQuery();

                    using SQLiteCommand command2 = connection.CreateCommand();
                    command2.CommandText = "DELETE FROM modificationhistory WHERE uid = :uid;";
                    command2.Parameters.AddWithValue(":uid", uid.ToString());
                    _ = command2.ExecuteNonQuery();
                }
            }

            historyEntries = new List<(Guid, string)>();
            partConflicts = new List<string>();

            var partFolder = Path.Combine(this.folder, "Parts");
            if (!Directory.Exists(partFolder))
            {
                _ = Directory.CreateDirectory(partFolder);
            }

            IReadOnlyDictionary<string, JointPartData> parts = data.Parts();

            foreach (JointPartData part in parts.Values)
            {
                // A part whose uid is already stored is only linked, without copying or history.
                if (existingPartUids.Contains(part.Part.Uid))
                {
                    continue;
                }

                var designatedPartFileName = Path.Combine(
                  partFolder,
                  part.Part.File.Name);

                // A file of that name already in Parts cannot be copied over, so the name goes
                // into partConflicts and the push stops at this first clash.
                if (File.Exists(designatedPartFileName))
                {
                    // Revert undoes this call's rows and copies; the caller also skips Commit when
                    // false is returned.
                    Revert();
                    historyEntries.Clear();
                    partConflicts.Add(part.Part.File.Name);

                    return false;
                }

                // File.Copy does not overwrite; the check above makes sure the target is absent.
                // The path is recorded at once so Revert can delete it.
                File.Copy(part.Part.File.FullName, designatedPartFileName);
                copiedFiles.Add(designatedPartFileName);
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO parts VALUES (\n" +
                      "\t:uid,\n" +
                      "\t:filename,\n" +
                      "\t:boxcorner1x, :boxcorner1y, :boxcorner1z,\n" +
                      "\t:boxcorner2x, :boxcorner2y, :boxcorner2z,\n" +
                      "\t0);";

                    // The part keeps its incoming uid, unlike AddJointParts, which always
                    // generates a new one.
                    command.Parameters.AddWithValue(":uid", part.Part.Uid.ToString());
                    command.Parameters.AddWithValue(":filename", part.Part.File.Name);

                    command.Parameters.AddWithValue(":boxcorner1x", part.Part.Box.Item1.X);
                    command.Parameters.AddWithValue(":boxcorner1y", part.Part.Box.Item1.Y);
                    command.Parameters.AddWithValue(":boxcorner1z", part.Part.Box.Item1.Z);

                    command.Parameters.AddWithValue(":boxcorner2x", part.Part.Box.Item2.X);
                    command.Parameters.AddWithValue(":boxcorner2y", part.Part.Box.Item2.Y);
                    command.Parameters.AddWithValue(":boxcorner2z", part.Part.Box.Item2.Z);

                    _ = command.ExecuteNonQuery();
                }

                using (SQLiteCommand command = connection.CreateCommand())
                {
                    command.CommandText = "INSERT INTO modificationhistory VALUES (NULL, 'PartAdded', :uid);";
                    command.Parameters.AddWithValue(":uid", part.Part.Uid.ToString());

                    _ = command.ExecuteNonQuery();
                }

                _ = existingPartUids.Add(part.Part.Uid);
                addedParts.Add(part.Part.Uid);
                historyEntries.Add((part.Part.Uid, "PartAdded"));
            }

            // The name test uses a HashSet with the default comparer, so it is case-sensitive,
            // unlike AddJoint's OrdinalIgnoreCase check; partConflicts stays empty in this case,
            // unlike a file clash.
            var jointNames = new HashSet<string>(this.AllJointNames(connection));
            var name = data.Name();
            if (jointNames.Contains(name))
            {
                Revert();
                return false;
            }

            // The joint keeps its incoming uid as well, and it keys every row written below.
            var uid = data.Uid();
            using (SQLiteCommand command = connection.CreateCommand())
            {
                // The type follows the kind of joint data, so PushAddFoot stores a Foot.
                command.CommandText = "INSERT INTO connections VALUES (:uid, :name, :type, 0);";
                command.Parameters.AddWithValue(":uid", uid.ToString());
                command.Parameters.AddWithValue(":type", data.Type().ToString());
                command.Parameters.AddWithValue(":name", data.Name());

                _ = command.ExecuteNonQuery();

                foreach (KeyValuePair<string, JointPartData> jointPartData in parts)
                {
                    // The transform is stored through its CoordinateSystem, the same twelve
                    // numbers AddJointParts writes.
                    CoordinateSystem coordinateSystem = jointPartData.Value.Transform.GetCoordinateSystem();

                    using SQLiteCommand command2 = connection.CreateCommand();
                    command2.CommandText = "INSERT INTO connectionparts VALUES(\n" +
                      "\t:jointuid,\n" +
                      "\t:partuid,\n" +
                      "\t:key,\n" +
                      "\t:originx, :originy, :originz,\n" +
                      "\t:axisxx, :axisxy, :axisxz,\n" +
                      "\t:axisyx, :axisyy, :axisyz,\n" +
                      "\t:axiszx, :axiszy, :axiszz);";

                    command2.Parameters.AddWithValue(":jointuid", uid.ToString());
                    command2.Parameters.AddWithValue(":partuid", jointPartData.Value.Part.Uid.ToString());
                    command2.Parameters.AddWithValue(":key", jointPartData.Key);

                    command2.Parameters.AddWithValue(":originx", coordinateSystem.Origin.X);
                    command2.Parameters.AddWithValue(":originy", coordinateSystem.Origin.Y);
                    command2.Parameters.AddWithValue(":originz", coordinateSystem.Origin.Z);
                    command2.Parameters.AddWithValue(":axisxx", coordinateSystem.XAxis.X);
                    command2.Parameters.AddWithValue(":axisxy", coordinateSystem.XAxis.Y);
                    command2.Parameters.AddWithValue(":axisxz", coordinateSystem.XAxis.Z);
                    command2.Parameters.AddWithValue(":axisyx", coordinateSystem.YAxis.X);
                    command2.Parameters.AddWithValue(":axisyy", coordinateSystem.YAxis.Y);
                    command2.Parameters.AddWithValue(":axisyz", coordinateSystem.YAxis.Z);
                    command2.Parameters.AddWithValue(":axiszx", coordinateSystem.ZAxis.X);
                    command2.Parameters.AddWithValue(":axiszy", coordinateSystem.ZAxis.Y);
                    command2.Parameters.AddWithValue(":axiszz", coordinateSystem.ZAxis.Z);
                    _ = command2.ExecuteNonQuery();
                }

                foreach (KeyValuePair<string, BlindCutData> blindCutData in data.BlindCuts())
                {
                    // Each cut gets a new Guid here rather than one from data, and its section is
                    // stored under that Guid.
                    var uid2 = Guid.NewGuid();
                    using SQLiteCommand command2 = connection.CreateCommand();
                    command2.CommandText = "INSERT INTO extrudedcuts VALUES (\n" +
                        "\t:uid,\n" +
                        "\t:jointuid,\n" +
                        "\t:key,\n" +
                        "\t:depth,\n" +
                        "\t:sketchfacerootx, :sketchfacerooty, :sketchfacerootz,\n" +
                        "\t:sketchfacenormalx, :sketchfacenormaly, :sketchfacenormalz);";

                    command2.Parameters.AddWithValue(":uid", uid2.ToString());
                    command2.Parameters.AddWithValue(":jointuid", uid.ToString());
                    command2.Parameters.AddWithValue(":key", blindCutData.Key);
                    command2.Parameters.AddWithValue(":depth", blindCutData.Value.Depth);
                    Point p = blindCutData.Value.SketchFaceRoot;
                    command2.Parameters.AddWithValue(":sketchfacerootx", p.X);
                    command2.Parameters.AddWithValue(":sketchfacerooty", p.Y);
                    command2.Parameters.AddWithValue(":sketchfacerootz", p.Z);
                    Vector n = blindCutData.Value.SketchFaceNormal;
                    command2.Parameters.AddWithValue(":sketchfacenormalx", n.X);
                    command2.Parameters.AddWithValue(":sketchfacenormaly", n.Y);
                    command2.Parameters.AddWithValue(":sketchfacenormalz", n.Z);

                    _ = command2.ExecuteNonQuery();

                    this.sectionDatabase.InsertSection(uid2, blindCutData.Value.Section);
                }

                using SQLiteCommand command3 = connection.CreateCommand();
                command3.CommandText = "INSERT INTO modificationhistory VALUES (NULL, 'ConnectionAdded', :uid);";
                command3.Parameters.AddWithValue(":uid", uid.ToString());
                _ = command3.ExecuteNonQuery();
                // The returned list matches the rows written: one PartAdded per new part, then one
                // ConnectionAdded.
                historyEntries.Add((uid, "ConnectionAdded"));

                return true;
            }
        }

        /// <summary>
        /// Pushes a T joint and its situation in one transaction. When PushAddJoint refuses, the
        /// method returns false without committing, so the part and history rows it wrote are
        /// rolled back as well.
        /// </summary>
        public bool PushAddTJoint(TJointData data, RawTJointSituation situation, out List<(Guid, string)> historyEntries, out List<string> partNameConflicts)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();

            if (!this.PushAddJoint(data, connection, out historyEntries, out partNameConflicts))
            {
                return false;
            }

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "INSERT INTO tconnections VALUES (\n" +
                "\t:uid,\n" +
                "\t:endbeammanufacturer, :endbeamslotsize, :endbeamgridsize, :endbeamname,\n" +
                "\t:crossbeammanufacturer, :crossbeamslotsize, :crossbeamgridsize, :crossbeamname,\n" +
                "\t:endisslot,\n" +
                "\t:crossisslot,\n" +
                "\t:angle);";

            command.Parameters.AddWithValue(":uid", data.Uid().ToString());

            command.Parameters.AddWithValue(":endbeammanufacturer", situation.EndBeamId.Manufacturer);
            command.Parameters.AddWithValue(":endbeamslotsize", situation.EndBeamId.SlotSize);
            command.Parameters.AddWithValue(":endbeamgridsize", situation.EndBeamId.GridSize);
            command.Parameters.AddWithValue(":endbeamname", situation.EndBeamId.Name);

            command.Parameters.AddWithValue(":crossbeammanufacturer", situation.CrossBeamId.Manufacturer);
            command.Parameters.AddWithValue(":crossbeamslotsize", situation.CrossBeamId.SlotSize);
            command.Parameters.AddWithValue(":crossbeamgridsize", situation.CrossBeamId.GridSize);
            command.Parameters.AddWithValue(":crossbeamname", situation.CrossBeamId.Name);

            command.Parameters.AddWithValue(":endisslot", situation.EndIsSlot ? 1 : 0);
            command.Parameters.AddWithValue(":crossisslot", situation.CrossIsSlot ? 1 : 0);

            // A missing angle is stored as NULL, which MatchingTJoints treats as matching any
            // angle.
            if (situation.Angle.HasValue)
            {
                command.Parameters.AddWithValue(":angle", situation.Angle.Value);
            }
            else
            {
                command.Parameters.AddWithValue(":angle", null);
            }

            _ = command.ExecuteNonQuery();

            transaction.Commit();
            return true;
        }

        /// <summary>
        /// Foot counterpart of PushAddTJoint: the shared rows come from PushAddJoint, then one feet
        /// row holds the beam id, and all are committed together.
        /// </summary>
        public bool PushAddFoot(FootData data, AluBeamId beamId, out List<(Guid, string)> historyEntries, out List<string> partNameConflicts)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();

            if (!this.PushAddJoint(data, connection, out historyEntries, out partNameConflicts))
            {
                return false;
            }

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "INSERT INTO feet VALUES (:uid, :beammanufacturer, :beamslotsize, :beamgridsize, :beamname);";

            command.Parameters.AddWithValue(":uid", data.Uid().ToString());
            command.Parameters.AddWithValue(":beammanufacturer", beamId.Manufacturer);
            command.Parameters.AddWithValue(":beamslotsize", beamId.SlotSize);
            command.Parameters.AddWithValue(":beamgridsize", beamId.GridSize);
            command.Parameters.AddWithValue(":beamname", beamId.Name);

            _ = command.ExecuteNonQuery();

            transaction.Commit();
            return true;
        }

        /// <summary>
        /// Deletes a joint by uid and logs ConnectionDeleted only when a connections row was
        /// actually removed. connection.Changes reports the rows changed by the DELETE just run, so
        /// an unknown uid gives an empty history list. Section uids are read before the delete and
        /// their sections removed after it.
        /// </summary>
        private void PushDeleteJoint(Guid uid, SQLiteConnection connection, out List<(Guid, string)> historyEntries)
        {
            historyEntries = new List<(Guid, string)>();

            var sections = new List<Guid>();
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT uid\n" +
                    "FROM extrudedcuts\n" +
                    "WHERE connectionuid = :jointuid;";
                command.Parameters.AddWithValue(":jointuid", uid.ToString());

                using SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    sections.Add(Guid.Parse(reader.GetString(0)));
                }
            }

            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM connections WHERE uid = :jointuid;";
                command.Parameters.AddWithValue(":jointuid", uid.ToString());

                _ = command.ExecuteNonQuery();

                if (connection.Changes != 0)
                {
                    using SQLiteCommand command2 = connection.CreateCommand();
                    command2.CommandText = "INSERT INTO modificationhistory VALUES (NULL, 'ConnectionDeleted', :jointuid);";
                    command2.Parameters.AddWithValue(":jointuid", uid.ToString());

                    _ = command2.ExecuteNonQuery();
                    historyEntries.Add((uid, "ConnectionDeleted"));
                }

                foreach (Guid section in sections)
                {
                    this.sectionDatabase.DeleteSection(section);
                }
            }
        }

        /// <summary>
        /// Wraps the delete in a transaction; Commit comes after the section removals, which a
        /// rollback does not undo.
        /// </summary>
        public void PushDeleteJoint(Guid uid, out List<(Guid, string)> historyEntries)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();
            this.PushDeleteJoint(uid, connection, out historyEntries);
            transaction.Commit();
        }

        /// <summary>
        /// Deletes a part by uid when no joint uses it: the file in Parts goes first, then the row.
        /// When joints still use it, the row and file stay but the row gets a new Guid, so the
        /// given uid no longer names any parts row. Either way PartDeleted is logged when a row
        /// changed. Returns false only when deleting the file throws an IOException.
        /// </summary>
        public bool PushDeletePart(Guid uid, out List<(Guid, string)> historyEntries)
        {
            historyEntries = new List<(Guid, string)>();

            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();

            // The branch is chosen by whether any connectionparts row names this part.
            if (this.JointsByPart(uid, connection).Count == 0)
            {
                using SQLiteCommand command = connection.CreateCommand();
                command.CommandText = "SELECT filename\n" +
                    "FROM parts\n" +
                    "WHERE uid = :uid;";
                command.Parameters.AddWithValue(":uid", uid.ToString());

                using SQLiteDataReader reader = command.ExecuteReader();

                // An unknown uid counts as already deleted and returns true with no history.
                if (!reader.HasRows)
                {
                    return true;
                }

                _ = reader.Read();
                var fileName = Path.Combine(this.folder, "Parts", reader.GetString(0));

                try
                {
                    File.Delete(fileName);
                }
                catch (IOException)
                {
                    // Returning without Commit leaves the row in place, so the row and its file
                    // still match.
                    return false;
                }

                using SQLiteCommand command2 = connection.CreateCommand();
                command2.CommandText = "DELETE FROM parts WHERE uid = :uid;";
                command2.Parameters.AddWithValue(":uid", uid.ToString());

                _ = command2.ExecuteNonQuery();
            }
            else
            {
                using SQLiteCommand command = connection.CreateCommand();
                // Only the uid column changes; the file name, box and file on disk stay as they
                // were.
                command.CommandText = "UPDATE parts\n" +
                  "SET uid = :newuid\n" +
                  "WHERE uid = :currentuid;";
                command.Parameters.AddWithValue(":currentuid", uid.ToString());
                command.Parameters.AddWithValue(":newuid", Guid.NewGuid().ToString());

                _ = command.ExecuteNonQuery();
            }

            // Changes refers to the DELETE or UPDATE run in the chosen branch; in both cases the
            // history entry uses the original uid.
            if (connection.Changes != 0)
            {
                using SQLiteCommand command = connection.CreateCommand();
                command.CommandText = "INSERT INTO modificationhistory VALUES (NULL, 'PartDeleted', :uid);";
                command.Parameters.AddWithValue(":uid", uid.ToString());

                _ = command.ExecuteNonQuery();
                historyEntries.Add((uid, "PartDeleted"));
            }

            transaction.Commit();

            return true;
        }

        /// <summary>
        /// Reads the RemoteUid entry of the meta key-value table; null when absent. The stored text
        /// must parse as a Guid or Guid.Parse throws.
        /// </summary>
        public Guid? GetRemoteUid()
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT value\n" +
              "FROM meta\n" +
              "WHERE key = 'RemoteUid';";

            using SQLiteDataReader reader = command.ExecuteReader();

            if (!reader.HasRows)
            {
                return null;
            }

            _ = reader.Read();

            return Guid.Parse(reader.GetString(0));
        }

        /// <summary>
        /// Sets RemoteUid or, for null, removes it, and in the same transaction empties
        /// modificationhistory, so the new uid and the empty log are committed together and all
        /// entries logged so far are discarded.
        /// </summary>
        public void SetRemoteUid(Guid? uid)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();

            using SQLiteCommand command1 = connection.CreateCommand();

            if (!uid.HasValue)
            {
                command1.CommandText = "DELETE FROM meta WHERE key = 'RemoteUid';";
            }
            else
            {
                command1.CommandText = "INSERT OR REPLACE INTO meta VALUES ('RemoteUid', :uid);";
                command1.Parameters.AddWithValue(":uid", uid.Value.ToString());
            }

            _ = command1.ExecuteNonQuery();

            using SQLiteCommand command2 = connection.CreateCommand();
            // Deletes every history row, not just those tied to the old uid.
            command2.CommandText = "DELETE FROM modificationhistory;";

            _ = command2.ExecuteNonQuery();

            transaction.Commit();
        }

        /// <summary>
        /// List of uid, name and type sorted by name; a null type returns all joints.
        /// </summary>
        public IList<JointStub> GetAllJoints(JointType? type = null)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();

            if (!type.HasValue)
            {
                command.CommandText = "SELECT uid, name, type\n" +
                  "FROM connections\n" +
                  "ORDER BY name;";
            }
            else
            {
                command.CommandText = "SELECT uid, name, type\n" +
                  "FROM connections\n" +
                  "WHERE type = :type\n" +
                  "ORDER BY name;";
                // type has a value in this branch, so the nullable's ToString gives the enum
                // member's name, the same text the rows store.
                command.Parameters.AddWithValue(":type", type.ToString());
            }

            using SQLiteDataReader reader = command.ExecuteReader();

            var list = new List<JointStub>();
            while (reader.Read())
            {
                list.Add(new JointStub
                {
                    Uid = Guid.Parse(reader.GetString(0)),
                    Name = reader.GetString(1),
                    Type = (JointType)Enum.Parse(typeof(JointType), reader.GetString(2)),
                });
            }

            return list;
        }

        /// <summary>
        /// Null for an unknown uid; otherwise the stored type text parsed back to JointType.
        /// </summary>
        public JointType? GetJointType(Guid uid)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT type\n" +
              "FROM connections\n" +
              "WHERE uid = :uid;";
            command.Parameters.AddWithValue(":uid", uid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            if (!reader.HasRows)
            {
                return null;
            }

            _ = reader.Read();

            return (JointType)Enum.Parse(typeof(JointType), reader.GetString(0));
        }

        /// <summary>
        /// Defaults to true when no entry exists. The stored text is what bool.ToString wrote, True
        /// or False, and bool.Parse reads it back.
        /// </summary>
        public bool GetRemoteWriteAccess()
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT value FROM meta WHERE key = 'RemoteJointDbWriteAccess';";

            using SQLiteDataReader reader = command.ExecuteReader();

            if (!reader.HasRows)
            {
                return true;
            }

            _ = reader.Read();

            return bool.Parse(reader.GetString(0));
        }

        /// <summary>
        /// Runs without an explicit transaction; SQLite commits the single statement on its own.
        /// </summary>
        public void SetRemoteWriteAccess(bool allowed)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();

            // Like SetRemoteUid, this uses INSERT OR REPLACE, so a second call replaces the value.
            command.CommandText = "INSERT OR REPLACE INTO meta VALUES ('RemoteJointDbWriteAccess', :allowed);";
            command.Parameters.AddWithValue(":allowed", allowed.ToString());

            _ = command.ExecuteNonQuery();
        }

        /// <summary>
        /// Bare stored file name for a uid, or null; combine it with folder and Parts to get the
        /// full path.
        /// </summary>
        private string? GetPartFileName(Guid uid, SQLiteConnection connection)
        {
            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT filename\n" +
              "FROM parts\n" +
              "WHERE uid = :uid;";
            command.Parameters.AddWithValue(":uid", uid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            if (!reader.HasRows)
            {
                return null;
            }

            _ = reader.Read();
            return reader.GetString(0);
        }

        public string? GetPartFileName(Guid uid)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            return this.GetPartFileName(uid, connection);
        }

        /// <summary>
        /// Case-insensitive file-name lookup through PartUidFromFileName; null when no part
        /// matches.
        /// </summary>
        public Guid? GetPartUid(string fileName)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            return this.PartUidFromFileName(fileName, connection);
        }

        /// <summary>
        /// Builds the query step by step: WHERE is appended only when a type is given, and ORDER BY
        /// name always comes last, so null returns every joint sorted by name.
        /// </summary>
        public List<ZJointBaseData> ZGetJointsOfType(JointType? type)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteCommand command = connection.CreateCommand();

            var builder = new StringBuilder("SELECT uid, name, type\n" +
                "FROM connections");

            if (type.HasValue)
            {
                _ = builder.Append("\nWHERE type = :type");
                command.Parameters.AddWithValue(":type", type.Value.ToString());
            }

            _ = builder.Append("\nORDER BY name;");
            command.CommandText = builder.ToString();

            var list = new List<ZJointBaseData>();

            using SQLiteDataReader reader = command.ExecuteReader();

            while (reader.Read())
            {
                list.Add(new ZJointBaseData()
                {
                    Uid = Guid.Parse(reader.GetString(0)),
                    Name = reader.GetString(1),
                    Type = (JointType)Enum.Parse(typeof(JointType), reader.GetString(2)),
                });
            }

            return list;
        }

        /// <summary>
        /// Imports a complete joint with its own uids. Returns true at once when a joint with this
        /// uid is stored, and false with empty lists when another joint has the name. Otherwise it
        /// copies each new part file into Parts and, in one transaction, inserts parts, history,
        /// the connections row, connectionparts and extrudedcuts with sections. No tconnections or
        /// feet row is written; ZPushAddTJointSituation and ZPushAddFootBeamId write those.
        /// </summary>
        public bool ZPushAddJoint(ZJointData joint, out List<string> partConflicts, out List<(Guid, string)> historyEntries, out bool fileSystemError)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            partConflicts = new List<string>();
            historyEntries = new List<(Guid, string)>();
            fileSystemError = false;

            var names = new HashSet<string>();

            using (SQLiteCommand command1 = connection.CreateCommand())
            {
                command1.CommandText = "SELECT uid, name FROM connections;";

                using SQLiteDataReader reader1 = command1.ExecuteReader();

                while (reader1.Read())
                {
                    var uid = Guid.Parse(reader1.GetString(0));
                    if (joint.Uid == uid)
                    {
                        // An existing uid counts as already pushed, so repeating a push returns
                        // true without writing anything.
                        return true;
                    }

                    _ = names.Add(reader1.GetString(1));
                }
            }

            // Joint names come from a HashSet with the default comparer, so this clash test is
            // case-sensitive.
            if (names.Contains(joint.Name))
            {
                return false;
            }

            var existingPartUids = new HashSet<Guid>();
            // File names are lower-cased so the clash test in the loop ignores case, unlike the
            // joint-name test above.
            var existingPartFileNames = new HashSet<string>();
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT uid, filename FROM parts;";

                using SQLiteDataReader reader = command.ExecuteReader();
                while (reader.Read())
                {
                    _ = existingPartUids.Add(Guid.Parse(reader.GetString(0)));
                    _ = existingPartFileNames.Add(reader.GetString(1).ToLowerInvariant());
                }
            }

            var partFolder = Path.Combine(this.folder, "Parts");
            // CreateDirectory does nothing when the folder already exists, so no Exists check is
            // needed.
            _ = Directory.CreateDirectory(partFolder);

            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                var addedFiles = new List<string>();

                // Each deletion failure is swallowed so the remaining copies are still tried and
                // the error that led here is not replaced.
                void DeleteAddedFiles()
                {
                    foreach (string added in addedFiles)
                    {
                        try
                        {
                            File.Delete(added);
                        }
                        catch
                        { }
                    }
                }

                try
                {
                    foreach (ZJointPartData part in joint.Parts.Values)
                    {
                        // Parts already stored by uid are linked, not copied; each newly inserted
                        // uid joins the set, so a part shared by several keys is copied once.
                        if (existingPartUids.Contains(part.Part.Uid))
                        {
                            continue;
                        }

                        var partName = Path.GetFileName(part.Part.File);
                        // A new part whose file name is already used by another part is recorded
                        // and skipped, so one pass collects every clashing name before the push
                        // gives up.
                        if (existingPartFileNames.Contains(partName.ToLowerInvariant()))
                        {
                            partConflicts.Add(partName);
                            continue;
                        }

                        var designatedPartFileName = Path.Combine(partFolder, partName);

                        try
                        {
                            // Overwrite is allowed because the clash test above works from the
                            // parts table, not from the files on disk.
                            File.Copy(part.Part.File, designatedPartFileName, true);
                        }
                        catch (IOException)
                        {
                            // A copy failure deletes the copies made so far, empties both lists,
                            // sets fileSystemError and returns false; leaving the using block
                            // without Commit rolls back the rows.
                            DeleteAddedFiles();
                            partConflicts.Clear();
                            historyEntries.Clear();
                            fileSystemError = true;
                            return false;
                        }
                        catch (UnauthorizedAccessException)
                        {
                            DeleteAddedFiles();
                            partConflicts.Clear();
                            historyEntries.Clear();
                            fileSystemError = true;
                            return false;
                        }

                        addedFiles.Add(designatedPartFileName);

                        using (SQLiteCommand command = connection.CreateCommand())
                        {
                            command.CommandText = "INSERT INTO parts VALUES (\n" +
                                "\t:uid,\n" +
                                "\t:filename,\n" +
                                "\t:boxcorner1x, :boxcorner1y, :boxcorner1z,\n" +
                                "\t:boxcorner2x, :boxcorner2y, :boxcorner2z,\n" +
                                "\t0);";

                            command.Parameters.AddWithValue(":uid", part.Part.Uid.ToString());
                            command.Parameters.AddWithValue(":filename", partName);

                            command.Parameters.AddWithValue(":boxcorner1x", part.Part.BoxCorner1.X);
                            command.Parameters.AddWithValue(":boxcorner1y", part.Part.BoxCorner1.Y);
                            command.Parameters.AddWithValue(":boxcorner1z", part.Part.BoxCorner1.Z);

                            command.Parameters.AddWithValue(":boxcorner2x", part.Part.BoxCorner2.X);
                            command.Parameters.AddWithValue(":boxcorner2y", part.Part.BoxCorner2.Y);
                            command.Parameters.AddWithValue(":boxcorner2z", part.Part.BoxCorner2.Z);

                            _ = command.ExecuteNonQuery();

                            _ = existingPartUids.Add(part.Part.Uid);

                            using SQLiteCommand command2 = connection.CreateCommand();
                            command2.CommandText = "INSERT INTO modificationhistory VALUES (NULL, 'PartAdded', :uid);";
                            command2.Parameters.AddWithValue(":uid", part.Part.Uid.ToString());

                            _ = command2.ExecuteNonQuery();
                            historyEntries.Add((part.Part.Uid, "PartAdded"));
                        }
                    }

                    // Any clash aborts after the loop; partConflicts is kept for the caller, while
                    // history is emptied because its rows are rolled back with the transaction.
                    if (partConflicts.Count != 0)
                    {
                        DeleteAddedFiles();
                        historyEntries.Clear();
                        return false;
                    }

                    using (SQLiteCommand command = connection.CreateCommand())
                    {
                        command.CommandText = "INSERT INTO connections VALUES (:uid, :name, :type, 0);";
                        command.Parameters.AddWithValue(":uid", joint.Uid.ToString());
                        command.Parameters.AddWithValue(":name", joint.Name);
                        command.Parameters.AddWithValue(":type", joint.Type.ToString());

                        _ = command.ExecuteNonQuery();

                        using SQLiteCommand command2 = connection.CreateCommand();
                        command2.CommandText = "INSERT INTO modificationhistory VALUES (NULL, 'ConnectionAdded', :uid);";
                        command2.Parameters.AddWithValue(":uid", joint.Uid.ToString());

                        _ = command2.ExecuteNonQuery();
                        historyEntries.Add((joint.Uid, "ConnectionAdded"));
                    }

                    foreach (KeyValuePair<string, ZJointPartData> jointPartData in joint.Parts)
                    {
                        CoordinateSystem coordinateSystem = jointPartData.Value.Transform.GetCoordinateSystem();

                        using SQLiteCommand command = connection.CreateCommand();
                        command.CommandText = "INSERT INTO connectionparts VALUES(\n" +
                          "\t:jointuid,\n" +
                          "\t:partuid,\n" +
                          "\t:key,\n" +
                          "\t:originx, :originy, :originz,\n" +
                          "\t:axisxx, :axisxy, :axisxz,\n" +
                          "\t:axisyx, :axisyy, :axisyz,\n" +
                          "\t:axiszx, :axiszy, :axiszz);";

                        command.Parameters.AddWithValue(":jointuid", joint.Uid.ToString());
                        command.Parameters.AddWithValue(":partuid", jointPartData.Value.Part.Uid.ToString());
                        command.Parameters.AddWithValue(":key", jointPartData.Key);
                        command.Parameters.AddWithValue(":originx", coordinateSystem.Origin.X);
                        command.Parameters.AddWithValue(":originy", coordinateSystem.Origin.Y);
                        command.Parameters.AddWithValue(":originz", coordinateSystem.Origin.Z);
                        command.Parameters.AddWithValue(":axisxx", coordinateSystem.XAxis.X);
                        command.Parameters.AddWithValue(":axisxy", coordinateSystem.XAxis.Y);
                        command.Parameters.AddWithValue(":axisxz", coordinateSystem.XAxis.Z);
                        command.Parameters.AddWithValue(":axisyx", coordinateSystem.YAxis.X);
                        command.Parameters.AddWithValue(":axisyy", coordinateSystem.YAxis.Y);
                        command.Parameters.AddWithValue(":axisyz", coordinateSystem.YAxis.Z);
                        command.Parameters.AddWithValue(":axiszx", coordinateSystem.ZAxis.X);
                        command.Parameters.AddWithValue(":axiszy", coordinateSystem.ZAxis.Y);
                        command.Parameters.AddWithValue(":axiszz", coordinateSystem.ZAxis.Z);
                        _ = command.ExecuteNonQuery();
                    }

                    foreach (KeyValuePair<string, ZBlindCutData> blindCutData in joint.BlindCuts)
                    {
                        using SQLiteCommand command = connection.CreateCommand();
                        command.CommandText = "INSERT INTO extrudedcuts VALUES (\n" +
                            "\t:uid,\n" +
                            "\t:jointuid,\n" +
                            "\t:key,\n" +
                            "\t:depth,\n" +
                            "\t:sketchfacerootx, :sketchfacerooty, :sketchfacerootz,\n" +
                            "\t:sketchfacenormalx, :sketchfacenormaly, :sketchfacenormalz);";

                        // Cuts keep their incoming uids, and the section is stored under the same
                        // uid so ZFillJointData can read it back.
                        command.Parameters.AddWithValue(":uid", blindCutData.Value.Uid.ToString());
                        command.Parameters.AddWithValue(":jointuid", joint.Uid.ToString());
                        command.Parameters.AddWithValue(":key", blindCutData.Key);
                        command.Parameters.AddWithValue(":depth", blindCutData.Value.Depth);
                        command.Parameters.AddWithValue(":sketchfacerootx", blindCutData.Value.SketchFaceRoot.X);
                        command.Parameters.AddWithValue(":sketchfacerooty", blindCutData.Value.SketchFaceRoot.Y);
                        command.Parameters.AddWithValue(":sketchfacerootz", blindCutData.Value.SketchFaceRoot.Z);
                        command.Parameters.AddWithValue(":sketchfacenormalx", blindCutData.Value.SketchFaceNormal.X);
                        command.Parameters.AddWithValue(":sketchfacenormaly", blindCutData.Value.SketchFaceNormal.Y);
                        command.Parameters.AddWithValue(":sketchfacenormalz", blindCutData.Value.SketchFaceNormal.Z);

                        _ = command.ExecuteNonQuery();

                        this.sectionDatabase.InsertSection(blindCutData.Value.Uid, blindCutData.Value.Section);
                    }

                    transaction.Commit();
                }
                catch
                {
                    // Any other exception deletes the copies and rethrows; the transaction is
                    // disposed without Commit.
                    DeleteAddedFiles();
                    throw;
                }

                return true;
            }
        }

        /// <summary>
        /// Writes only the tconnections row for a uid, outside any explicit transaction, and does
        /// not check that a connections row with that uid exists. A missing Angle is stored as
        /// NULL.
        /// </summary>
        public void ZPushAddTJointSituation(Guid uid, ZTJointSituation situation)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "INSERT INTO tconnections VALUES (\n" +
                "\t:uid,\n" +
                "\t:endbeammanufacturer, :endbeamslotsize, :endbeamgridsize, :endbeamname,\n" +
                "\t:crossbeammanufacturer, :crossbeamslotsize, :crossbeamgridsize, :crossbeamname,\n" +
                "\t:endisslot,\n" +
                "\t:crossisslot,\n" +
                "\t:angle);";

            command.Parameters.AddWithValue(":uid", uid.ToString());

            command.Parameters.AddWithValue(":endbeammanufacturer", situation.EndBeamId.Manufacturer);
            command.Parameters.AddWithValue(":endbeamslotsize", situation.EndBeamId.SlotSize);
            command.Parameters.AddWithValue(":endbeamgridsize", situation.EndBeamId.GridSize);
            command.Parameters.AddWithValue(":endbeamname", situation.EndBeamId.Name);

            command.Parameters.AddWithValue(":crossbeammanufacturer", situation.CrossBeamId.Manufacturer);
            command.Parameters.AddWithValue(":crossbeamslotsize", situation.CrossBeamId.SlotSize);
            command.Parameters.AddWithValue(":crossbeamgridsize", situation.CrossBeamId.GridSize);
            command.Parameters.AddWithValue(":crossbeamname", situation.CrossBeamId.Name);

            command.Parameters.AddWithValue(":endisslot", situation.EndIsSlot ? 1 : 0);
            command.Parameters.AddWithValue(":crossisslot", situation.CrossIsSlot ? 1 : 0);

            if (situation.Angle.HasValue)
            {
                command.Parameters.AddWithValue(":angle", situation.Angle.Value);
            }
            else
            {
                command.Parameters.AddWithValue(":angle", null);
            }

            _ = command.ExecuteNonQuery();
        }

        /// <summary>
        /// Writes only the feet row for a uid, again without a transaction and without checking the
        /// connections row.
        /// </summary>
        public void ZPushAddFootBeamId(Guid uid, AluBeamId beamId)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "INSERT INTO feet VALUES (:uid, :beammanufacturer, :beamslotsize, :beamgridsize, :beamname);";

            command.Parameters.AddWithValue(":uid", uid.ToString());
            command.Parameters.AddWithValue(":beammanufacturer", beamId.Manufacturer);
            command.Parameters.AddWithValue(":beamslotsize", beamId.SlotSize);
            command.Parameters.AddWithValue(":beamgridsize", beamId.GridSize);
            command.Parameters.AddWithValue(":beamname", beamId.Name);

            _ = command.ExecuteNonQuery();
        }

        /// <summary>
        /// Deletes a joint by uid like PushDeleteJoint, logging ConnectionDeleted only when a row
        /// was removed, but it commits right after the delete and history insert and only then
        /// removes the sections. A failure in the section store therefore leaves the delete
        /// committed.
        /// </summary>
        public void ZPushDeleteJoint(Guid uid, out List<(Guid, string)> historyEntries)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();

            List<string> sections = new List<string>();
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT uid\n" +
                    "FROM extrudedcuts\n" +
                    "WHERE connectionuid = :uid;";
                command.Parameters.AddWithValue(":uid", uid.ToString());

                using SQLiteDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    sections.Add(reader.GetString(0));
                }
            }

            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM connections WHERE uid = :uid;";
                command.Parameters.AddWithValue(":uid", uid.ToString());

                _ = command.ExecuteNonQuery();

                historyEntries = new List<(Guid, string)>();
                // Changes is read before the history insert, so it still reflects the DELETE.
                if (connection.Changes != 0)
                {
                    using SQLiteCommand command2 = connection.CreateCommand();
                    command2.CommandText = "INSERT INTO modificationhistory VALUES (NULL, 'ConnectionDeleted', :uid)";
                    command2.Parameters.AddWithValue(":uid", uid.ToString());

                    _ = command2.ExecuteNonQuery();
                    historyEntries.Add((uid, "ConnectionDeleted"));
                }

                transaction.Commit();

                foreach (string section in sections)
                {
                    this.sectionDatabase.DeleteSection(Guid.Parse(section));
                }
            }
        }

        /// <summary>
        /// Deletes only the parts row and logs PartDeleted when a row was removed; unlike
        /// PushDeletePart it does not check for joints using the part and leaves the file in Parts
        /// untouched.
        /// </summary>
        public void ZPushDeletePart(Guid uid, out List<(Guid, string)> historyEntries)
        {
            using SQLiteConnection connection = this.database.GetConnection();
            using SQLiteTransaction transaction = connection.BeginTransaction();

            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "DELETE FROM parts WHERE uid = :uid;";
                command.Parameters.AddWithValue(":uid", uid.ToString());

                _ = command.ExecuteNonQuery();

                historyEntries = new List<(Guid, string)>();
                if (connection.Changes != 0)
                {
                    using SQLiteCommand command2 = connection.CreateCommand();
                    command2.CommandText = "INSERT INTO modificationhistory VALUES (NULL, 'PartDeleted', :uid)";
                    command2.Parameters.AddWithValue(":uid", uid.ToString());

                    _ = command2.ExecuteNonQuery();
                    historyEntries.Add((uid, "PartDeleted"));
                }
            }

            transaction.Commit();
        }

        /// <summary>
        /// Fills Parts and BlindCuts of a ZJointData whose Uid is already set, using one join of
        /// connectionparts with parts and one extrudedcuts query. Column indices follow the SELECT:
        /// 0 is the key, 1 to 3 the origin, 4 to 12 the axes, 13 the part uid, 14 the file name, 15
        /// to 20 the box corners.
        /// </summary>
        private void ZFillJointData(SQLiteConnection connection, ZJointData data)
        {
            using SQLiteCommand command1 = connection.CreateCommand();
            command1.CommandText = "SELECT\n" +
                "\tkey,\n" +
                "\toriginx, originy, originz,\n" +
                "\taxisxx, axisxy, axisxz,\n" +
                "\taxisyx, axisyy, axisyz,\n" +
                "\taxiszx, axiszy, axiszz,\n" +
                "\tuid,\n" +
                "\tfilename,\n" +
                "\tboxcorner1x, boxcorner1y, boxcorner1z,\n" +
                "\tboxcorner2x, boxcorner2y, boxcorner2z\n" +
                "FROM connectionparts JOIN parts ON connectionparts.partuid = parts.uid\n" +
                "WHERE connectionuid = :uid;";
            command1.Parameters.AddWithValue(":uid", data.Uid.ToString());

            var parts = new Dictionary<Guid, ZPartData>();
            using (SQLiteDataReader reader = command1.ExecuteReader())
            {
                while (reader.Read())
                {
                    var partUid = Guid.Parse(reader.GetString(13));
                    // Parts are cached by uid, so several keys that use one part share a single
                    // ZPartData instance instead of each getting a copy.
                    if (!parts.TryGetValue(partUid, out ZPartData? part))
                    {
                        part = new ZPartData()
                        {
                            Uid = partUid,
                            File = Path.Combine(this.folder, "Parts", reader.GetString(14)),
                            BoxCorner1 = new Point(reader.GetDouble(15), reader.GetDouble(16), reader.GetDouble(17)),
                            BoxCorner2 = new Point(reader.GetDouble(18), reader.GetDouble(19), reader.GetDouble(20)),
                        };

                        parts[partUid] = part;
                    }

                    var key = reader.GetString(0);
                    // Axes first and origin last, the same Matrix layout JointParts builds.
                    var transform = new Matrix(
                        new Vector(reader.GetDouble(4), reader.GetDouble(5), reader.GetDouble(6)),
                        new Vector(reader.GetDouble(7), reader.GetDouble(8), reader.GetDouble(9)),
                        new Vector(reader.GetDouble(10), reader.GetDouble(11), reader.GetDouble(12)),
                        new Point(reader.GetDouble(1), reader.GetDouble(2), reader.GetDouble(3)));

                    // A repeated key replaces the earlier entry in data.Parts.
                    data.Parts[key] = new ZJointPartData() { Part = part, Transform = transform };
                }
            }

            using SQLiteCommand command2 = connection.CreateCommand();
            command2.CommandText = "SELECT\n" +
                "\tuid,\n" +
                "\tkey,\n" +
                "\tdepth,\n" +
                "\tsketchfacerootx, sketchfacerooty, sketchfacerootz,\n" +
                "\tsketchfacenormalx, sketchfacenormaly, sketchfacenormalz\n" +
                "FROM extrudedcuts\n" +
                "WHERE connectionuid = :uid;";
            command2.Parameters.AddWithValue(":uid", data.Uid.ToString());

            using SQLiteDataReader reader2 = command2.ExecuteReader();

            while (reader2.Read())
            {
                var uid = Guid.Parse(reader2.GetString(0));
                var key = reader2.GetString(1);

                // Unlike BlindCuts, the cut's uid is kept in the result, and ZPushAddJoint writes
                // it back as both the row key and the section key.
                data.BlindCuts[key] = new ZBlindCutData()
                {
                    Uid = uid,
                    Depth = reader2.GetDouble(2),
                    SketchFaceRoot = new Point(reader2.GetDouble(3), reader2.GetDouble(4), reader2.GetDouble(5)),
                    SketchFaceNormal = new Vector(reader2.GetDouble(6), reader2.GetDouble(7), reader2.GetDouble(8)),
                    Section = this.sectionDatabase.GetSection(uid),
                };
            }
        }

        /// <summary>
        /// Null when no connections row has the uid; otherwise name and type come from that row and
        /// ZFillJointData adds the parts and cuts.
        /// </summary>
        public ZJointData? ZGetJointByUid(Guid uid)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            var data = new ZJointData()
            {
                Uid = uid,
                Parts = new Dictionary<string, ZJointPartData>(),
                BlindCuts = new Dictionary<string, ZBlindCutData>(),
            };

            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT name, type\n" +
                    "FROM connections\n" +
                    "WHERE uid = :uid;";
                command.Parameters.AddWithValue(":uid", uid.ToString());

                using SQLiteDataReader reader = command.ExecuteReader();

                if (!reader.Read())
                {
                    return null;
                }

                data.Name = reader.GetString(0);
                data.Type = (JointType)Enum.Parse(typeof(JointType), reader.GetString(1));

                this.ZFillJointData(connection, data);
            }

            return data;
        }

        /// <summary>
        /// Matches the name with SQL equality rather than the case-insensitive scan of
        /// JointUidFromName; data.Name keeps the value passed in, not the stored text.
        /// </summary>
        public ZJointData? ZGetJointByName(string name)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            var data = new ZJointData()
            {
                Name = name,
                Parts = new Dictionary<string, ZJointPartData>(),
                BlindCuts = new Dictionary<string, ZBlindCutData>(),
            };

            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = "SELECT uid, type\n" +
                  "FROM connections\n" +
                  "WHERE name = :name;";
                command.Parameters.AddWithValue(":name", name);

                using SQLiteDataReader reader = command.ExecuteReader();

                if (!reader.Read())
                {
                    return null;
                }

                data.Uid = Guid.Parse(reader.GetString(0));
                data.Type = (JointType)Enum.Parse(typeof(JointType), reader.GetString(1));

                this.ZFillJointData(connection, data);

                return data;
            }
        }

        /// <summary>
        /// Null when no tconnections row exists; a NULL angle becomes a null Angle, and a nonzero
        /// flag becomes true.
        /// </summary>
        public ZTJointSituation? ZGetTJointSituation(Guid uid)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT\n" +
                "\tendbeammanufacturer, endbeamslotsize, endbeamgridsize, endbeamname,\n" +
                "\tcrossbeammanufacturer, crossbeamslotsize, crossbeamgridsize, crossbeamname,\n" +
                "\tendisslot,\n" +
                "\tcrossisslot,\n" +
                "\tangle\n" +
                "FROM tconnections\n" +
                "WHERE uid = :uid;";
            command.Parameters.AddWithValue(":uid", uid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            if (!reader.Read())
            {
                return null;
            }

            var data = new ZTJointSituation()
            {
                EndBeamId = new AluBeamId(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3)),
                CrossBeamId = new AluBeamId(reader.GetString(4), reader.GetString(5), reader.GetString(6), reader.GetString(7)),
                EndIsSlot = reader.GetInt32(8) != 0,
                CrossIsSlot = reader.GetInt32(9) != 0,
                Angle = reader.IsDBNull(10) ? (double?)null : reader.GetDouble(10),
            };

            return data;
        }

        /// <summary>
        /// Null when no feet row exists; the four columns feed AluBeamId in manufacturer, slot
        /// size, grid size, name order, as in FootData.
        /// </summary>
        public AluBeamId? ZGetFootBeamId(Guid uid)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT beammanufacturer, beamslotsize, beamgridsize, beamname\n" +
              "FROM feet\n" +
              "WHERE uid = :uid;";
            command.Parameters.AddWithValue(":uid", uid.ToString());

            using SQLiteDataReader reader = command.ExecuteReader();

            if (!reader.Read())
            {
                return null;
            }

            return new AluBeamId(reader.GetString(0), reader.GetString(1), reader.GetString(2), reader.GetString(3));
        }

        /// <summary>
        /// Bare part file names sorted by file name; AllPartFileNames returns the same set
        /// unsorted.
        /// </summary>
        public List<string> ZGetPartFileNames()
        {
            using SQLiteConnection connection = this.database.GetConnection();

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT filename\n" +
                "FROM parts\n" +
                "ORDER BY filename;";

            var list = new List<string>();

            using SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(reader.GetString(0));
            }

            return list;
        }

        /// <summary>
        /// Distinct file names of the parts used by the joint with this exact name, sorted; an
        /// unknown name gives an empty list.
        /// </summary>
        public List<string> ZGetPartFileNamesForJointName(string jointName)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT DISTINCT filename\n" +
                "FROM connections\n" +
                "\tJOIN connectionparts ON connections.uid = connectionparts.connectionuid\n" +
                "\tJOIN parts ON connectionparts.partuid = parts.uid\n" +
                "WHERE name = :jointname\n" +
                "ORDER BY filename;";
            command.Parameters.AddWithValue(":jointname", jointName);

            var list = new List<string>();

            using SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(reader.GetString(0));
            }

            return list;
        }

        /// <summary>
        /// Distinct, sorted names of the joints that use a part with this exact stored file name;
        /// an unknown file name gives an empty list.
        /// </summary>
        public List<string> ZGetJointNamesForPartFileName(string fileName)
        {
            using SQLiteConnection connection = this.database.GetConnection();

            using SQLiteCommand command = connection.CreateCommand();
            command.CommandText = "SELECT DISTINCT name\n" +
                "FROM connections\n" +
                "\tJOIN connectionparts ON connections.uid = connectionparts.connectionuid\n" +
                "\tJOIN parts ON connectionparts.partuid = parts.uid\n" +
                "WHERE filename = :filename\n" +
                "ORDER BY name;";
            command.Parameters.AddWithValue(":filename", fileName);

            var list = new List<string>();

            using SQLiteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                list.Add(reader.GetString(0));
            }

            return list;
        }

        /// <summary>
        /// What AddJoint created outside the database: the part files it copied and the section
        /// uids it inserted. AddFoot and AddTJoint use it to delete those when their own insert
        /// fails, while the database rows are undone by not committing.
        /// </summary>
        private class AddedJointData
        {
            internal AddedJointData(Guid uid, IEnumerable<FileInfo> addedFiles, IEnumerable<Guid> addedSectionUids)
            {
                this.Uid = uid;
                this.AddedFiles = addedFiles;
                this.AddedSectionUids = addedSectionUids;
            }

            internal Guid Uid { get; }

            internal IEnumerable<FileInfo> AddedFiles { get; }

            internal IEnumerable<Guid> AddedSectionUids { get; }
        }
    }
}
