/*
 * Builds the nested layout of a bill of materials beneath one structural entity, driven by a
 * template's structure, filter and group rules. ConstructListing splits the entity's children into
 * structural and plain ones. It then handles each structural child by the mode set for its domain:
 * dissolving it into its children, keeping it as one entry, turning its children into a named
 * group, or building a sub-listing. Plain entities are then filtered, reparented and sorted by
 * group rules into named groups or single entries. EntityGroup holds one named, growable list of
 * entities.
 */
using Zenledex.BoMLibrary.Templates;
using System.Collections.Generic;
using System.Linq;

namespace Zenledex.BoMLibrary.Entities
{
    internal class EntityListing
    {
        internal EntityListing(IStructuralBoMEntity definingEntity)
        {
            subListings = new List<EntityListing>();
            groups = new Dictionary<string, EntityGroup>();
            singleEntities = new List<IBoMEntity>();
            this.definingEntity = definingEntity;
        }


        internal readonly List<EntityListing> subListings;
        internal readonly Dictionary<string, EntityGroup> groups;
        internal readonly List<IBoMEntity> singleEntities;
        internal readonly IStructuralBoMEntity definingEntity;

        /// <summary>
        /// Structural children are worked off a stack, so entities pushed by Dissolve are handled
        /// in the same loop. For example, a dissolved assembly with two structural children pushes
        /// both, and each is then handled by its own mode. Parent is set on entities placed in this
        /// listing so that hierarchical numbering later walks up to definingEntity.
        /// </summary>
        internal static EntityListing ConstructListing(IStructuralBoMEntity definingEntity, TemplateDocument template)
        {
            var listing = new EntityListing(definingEntity);
            
            // Dissect into Non-Struct and Struct
            var partition = definingEntity.GetChildren().GroupBy(entity=>entity is IStructuralBoMEntity);
            var simpleEntities = (partition.FirstOrDefault(group => !group.Key) ?? Enumerable.Empty<IBoMEntity>()).ToList(); // non-struct are naturally added to listing
            var structEntityStack = new Stack<IStructuralBoMEntity>(partition.FirstOrDefault(group => group.Key)?.Cast<IStructuralBoMEntity>() ?? Enumerable.Empty<IStructuralBoMEntity>()); // struct are processed on a per-case basis
            // Get StructureRules
            var domainModes = template.StructureRules.ToDictionary(rule => rule.Domain, rule => rule.Mode);
            // Process all struct entities
            while (structEntityStack.Count > 0)
            {
                var current = structEntityStack.Pop();
                current.Parent = definingEntity;
                // Domains without a structure rule fall back to Settings.DefaultStructureMode; the
                // ToDictionary call above throws if two rules share a domain.
                var structureMode = domainModes.ContainsKey(current.EntityType) ? domainModes[current.EntityType] : Settings.DefaultStructureMode;
                switch (structureMode)
                {
                    case StructureMode.Dissolve:
                        {
                            var childPartition = current.GetChildren().GroupBy(child => child is IStructuralBoMEntity);
                            var childStructEntities = childPartition.FirstOrDefault(group => group.Key)?.Select(entity=>entity as IStructuralBoMEntity) ?? Enumerable.Empty<IStructuralBoMEntity>();
                            foreach(var childStruct in childStructEntities)
                                structEntityStack.Push(childStruct);
                            // Plain children of a dissolved entity join this listing's plain
                            // entities, so they are filtered and grouped with the rest below.
                            simpleEntities.AddRange(childPartition.FirstOrDefault(group => !group.Key) ?? Enumerable.Empty<IBoMEntity>());
                            break;
                        }
                    case StructureMode.SingleEntity:
                        {
                            // The structural entity itself becomes one plain entry; its children
                            // are not looked at.
                            simpleEntities.Add(current);

                            break;
                        }
                    case StructureMode.Group:
                        {
                            foreach (var child in current.GetChildren()) // All Entities in group will be in same hierarchical position.
                                child.Parent = definingEntity;
                            // Group children are filtered here, not in the final filter step, and
                            // the group is keyed by StructureName; Dictionary.Add throws if two
                            // structural entities share that name.
                            listing.groups.Add(current.StructureName, new EntityGroup(FilterRule.ApplyRules(template.FilterRules, current.GetChildren()), current.StructureName));
                            break;
                        }
                    case StructureMode.SubList:
                        {
                            // The sub-listing is built with the same template, so its children get
                            // current as their parent.
                            listing.subListings.Add(EntityListing.ConstructListing(current, template));
                            break;
                        }
                    default:
                        break;
                }
            }
            //Last Step: Filter. Filter Applied to Entries before structural representation.
            simpleEntities = FilterRule.ApplyRules(template.FilterRules, simpleEntities);
            // Set entities to listing Items
            foreach (var entity in simpleEntities)
            {
                entity.Parent = definingEntity;
            }
            // Build Groups
            var groups = GroupRule.ApplyRules(simpleEntities, template.GroupRules);
            // Entities without a group name are added as single entities.
            foreach (var group in groups.Keys)
            {
                // A null or empty group name from GroupRule.ApplyRules marks entities that belong
                // to no group.
                if (string.IsNullOrEmpty(group))
                    listing.singleEntities.AddRange(groups[group]);
                else
                {
                    // A name produced both by a Group structure and by a group rule yields one
                    // group holding both sets of entities.
                    if (listing.groups.ContainsKey(group)) // Merge Structured Groups & Grouprules
                        listing.groups[group].AddEntities(groups[group]);
                    else
                        listing.groups[group] = new EntityGroup(groups[group], group);
                }
            }
            return listing;
        }
    }

    internal class EntityGroup : IEnumerable<IBoMEntity>
    {
        public EntityGroup(IEnumerable<IBoMEntity> entities, string groupName)
        {
            GroupName = groupName;
            // ToList copies the entities, so AddEntity and AddEntities change only this group's
            // list.
            GroupedEntities = entities.ToList();
        }
        internal List<IBoMEntity> GroupedEntities { get; }
        internal string GroupName { get; private set; }

        internal void AddEntity(IBoMEntity entity)
        {
            GroupedEntities.Add(entity);
        }
        internal void AddEntities(IEnumerable<IBoMEntity> entities)
        {
            GroupedEntities.AddRange(entities);
        }

        #region IEnumerable
        public IEnumerator<IBoMEntity> GetEnumerator()
        {
            return (IEnumerator<IBoMEntity>) GroupedEntities.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator) GroupedEntities.GetEnumerator();
        }
        #endregion
    }
}
