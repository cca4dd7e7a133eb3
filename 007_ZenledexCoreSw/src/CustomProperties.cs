/*
 * Wraps a CAD custom property manager to list keys by type, delete entries, read string values and
 * write text properties. GetExistingKeys and GetKeyType query the manager and feed GetEntryKeys
 * and the overwrite decision in SetStringProperty. Most API calls convert COM ExternalException
 * into CadInteropException, and failed add or delete results raise CadCallException with the
 * result name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Interop = SolidWorks.Interop.sldworks;
using swconst = SolidWorks.Interop.swconst;
namespace Zenledex.Core.Sw
{
	public class CustomProperties : ICustomProperties
	{
		internal Interop.CustomPropertyManager apiCustomProperties { get; }

		/// <summary>
		/// A null manager throws at construction, so the members can use it without a null check.
		/// </summary>
		internal CustomProperties(Interop.CustomPropertyManager apiCustomProperties) => this.apiCustomProperties = apiCustomProperties ?? throw new ArgumentNullException(nameof(apiCustomProperties));

		private HashSet<string> GetExistingKeys()
		{
			try
			{
				string[] keys = this.apiCustomProperties.GetNames();
				// A null name list means no properties, so an empty set is returned. Duplicate
				// names collapse in the set.
				if (keys == null)
				{
					return new HashSet<string>();
				}
				return keys.ToHashSet<string>();
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		private swconst.swCustomInfoType_e GetKeyType(string key)
		{
			try
			{
				// The integer from GetType2 is cast straight to the enum, with no range check.
				return (swconst.swCustomInfoType_e)this.apiCustomProperties.GetType2(key);
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public string[] GetEntryKeys(Enums.CustomPropertyType type)
		{
			// An unmapped type falls to Unknown, so it matches only keys whose type the API
			// reports as unknown. Each key costs one GetType2 call.
			swconst.swCustomInfoType_e apiType = type switch
			{
				Enums.CustomPropertyType.Number => swconst.swCustomInfoType_e.swCustomInfoNumber,
				Enums.CustomPropertyType.Double => swconst.swCustomInfoType_e.swCustomInfoDouble,
				Enums.CustomPropertyType.YesNo => swconst.swCustomInfoType_e.swCustomInfoYesOrNo,
				Enums.CustomPropertyType.Text => swconst.swCustomInfoType_e.swCustomInfoText,
				Enums.CustomPropertyType.Date => swconst.swCustomInfoType_e.swCustomInfoDate,
				_ => swconst.swCustomInfoType_e.swCustomInfoUnknown,
			};
			// Keys keep the order the API lists them in; only those of the given type are returned.
			return this.GetExistingKeys().Where(key => this.GetKeyType(key) == apiType).ToArray();
		}

		public void DeleteEntry(string key)
		{
			if (key == null)
			{
				throw new ArgumentNullException(nameof(key));
			}
			try
			{
				// Only the linked-property result throws. Any other delete result returns without
				// error.
				var deleteErr = (swconst.swCustomInfoDeleteResult_e)this.apiCustomProperties.Delete2(key);
				if (deleteErr == swconst.swCustomInfoDeleteResult_e.swCustomInfoDeleteResult_LinkedProp)
				{
					throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(this.apiCustomProperties, "Delete2"), deleteErr.ToString());
				}
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}

		public string? GetStringEnty(string key)
		{
			if (key == null)
			{
				throw new ArgumentNullException(nameof(key));
			}
			string val;
			string resVal;
			bool wasResolved;
			bool linkSucceeded;
			// Get6 sits outside any try block, so a COM error here is not converted. NotPresent is
			// the only result that yields null.
			if ((swconst.swCustomInfoGetResult_e)this.apiCustomProperties.Get6(key, false, out val, out resVal, out wasResolved, out linkSucceeded) == swconst.swCustomInfoGetResult_e.swCustomInfoGetResult_NotPresent)
			{
				return null;
			}
			// The resolved value is returned when resolution succeeded; otherwise the raw stored
			// value is returned.
			return (!wasResolved) ? val : resVal;
		}

		public void SetStringProperty(string key, string value, bool overwrite)
		{
			// This runs inside the Add3 call, after the null checks. An existing key with
			// overwrite false throws InvalidOperationException, which the catch does not convert.
			// An existing text property has its value replaced. A property of any other type is
			// deleted and added again. A new key uses OnlyIfNew.
			swconst.swCustomPropertyAddOption_e GetOverwriteOption()
			{
				if (this.GetExistingKeys().Contains(key))
				{
					if (!overwrite)
					{
						throw new InvalidOperationException("The given key already exists.");
					}
					return (this.GetKeyType(key) != swconst.swCustomInfoType_e.swCustomInfoText) ? swconst.swCustomPropertyAddOption_e.swCustomPropertyDeleteAndAdd : swconst.swCustomPropertyAddOption_e.swCustomPropertyReplaceValue;
				}
				return swconst.swCustomPropertyAddOption_e.swCustomPropertyOnlyIfNew;
			}
			if (key == null)
			{
				throw new ArgumentNullException(nameof(key));
			}
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}
			try
			{
				var addErr = (swconst.swCustomInfoAddResult_e)this.apiCustomProperties.Add3(key, 30, value, (int)GetOverwriteOption());
				// Any result other than AddedOrChanged throws, carrying the result name.
				if (addErr != swconst.swCustomInfoAddResult_e.swCustomInfoAddResult_AddedOrChanged)
				{
					throw new Exceptions.CadCallException(Internal.Functions.GetFullMemberName(this.apiCustomProperties, "Add3"), addErr.ToString());
				}
			}
			catch (ExternalException ex)
			{
				throw new Exceptions.CadInteropException(ex);
			}
		}
	}
}
