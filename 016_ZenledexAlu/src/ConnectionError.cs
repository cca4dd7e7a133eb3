/*
 * Reports why a connection failed, with None meaning no error.
 */
namespace Zenledex.Alu
{
  public enum ConnectionError
  {
    None,
    AttributeDefective,
    DatabaseEntryNotFound,
    ComponentSuppressed,
    ComponentMissing,
    ComponentInvalid,
    ConnectionDefective,
    /// <summary>
    /// Aliases share values: Deleted and AttributeIsRef both equal ComponentMissing, 4.
    /// </summary>
    Suppressed = ComponentSuppressed,
    AttributeSuppressed = ComponentSuppressed,
    AttributeBroken = ComponentSuppressed,
    Deleted = ComponentMissing,
    AttributeIsRef = ComponentMissing
  }
}
