/*
 * Checks the wrapper's standalone helpers without touching the host. It covers XML round trips
 * that run a post-load callback and zipping log files into one archive. It also covers
 * caller-tagged log4net messages, the byte hash, to-do items without references, and the id and
 * mark counters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using log4net.Appender;
using log4net.Config;
using Xunit;
using Zenledex.Core;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.GUI.ToDoManager;
using Zenledex.Core.PmpClasses;
using Zenledex.Core.Tools;
using Zenledex.Core.Wrapper;

namespace Wrapper.Tests
{
    /// <summary>
    /// The type implements the deserialisation callback so the tests can see that it ran; Label is
    /// skipped by the XML serializer and is only rebuilt from Name and Count after loading.
    /// </summary>
    public class Settings : SerialisationHelper.IXmlDeserializationCallback
    {
        public string Name;
        public int Count;
        [System.Xml.Serialization.XmlIgnore] public string Label;

        public void OnXmlDeserialization() => Label = Name + Count;
    }

    public class HelperTests
    {
        [Fact]
        public void SerialisedObjectsComeBackAndGetTheirCallback()
        {
            var settings = new Settings { Name = "beam", Count = 3 };
            var fromString = settings.Serialize().FromString<Settings>();
            var fromXml = settings.SerializeToXml().FromXml<Settings>();
            Assert.Equal("Settings", settings.SerializeToXml().Name.LocalName);
            // The source object never sets Label, so "beam3" can only come from the callback that
            // runs after deserialising.
            Assert.Equal(("beam", 3, "beam3"), (fromString.Name, fromString.Count, fromString.Label));
            Assert.Equal("beam3", fromXml.Label);
            // XML whose root element does not match the target type is rejected with the
            // serializer's InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => "<Other />".FromString<Settings>());
        }

        [Fact]
        public void LogArchiveZipsTheLogsOfAllFoldersAndReplacesTheOldArchive()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "WrapperTestsLogs" + Guid.NewGuid().ToString("N")));
            Directory.CreateDirectory(Path.Combine(dir.FullName, "sub"));
            File.WriteAllText(Path.Combine(dir.FullName, "a.log"), "a");
            File.WriteAllText(Path.Combine(dir.FullName, "sub", "b.txt"), "b");
            File.WriteAllText(Path.Combine(dir.FullName, "c.dat"), "c");
            // An old archive is planted under the final name to check that it gets replaced and is
            // not zipped into the new archive.
            File.WriteAllText(Path.Combine(dir.FullName, LogArchive.FileName), "old");

            string archive = LogArchive.ZipAllLogs(dir);

            Assert.Equal(Path.Combine(dir.FullName, LogArchive.FileName), archive);
            // Entry names are sorted ordinally before comparing. The expected names put the
            // top-level log under the folder's own name and the nested file under sub, and they
            // leave c.dat out.
            using (var zip = ZipFile.OpenRead(archive))
                Assert.Equal(new[] { Path.Combine(dir.Name, "a.log"), Path.Combine("sub", "b.txt") }, zip.Entries.Select(e => e.FullName).OrderBy(n => n, System.StringComparer.Ordinal));
            // A folder that does not exist yields an empty string instead of an archive path.
            Assert.Equal(string.Empty, LogArchive.ZipAllLogs(new DirectoryInfo(Path.Combine(dir.FullName, "missing"))));
        }

        [Fact]
        public void LogServiceWritesTheCallerWithTheMessage()
        {
            var memory = new MemoryAppender();
            // The memory appender keeps the logged events so their rendered text and logger names
            // can be compared.
            BasicConfigurator.Configure(memory);
            LogService.Info("Saved", "Export");
            LogService.Warn("Late", typeof(HelperTests));

            var events = memory.GetEvents();
            // The caller is written before the message in a fixed layout of newlines and tabs; the
            // overload that takes a Type instead uses that type's full name as the logger name.
            Assert.Equal("Caller: Export \n\tMessage: Saved\n\t", events[0].RenderedMessage);
            Assert.Equal(typeof(HelperTests).FullName, events[1].LoggerName);
        }

        /// <summary>
        /// The expected values pin the hash of empty, one-byte and six-byte ASCII input; for empty
        /// input the result is the start value, since no byte is mixed in.
        /// </summary>
        [Theory]
        [InlineData("", unchecked((int)2166136261u))]
        [InlineData("a", unchecked((int)0xE40C292Cu))]
        [InlineData("foobar", unchecked((int)0xBF9CF968u))]
        public void HashBytesIsFnv1a(string text, int hash) => Assert.Equal(hash, Algorithms.HashBytes(Encoding.ASCII.GetBytes(text)));

        /// <summary>
        /// The constructor accepts a null reference list and reports that there is no component
        /// reference.
        /// </summary>
        [Fact]
        public void ToDoItemWithoutPersistedReferencesHasNone()
            => Assert.False(new ToDoItem(ToDoItem.ToDoSeverity.Warning, "Check", "Bolts", (List<PersistReference>)null).HasComponentReference());

        [Fact]
        public void HashBytesRejectsNull() => Assert.Throws<ArgumentNullException>(() => Algorithms.HashBytes(null));

        [Fact]
        public void IdGeneratorsCountIdsAndDoubleMarks()
        {
            // IdGenerator(5, 4) hands out ids 5, 6, 7 and marks that double from 4: 4, 8, 16.
            // PmpIdGenerator(5) gives the same ids but marks 1 then 2.
            var ids = new IdGenerator(5, 4);
            var pmpIds = new PmpIdGenerator(5);
            Assert.Equal(new[] { 5, 6, 7 }, new[] { ids.GetId(), ids.GetId(), ids.GetId() });
            Assert.Equal(new[] { 4, 8, 16 }, new[] { ids.GetMark(), ids.GetMark(), ids.GetMark() });
            Assert.Equal(new[] { 5, 6 }, new[] { pmpIds.GetId(), pmpIds.GetId() });
            Assert.Equal(new[] { 1, 2 }, new[] { pmpIds.GetMark(), pmpIds.GetMark() });
        }
    }
}
