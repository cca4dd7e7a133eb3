/*
 * Contract for one built edge sheet piece linked to an EdgeSheetManager: create, delete, update
 * from an element, and get or set its length.
 */
using ProfileManager.Models.EdgeSheet;

namespace Zenledex.FacadeLibrary.EdgeSheet.Interface
{
    public interface IEdgeSheetPart
    {
        EdgeSheetManager EdgeSheetManager { get; set; }

        void Create();
        void Delete();
        void Update(EdgeSheetElement edgeSheetElement, bool BigUpdate);
        double GetLength();
        void SetLength(double length);
    }
}
