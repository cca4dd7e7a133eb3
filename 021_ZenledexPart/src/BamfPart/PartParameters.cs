/*
 * Collects and validates the inputs for Part.Create. The template path must name an existing file
 * whose extension is .SLDASM or .SLDPRT, compared ignoring case, and the extension sets
 * TemplateIsAssembly. The name may not contain '/' or '^', and the type may not be null. The
 * constructor and the property setters apply the same checks, so an instance cannot hold values
 * that break them, while Owner, AssemblyUid, Configuration and VirtualComponent are optional and
 * unchecked.
 */
using System;
using System.IO;
using System.Linq;

namespace Zenledex.Part.BamfPart
{
	public class PartParameters
	{
		private string templatePath;
		private string name;
		private string type;

		public Owner Owner { get; set; }

		public string Type
		{
			get => type;
			set => type = value ?? throw new ArgumentNullException(nameof(type));
		}

		public string AssemblyUid { get; set; }
		public string Configuration { get; set; }
		/// <summary>
		/// Set only together with templatePath, so the flag always matches the current template's
		/// extension.
		/// </summary>
		public bool TemplateIsAssembly { get; private set; }
		public bool VirtualComponent { get; set; }

		public string TemplatePath
		{
			get => templatePath;
			set
			{
				if (value is null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				if (!File.Exists(value))
				{
					throw new FileNotFoundException("The template file does not exist.", value);
				}

				// For example, "Bracket.sldprt" gives ".sldprt", which matches .SLDPRT ignoring
				// case and sets the flag to false; a file without an extension gives an empty
				// string and is rejected.
				string extension = Path.GetExtension(value);
				StringComparison comparison = StringComparison.OrdinalIgnoreCase;

				if (extension.Equals(".SLDASM", comparison))
				{
					templatePath = value;
					TemplateIsAssembly = true;
				}
				else if (extension.Equals(".SLDPRT", comparison))
				{
					templatePath = value;
					TemplateIsAssembly = false;
				}
				else
				{
					throw new ArgumentException("The file is not a SOLIDWORKS part or assembly.");
				}
			}
		}

		public string Name
		{
			get => name;
			set
			{
				if (value is null)
				{
					throw new ArgumentNullException(nameof(value));
				}

				// The same characters are rejected by Part.Copy for its new name.
				if (value.Contains('/') || value.Contains('^'))
				{
					throw new ArgumentException("The name contains illegal characters.");
				}

				name = value;
			}
		}

		public PartParameters(string templatePath, string name, string type)
		{
			// The template is checked first, so a bad template throws before the name or type is
			// looked at; the checks write the fields directly rather than going through the
			// setters.
			if (templatePath is null)
			{
				throw new ArgumentNullException(nameof(templatePath));
			}

			if (!File.Exists(templatePath))
			{
				throw new FileNotFoundException("The template file does not exist.", templatePath);
			}

			string extension = Path.GetExtension(templatePath);
			StringComparison comparison = StringComparison.OrdinalIgnoreCase;

			if (extension.Equals(".SLDASM", comparison))
			{
				this.templatePath = templatePath;
				TemplateIsAssembly = true;
			}
			else if (extension.Equals(".SLDPRT", comparison))
			{
				this.templatePath = templatePath;
				TemplateIsAssembly = false;
			}
			else
			{
				throw new ArgumentException("The file is not a SOLIDWORKS part or assembly.");
			}

			if (name is null)
			{
				throw new ArgumentNullException(nameof(name));
			}

			if (name.Contains('/') || name.Contains('^'))
			{
				throw new ArgumentException("The name contains illegal characters.");
			}

			this.name = name;
			// Type is checked last, so a null type is reported only after the template and name
			// have passed.
			this.type = type ?? throw new ArgumentNullException(nameof(type));
		}
	}
}
