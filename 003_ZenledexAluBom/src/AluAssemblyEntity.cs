/*
 * Presents an assembly model as the root entry of a bill of materials. The title and custom
 * properties come from the wrapped model, while the child entities, position number and ID are
 * fixed at construction. Data lookups read a custom property first and fall back to the title or
 * an empty string.
 */
using System;
using System.Collections.Generic;
using Zenledex.BoMLibrary.DataAccess;
using Zenledex.BoMLibrary.Entities;
using Zenledex.Core;

namespace Zenledex.AluBom
{
  public class AluAssemblyEntity : IBoMRootEntity
  {
    private readonly IAssemblyModel assembly;
    private readonly List<IBoMEntity> children;

    //IStructuralBoMEntity

    public string StructureName => assembly.GetTitle();

    public string EntityType => "AluAssembly";

    public string DefiningApplication => "AluFrame Assistant";

    public uint PosNumber { get; }

    public Guid UID { get; }

    public IStructuralBoMEntity Parent { get; set; }

    public List<IBoMEntity> GetChildren()
    {
      // Returns the same list instance given to the constructor, so changes a caller makes to that
      // list show up in this entity.
      return children;
    }

    /// <summary>
    /// Creates a new instance of <see cref="AluAssemblyEntity" />.
    /// </summary>
    /// <param name="assembly">The assembly.</param>
    /// <param name="children">The children.</param>
    /// <param name="posNumber">Position number.</param>
    /// <param name="uid">The unique ID.</param>
    public AluAssemblyEntity( IAssemblyModel assembly, List<IBoMEntity> children, uint posNumber, Guid uid )
    {
      this.assembly = assembly ?? throw new ArgumentNullException( nameof( assembly ) );
      this.children = children ?? throw new ArgumentNullException( nameof( children ) );
      PosNumber = posNumber;
      UID = uid;
    }

    public string GetData( PublicAccessKey key )
    {
      if ( key is null )
      {
        throw new ArgumentNullException( nameof( key ) );
      }

      string value = assembly.GetCustomProperties().GetStringEnty( key.Key );
      if ( value != null )
      {
        return value;
      }

      // A missing property yields the assembly title only for the Other accessor; every other
      // accessor gets an empty string, never null.
      return key.Accessor == PublicAccessKey.PredefinedAccessors.Other ? assembly.GetTitle() : string.Empty;
    }

    public string GetHeaderData( HeaderDataKey key )
    {
      if ( key is null )
      {
        throw new ArgumentNullException( nameof( key ) );
      }

      return string.Empty;
    }

    public void WriteDataToEntity( string key, string data )
    {
      //empty
    }
  }
}
