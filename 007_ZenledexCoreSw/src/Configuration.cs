/*
 * Wraps a CAD configuration to read and set its alternate name and to switch whether the BOM uses
 * that name. New names are checked against the instance's invalid characters before they are
 * written.
 */
using System;
using System.Linq;
namespace Zenledex.Core.Sw
{
	public class Configuration : IConfiguration
	{
		/// <summary>
		/// The instance supplies InvalidNameChars for SetAlternateName.
		/// </summary>
		internal readonly SwInstance SwInstance;
		internal readonly SolidWorks.Interop.sldworks.Configuration ApiConfiguration;

		internal Configuration(SolidWorks.Interop.sldworks.Configuration apiConfiguration, SwInstance swInstance)
		{
			this.SwInstance = swInstance;
			this.ApiConfiguration = apiConfiguration;
		}

		public string GetAlternateName() => this.ApiConfiguration.AlternateName;

		public void SetAlternateName(string alternateName)
		{
			if (alternateName == null)
			{
				throw new ArgumentNullException(nameof(alternateName));
			}
			// The first invalid character found throws, and nothing is written. An empty name
			// passes because it contains no characters.
			foreach (char c in this.SwInstance.InvalidNameChars)
			{
				if (alternateName.Contains(c))
				{
					throw new ArgumentException("The new name contains illegal characters.", nameof(alternateName));
				}
			}
			this.ApiConfiguration.AlternateName = alternateName;
		}

		public void UseAlternateNameInBom(bool useAlternateNameInBom) => this.ApiConfiguration.UseAlternateNameInBOM = useAlternateNameInBom;
	}
}
