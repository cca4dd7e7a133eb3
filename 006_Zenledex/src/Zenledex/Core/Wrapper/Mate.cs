/*
 * Wraps a SolidWorks Mate2 so callers can list the entities it joins as MateEntity wrappers or
 * view the mate as a Feature, with each conversion going through a shared WrapperConverter
 * instance.
 */
using System.Collections.Generic;

using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Wrapper.Base;
using Zenledex.Core.Wrapper.Entities;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Feature = Zenledex.Core.Wrapper.Entities.Feature;

namespace Zenledex.Core.Wrapper
{
    public sealed class Mate : IWrapper, IHasConverter<Mate>
    {
        internal Mate2 mate;
        /// <summary>
        /// Setting Data to anything other than a Mate2 throws InvalidCastException from the cast.
        /// </summary>
        object IWrapper.Data { get => this.mate; set => this.mate = (Mate2)value; }

        internal static IConverter<Mate> Converter { get; } = new WrapperConverter<Mate2, Mate>();
        IConverter<Mate> IHasConverter<Mate>.GetConverter() => Converter;

        public Feature ToFeature()
        {
            return Feature.Converter.Convert(this.mate);
        }

        public int GetMateEntityCount()
        {
            return this.mate.GetMateEntityCount();
        }

        /// <summary>
        /// Entities are read by index from 0 to GetMateEntityCount minus 1, and each one is
        /// wrapped; a count of 0 gives an empty list.
        /// </summary>
        public IEnumerable<MateEntity> GetMateEntities()
        {
            List<MateEntity> mates = new List<MateEntity>();
            int count = this.mate.GetMateEntityCount();
            for (int i = 0; i < count; i++)
            {
                MateEntity2? mateEntity = this.mate.MateEntity(i);
                MateEntity wrapper = MateEntity.Converter.Convert(mateEntity);
                mates.Add(wrapper);
            }

            return mates;
        }
    }
}
