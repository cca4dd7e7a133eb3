using System;
using System.Linq;
using System.Runtime.InteropServices;

using SolidWorks.Interop.sldworks;

using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Sw.Internal;

using Res = Zenledex.Core.Sw.Resources.InternalStrings;

namespace Zenledex.Core.Sw
{
    /// <summary>
    /// Base class for SOLIDWORKS model items.
    /// </summary>
    /// 
    /// <remarks>
    /// An instance of this class is a <b>snapshot</b> of a model item. It contains
    /// pointers to the SOLIDWORKS API object(s) and a unique identification string
    /// (persist ID). If an instance of this class becomes invalid for some reason,
    /// it must be discarded and re-acquired.
    /// </remarks>
    public abstract class ModelObject : IModelObject, IEquatable<IModelObject>
    {
        internal readonly object apiObject;
        internal readonly string persistRef;


        /// <summary>
        /// Returns the object type.
        /// </summary>
        internal ObjectType Type { get; }

        /// <summary>
        /// Returns the model context.
        /// </summary>
        internal ModelDoc Context { get; }


        protected ModelObject(object apiObject, ModelDoc context, ObjectType type)
        {
            this.apiObject = apiObject ?? throw new ArgumentNullException(nameof(apiObject));
            Context = context ?? throw new ArgumentNullException(nameof(context));
            Type = type;
            // Rejects values cast into the enum that it does not define.
            if (!Enum.IsDefined(typeof(ObjectType), type)) throw new ArgumentOutOfRangeException(nameof(type));

            // Interop failures raised as ExternalException during these calls are rethrown as
            // CadInteropException.
            try
            {
                ModelDocExtension ext = context.ApiModelDoc.Extension;
                if (ext == null) throw new CadCallException(Functions.GetFullMemberName(context.ApiModelDoc, nameof(context.ApiModelDoc.Extension)));

                byte[]? ptId = (byte[])ext.GetPersistReference3(apiObject);
                // A null reference cannot be stored, so construction fails rather than leaving
                // persistRef unset.
                if (ptId == null) throw new CadCallException(Functions.GetFullMemberName(ext, nameof(ext.GetPersistReference3)));

                // Each byte becomes two lowercase hex digits, so the text is twice the byte count
                // long; for example, bytes 0x0A and 0xFF give "0aff".
                persistRef = ptId.Aggregate(new System.Text.StringBuilder(), delegate (System.Text.StringBuilder acc, byte next) { return acc.Append(next.ToString("x2")); }).ToString();
            }
            catch (ExternalException ex) { throw new CadInteropException(ex); }
        }

        public bool Equals(IModelObject? other)
        {
            // Identity is the persist reference within the model, not the wrapped API object, so
            // items from different lookups of the same object compare equal.
            return (other is ModelObject mdlObj) && Context.Equals(mdlObj.Context) && string.Equals(persistRef, mdlObj.persistRef, StringComparison.Ordinal);
        }

        public override bool Equals(object? obj)
        {
            // Anything that is not an IModelObject, including null, compares unequal.
            return Equals(obj as IModelObject);
        }

        public override int GetHashCode()
        {
            // Hashes from the same persist reference that Equals compares, so equal items always hash
            // alike.
            return persistRef.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(Res.ModelObjectWithType, Type.ToString());
        }

        public IModel GetContext()
        {
            return Context;
        }

        public ObjectType GetObjectType()
        {
            return Type;
        }

        public string GetPersistRef()
        {
            return persistRef;
        }


        /// <summary>
        /// Applies a pick to the item. This method is used internally.
        /// </summary>
        /// <param name="mark">Selection mark.</param>
        /// <param name="append">TRUE: Adds the object to the existing selection; FALSE: Clears the current selection before selecting the object.</param>
        public abstract void Select(int mark, bool append);

        /// <summary>
        /// Returns the corresponding assembly item.
        /// </summary>
        /// <param name="component">A component.</param>
        /// <returns>The corresponding assembly item.</returns>
        public abstract IModelObject GetAssemblyObject(IComponent component);
    }
}
