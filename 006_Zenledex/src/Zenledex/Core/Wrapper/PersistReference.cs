using System;
using System.Linq;
using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper
{
    /// <summary>
    /// Value type wrapping the byte form of a persistent reference; two instances are equal when
    /// their bytes match, and the hex form round-trips through ToHexString and FromHexString.
    /// </summary>
    public readonly struct PersistReference : IEquatable<PersistReference>
    {
        /// <summary>
        /// Equality, hashing and ToHexString expect this to be non-null; a default instance holds
        /// null here.
        /// </summary>
        internal readonly byte[] swReference;

        /// <summary>
        /// Gets the <see cref="PersistReference"/>
        /// </summary>
        public byte[] SwReference => swReference;

        ///<inheritdoc/>
        public static bool operator == (PersistReference a, PersistReference b)
        {
            return a.Equals(b);
        }

        ///<inheritdoc/>
        public static bool operator != (PersistReference a, PersistReference b)
        {
            return !a.Equals(b);
        }

        /// <summary>
        /// Initialize this instance of <see cref="PersistReference"/> with the given 
        /// <see cref="byte"/> array
        /// </summary>
        /// <param name="persistentReference">The <see cref="byte"/> array which is the reference</param>
        public PersistReference(byte[] persistentReference)
        {
            // The array is kept as given, not copied, so later changes to it by the caller change
            // this instance's equality and hash.
            swReference = persistentReference;
        }

        private object GetObjectFromRef(out int errorCode)
        {
            return Solidworks.SwActiveDocExtension.GetObjectByPersistReference3(swReference, out errorCode);
        }

        private object GetObjectFromRef(out int errorCode, string assemblyUID)
        {
            if (assemblyUID is null)
            {
                throw new ArgumentNullException(nameof(assemblyUID));
            }

            // An unknown UID throws instead of returning null, so a null result always means the
            // lookup itself failed.
            if (!AssemblyDoc.TryGetByUid(assemblyUID, out var assDoc))
            {
                throw new ArgumentException("Invalid UID", nameof(assemblyUID));
            }

            var result = ((ModelDoc)assDoc).Extension.GetObjectByPersistReference3(swReference, out errorCode);

            // if object was not found, try load all components of the assembly and try again
            if (result == null)
            {
                // The returned components are discarded; the call is made only so the assembly's
                // components are loaded before the second lookup. The error code then reflects
                // only that second attempt.
                assDoc.GetComponents(false);
                result = ((ModelDoc)assDoc).Extension.GetObjectByPersistReference3(
                    swReference, out errorCode);
            }

            return result;
        }

        private object GetObjectFromRefStrict()
        {
            object result = GetObjectFromRef(out int errorCode);

            if (result == null)
            {
                // The error code goes into the message so a failed lookup can be told apart in the
                // log.
                throw new LoggedException(GenericErrorHandling.BuildExceptionMessage(
                    "Could not get object from persistent reference.",
                        ("Code", errorCode)));
            }

            return result;
        }

        /// <summary>
        /// Get the wrapper of type <typeparamref name="T"/> corresponding to the <see cref="PersistReference"/>
        /// using the generic <see cref="IWrapper"/> interface
        /// </summary>
        /// <typeparam name="T">
        /// Wrapper of type <see cref="IWrapper"/> with <typeparamref name="T"/> as self-type
        /// </typeparam>
        /// <returns>An instance of <typeparamref name="T"/></returns>
        public T GetObject<T>()
            where T : class, Base.IHasConverter<T>, new()
        {
            // The error code is dropped and a failed lookup passes null to the converter;
            // GetObjectStrict throws with the code instead.
            return SwConverter.Convert<T>(GetObjectFromRef(out int errorCode));
        }

        /// <summary>
        /// Get the wrapper of type <typeparamref name="T"/> corresponding to the <see cref="PersistReference"/>
        /// using the generic <see cref="IWrapper"/> interface
        /// </summary>
        /// <typeparam name="T">
        /// Wrapper of type <see cref="IWrapper"/> with <typeparamref name="T"/> as self-type
        /// </typeparam>
        /// <param name="assemblyUID">The UID of the <see cref="AssemblyDoc"/> where the object is located.</param>
        /// <returns>An instance of <typeparamref name="T"/></returns>
        public T GetObject<T>(string assemblyUID)
        where T : class, Base.IHasConverter<T>, new()
            {
            return SwConverter.Convert<T>(GetObjectFromRef(out int errorCode, assemblyUID));
            }

        /// <summary>
        /// Get the wrapper of type <typeparamref name="T"/> corresponding to the <see cref="PersistReference"/>
        /// using the generic <see cref="IWrapper"/> interface
        /// </summary>
        /// <typeparam name="T">
        /// Wrapper of type <see cref="IWrapper"/> with <typeparamref name="T"/> as self-type
        /// </typeparam>
        /// <returns>An instance of <typeparamref name="T"/></returns>
        public T GetObject<T>(ModelDoc modelDoc)
            where T : class, Base.IHasConverter<T>, new()
        {
            // Looks only in the given document, not the active one, and does not load components
            // and retry.
            return SwConverter.Convert<T>(modelDoc.Extension.GetObjectByPersistReference3(swReference, out int errorCode));
        }

        /// <summary>
        /// Get the wrapper of type <typeparamref name="T"/> corresponding to the <see cref="PersistReference"/>
        /// using the generic <see cref="IWrapper"/> interface. Throws an <see cref="LoggedException"/>,
        /// if the persistent reference is no longer valid.
        /// </summary>
        /// <typeparam name="T">
        /// Wrapper of type <see cref="IWrapper"/> with <typeparamref name="T"/> as self-type
        /// </typeparam>
        /// <returns>An instance of <typeparamref name="T"/></returns>
        public T GetObjectStrict<T>()
            where T : class, Base.IHasConverter<T>, new()
        {
            return SwConverter.Convert<T>(GetObjectFromRefStrict());
        }

        /// <summary>
        /// Get hexadecimal string representation of the <see cref="PersistReference"/>
        /// </summary>
        /// <returns>string of the persistent references hex representation</returns>
        public string ToHexString()
        {
            // Each byte becomes two lowercase digits, e.g. {0x0A, 0xFF} gives "0aff"; an empty
            // array gives "".
            string props = "";

            foreach (byte b in swReference)
            {
                props += b.ToString("x2");
            }

            return props;
        }

        /// <summary>
        /// Create an instance of <see cref="PersistReference"/> from a 
        /// hexadecimal string <paramref name="hexReference"/>
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        /// <param name="hexReference"></param>
        /// <returns></returns>
        public static PersistReference FromHexString(string hexReference)
        {
            // An empty string is rejected here too, with the same exception as null.
            if (string.IsNullOrEmpty(hexReference))
            {
                throw new ArgumentNullException(nameof(hexReference));
            }

            int NumberChars = hexReference.Length;
            if (NumberChars % 2 != 0)
            {
                throw new ArgumentException("size of hex string not even");
            }

            byte[] bytes = new byte[NumberChars / 2];
            // Stepping by two with != ends exactly at the length because the length was checked to
            // be even.
            for (int i = 0; i != NumberChars; i += 2)
            {
                var hex = hexReference.Substring(i, 2);
                // Upper- or lowercase digits without a "0x" prefix are accepted, e.g. "0AFF" gives
                // {0x0A, 0xFF}; a pair that is not hex throws FormatException.
                bytes[i / 2] = byte.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier);
            }

            return new PersistReference(bytes);
        }

        #region static creators
        private static byte[] GetPersistRef(object dispObj)
        {
            // The dynamic cast turns the returned object into byte[] at run time and throws if it
            // is not a byte array.
            return (dynamic)Solidworks.SwActiveDocExtension.GetPersistReference3(dispObj);
        }

        private static byte[] GetPersistRef(object dispObj, AssemblyDoc assemblyDoc)
        {
            // The reference is taken relative to this assembly, so it must be resolved through the
            // same assembly, as GetObject with an assembly UID does.
            return (dynamic)((ModelDoc)assemblyDoc).Extension.GetPersistReference3(dispObj);
        }
        #endregion

        ///<inheritdoc/>
        public override bool Equals(object obj)
        {
            if (obj is PersistReference rhs)
            {
                return Equals(rhs);
            }

            return false;
        }

        ///<inheritdoc/>
        public override int GetHashCode()
        {
            // The hash is built from the contents, matching the SequenceEqual comparison, so equal
            // references hash alike.
            return Algorithms.HashBytes(swReference);
        }

        ///<inheritdoc/>
        public bool Equals(PersistReference other)
        {
            return swReference.SequenceEqual(other.swReference);
        }

        /// <summary>
        /// Create an instance of <see cref="PersistReference"/> from a generic
        /// wrapper (of type <see cref="IWrapper"/> with self-type)
        /// </summary>
        /// <param name="wrapper">The generic wrapper object</param>
        /// <returns>An instance of the <see cref="PersistReference"/></returns>
        public static PersistReference Create(IWrapper wrapper)
        {
            return new PersistReference(GetPersistRef(wrapper.Data));
        }

        /// <summary>
        /// Create an instance of <see cref="PersistReference"/> from a generic
        /// wrapper (of type <see cref="IWrapper"/> with self-type)
        /// </summary>
        /// <param name="wrapper">The generic wrapper object</param>
        /// <param name="referencingAssembly">
        /// The <see cref="AssemblyDoc"/>, of which the created <see cref="PersistReference"/> shall
        /// reference.<br/>
        /// With this the PersistRef can reference objects inside subassemblies.
        /// </param>
        /// <returns>An instance of the <see cref="PersistReference"/></returns>
        public static PersistReference Create(IWrapper wrapper, AssemblyDoc referencingAssembly)
        {
            return new PersistReference(
                    GetPersistRef(wrapper.Data,
                        referencingAssembly));
        }
    }
}
