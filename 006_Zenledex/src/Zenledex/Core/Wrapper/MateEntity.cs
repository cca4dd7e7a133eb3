/*
 * Wraps a SolidWorks MateEntity2 and exposes the referenced entity's selection type and its
 * component as wrapper types.
 */
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

using Zenledex.Core.Wrapper.Base;

using System;
using System.Text;

namespace Zenledex.Core.Wrapper
{
    public sealed class MateEntity : IWrapper, IHasConverter<MateEntity>
    {
        internal MateEntity2 mateEntity;
        object IWrapper.Data { get => this.mateEntity; set => this.mateEntity = (MateEntity2)value; }

        internal static IConverter<MateEntity> Converter { get; } = new WrapperConverter<MateEntity2, MateEntity>();
        IConverter<MateEntity> IHasConverter<MateEntity>.GetConverter() => Converter;

        /// <summary>
        /// The raw ReferenceType2 int is cast straight to the enum, with no range check.
        /// </summary>
        public swSelectType_e ReferenceType => (swSelectType_e)this.mateEntity.ReferenceType2;
        /// <summary>
        /// Each read calls the Component converter on the current reference component.
        /// </summary>
        public Component ReferenceComponent => Component.Converter.Convert(this.mateEntity.ReferenceComponent);
    }
}
