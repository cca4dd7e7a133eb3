/*
 * Turns data into the cells of one exported row, each cell a text paired with a flag that marks a
 * hierarchical position number column. Header and blank rows take their texts as given. Entry rows
 * compute one value per access key from a group of entities sharing a position number. AccessData
 * reads public keys from the first entity, converting units on request, and derives structural
 * values such as quantity, summed weight, depth and position paths from the group and the Parent
 * chain.
 */
using Zenledex.BoMLibrary.DataAccess;
using Zenledex.BoMLibrary.Entities;
using Zenledex.BoMLibrary.Templates;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zenledex.BoMLibrary.ExcelExport
{
    internal class ExportRow : IEnumerable<(string, bool)>
    {
        internal enum RowStyle { Blank, Entry, GroupHeader, ListingHeader}
        private (string,bool)[] data {get; set;}
        internal RowStyle Style {get;}
        internal Templates.TemplateDocument Template { get; }

        /// <summary>
        /// Used for header rows, so empty rows and GroupHeader and ListingHeader
        /// </summary>
        internal ExportRow(RowStyle style, params string[] data)
        {
            // Header cells never set the flag, and Template stays null for these rows.
            this.data = data.Select(str => (str, false)).ToArray();
            Style = style;
        }
        /// <summary>
        /// The flag is true only for keys whose accessor is HierarchicalPosNr; the template
        /// supplies the trade weight multiplier passed to AccessData.
        /// </summary>
        internal ExportRow(RowStyle style, IGrouping<uint, IBoMEntity> entities, List<AbstractAccessKey> accessKeys, TemplateDocument template) 
        {
            Template = template ?? throw new ArgumentNullException(nameof(template));
            Style = style;
            this.data = accessKeys.Select(key => (AccessData(entities, key, Template.Options.tradeWeightMultiplier),
                (key as StructuralAccessKey)?.Accessor == StructuralAccessKey.StructuralAccessors.HierarchicalPosNr)).ToArray();
        }

        /// <summary>
        /// Collects position numbers from the direct parent up to the root; an entity whose parent
        /// has number 3 and whose grandparent, the root, has number 1 gives [3, 1].
        /// </summary>
        internal static List<uint> GetParentNumbers(IBoMEntity entity)
        {
            var parentNumbers = new List<uint>();
            while(entity.Parent != null)
            {
                parentNumbers.Add(entity.Parent.PosNumber);
                entity = entity.Parent;
            }
            return parentNumbers;
        }
        /// <summary>
        /// Counts the steps up the Parent chain; an entity without a parent gives 0.
        /// </summary>
        internal static int GetParentCount(IBoMEntity entity)
        {
            var count = 0;
            while(entity.Parent != null)
            {
                count++;
                entity = entity.Parent;
            }
            return count;
        }
        /// <summary>
        /// Wraps one entity in a group keyed 1 to reuse the group overload, so PosNr yields 1 and
        /// HierarchicalPosNr ends in 1 rather than the entity's own number.
        /// </summary>
        internal static string AccessData(IBoMEntity entity, AbstractAccessKey accessKey, double tradeWeightMultiplier = 1) => 
            AccessData(new[] { entity }.GroupBy(ent=>1u).First(), accessKey, tradeWeightMultiplier);
        
        internal static string AccessData(IGrouping<uint,IBoMEntity> entityGroup, AbstractAccessKey accessKey, double tradeWeightMultiplier = 1)
        {
            if(accessKey is PublicAccessKey publicKey)
            {
                var entity = entityGroup.First();
                var data = entity.GetData(publicKey);
                // With a unit set, the raw value is read in the accessor's standard unit and
                // converted; text that does not parse as a number is returned unchanged.
                if(publicKey.UnitDescriptor != UnitDescriptor.None)
                {
                    if(!double.TryParse(data, NumberStyles.Any, CultureInfo.InvariantCulture, out var number))
                        return data;
                    var unit = new Unit(Unit.StandardDescriptors[(publicKey as PublicAccessKey).Accessor], number);
                    unit.ChangeDescriptor(publicKey.UnitDescriptor);
                    return unit.Value.ToString(CultureInfo.InvariantCulture);
                }
                else
                    return data;
            }
            if(accessKey is StructuralAccessKey structuralKey)
            {
                switch (structuralKey.Accessor)
                {
                    case StructuralAccessKey.StructuralAccessors.PosNr:
                        {
                            return entityGroup.Key.ToString(CultureInfo.InvariantCulture);
                        }
                    case StructuralAccessKey.StructuralAccessors.Quantity:
                        {
                            // Quantity is the number of entities in the group.
                            return entityGroup.Count().ToString(CultureInfo.InvariantCulture);
                        }
                    case StructuralAccessKey.StructuralAccessors.SumWeight:
                        {
                            // The first entity's weight times the group size; a weight of 2.5 with
                            // four entities gives 10 before any unit change, and an unparsable
                            // weight gives an empty cell.
                            if(double.TryParse(entityGroup.First().GetData(new PublicAccessKey(PublicAccessKey.PredefinedAccessors.Weight)),
                                NumberStyles.Any, CultureInfo.InvariantCulture, out var objectWeight))
                            {
                                var sumWeight = objectWeight * entityGroup.Count();
                                var sumUnit = new Unit(Unit.SturcturalDescriptors[structuralKey.Accessor], sumWeight);
                                if(structuralKey.UnitDescriptor != UnitDescriptor.None)
                                {
                                    sumUnit.ChangeDescriptor(structuralKey.UnitDescriptor);
                                }
                                return sumUnit.Value.ToString(CultureInfo.InvariantCulture);
                            }
                            return "";                            
                        }
                    case StructuralAccessKey.StructuralAccessors.HierarchicalPosNr:
                        {
                            // The path starts from the entity with the fewest parents. Its parent
                            // numbers are reversed to run root first, then the group key is
                            // appended, so parents [3, 1] and key 7 give 1, 3, 7 joined by the
                            // separator.
                            var parents = GetParentNumbers(entityGroup.OrderBy(GetParentCount).First());
                            parents.Reverse();
                            parents.Add(entityGroup.Key);
                            return string.Join(Settings.PosNumberSeparator, parents.Select(num=>num.ToString(CultureInfo.InvariantCulture)));
                        }
                    case StructuralAccessKey.StructuralAccessors.Hierarchy:
                        {
                            // The smallest parent count plus one, so entries directly under the
                            // root are level 1.
                            int depth = entityGroup.Select(GetParentCount).OrderBy(num=>num).First();
                            return (depth+1).ToString(CultureInfo.InvariantCulture);
                        }
                    case StructuralAccessKey.StructuralAccessors.TradeWeight:
                        {
                            // One entity's weight scaled by the template multiplier, regardless of
                            // group size; an unparsable weight gives an empty cell.
                            if(double.TryParse(entityGroup.First().GetData(new PublicAccessKey(PublicAccessKey.PredefinedAccessors.Weight)),
                                NumberStyles.Any, CultureInfo.InvariantCulture, out var objectWeight))
                            {
                                var sumWeight = objectWeight * tradeWeightMultiplier;
                                var sumUnit = new Unit(Unit.SturcturalDescriptors[structuralKey.Accessor], sumWeight);
                                if(structuralKey.UnitDescriptor != UnitDescriptor.None)
                                {
                                    sumUnit.ChangeDescriptor(structuralKey.UnitDescriptor);
                                }
                                return sumUnit.Value.ToString(CultureInfo.InvariantCulture);
                            }
                            return "";
                        }
                    default: 
                        return "";
                }
            }
            // Key types other than public and structural produce an empty cell.
            return "";
        }
        #region IEnumerable
        public IEnumerator<(string, bool)> GetEnumerator()
        {
            return ((IEnumerable<(string, bool)>)data).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return data.GetEnumerator();
        }
        #endregion
    }
}
