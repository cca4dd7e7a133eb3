using System;
using System.IO;
using System.Linq;

using Zenledex.Core.Sw.Resources;

namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Represents a collection of SOLIDWORKS toolbar icons.
	/// </summary>
	public class IconList
	{
		private readonly string directory;
		private readonly string extension;
		private readonly string baseFilename;

		/// <summary>
		/// Initializes a new instance of the <see cref="IconList"/> class with the specified directory, filenames and extension.
		/// </summary>
		/// <param name="directory">The fully qualified path of the directory that the icons are saved under.</param>
		/// <param name="baseFilename">The base filename of the icons. The icons should be called
		/// <c>baseFilename20.extension</c>, <c>baseFilename32.extension</c>, <c>baseFilename40.extension</c>,
		/// <c>baseFilename64.extension</c>, <c>baseFilename96.extension</c>, and <c>baseFilename128.extension</c>.</param>
		/// <param name="extension">The extension of the icon files (must include '.').</param>
		/// <exception cref="ArgumentNullException"><paramref name="directory"/>, <paramref name="baseFilename"/> or <paramref name="extension"/> is <see langword="null"/>.</exception>
		/// <exception cref="ArgumentException"><paramref name="baseFilename"/> or <paramref name="extension"/> contains an illegal character, or <paramref name="directory"/> contains an illegal path character.</exception>
		public IconList(string directory, string baseFilename, string extension)
		{
			// Null checks happen first so the character scans below can call Contains without
			// failing.
			this.directory = directory ?? throw new ArgumentNullException(nameof(directory));
			this.baseFilename = baseFilename ?? throw new ArgumentNullException(nameof(baseFilename));
			this.extension = extension ?? throw new ArgumentNullException(nameof(extension));

			// Both the base name and the extension are checked against file name characters
			// because they are joined into one file name.
			char[] fileNameIllegalChars = Path.GetInvalidFileNameChars();
			foreach (char item in fileNameIllegalChars)
			{
				if (baseFilename.Contains(item) || extension.Contains(item))
				{
					throw new ArgumentException(InternalStrings.FileContainsIllegalChars);
				}
			}

			// The directory is checked only for path characters, since separators are legal there.
			char[] pathIllegalChars = Path.GetInvalidPathChars();
			foreach (char item in pathIllegalChars)
			{
				if (directory.Contains(item))
				{
					throw new ArgumentException(InternalStrings.FileContainsIllegalChars);
				}
			}
		}

		/// <summary>
		/// Returns the icons as array of strings.
		/// </summary>
		/// <returns>An <c>array of strings</c> of icons that represent a <see cref="IconList"/> object.</returns>
		internal string[] ToArray()
		{
			// Six sizes in ascending order: 20, 32, 40, 64, 96 and 128 pixels. For directory
			// C:\Icons, base "Cut" and ".png", the first entry is C:\Icons\Cut20.png.
			string[] iconNames = new string[6];

			// The extension is appended as given, so it must already start with a dot; the files
			// themselves are not checked for existence.
			iconNames[0] = Path.Combine(directory, string.Format("{0}20{1}", baseFilename, extension));
			iconNames[1] = Path.Combine(directory, string.Format("{0}32{1}", baseFilename, extension));
			iconNames[2] = Path.Combine(directory, string.Format("{0}40{1}", baseFilename, extension));
			iconNames[3] = Path.Combine(directory, string.Format("{0}64{1}", baseFilename, extension));
			iconNames[4] = Path.Combine(directory, string.Format("{0}96{1}", baseFilename, extension));
			iconNames[5] = Path.Combine(directory, string.Format("{0}128{1}", baseFilename, extension));

			return iconNames;
		}
	}
}
