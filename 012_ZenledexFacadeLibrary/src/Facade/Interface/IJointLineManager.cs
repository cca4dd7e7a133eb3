/*
 * Holds a facade's joint lines along with optional top and bottom lines and length and width
 * directions. Lines can be added or cleared, saved to an XElement, and flagged as needing an
 * update.
 */
using System.Xml.Linq;
using System.Collections.Generic;
using Zenledex.Core.Numerics;

namespace Zenledex.FacadeLibrary.Facade.Interface
{
    public interface IJointLineManager : ISerializable
    {
        List<IJointLine> JointLines { get; }
        
        XElement CreateSaveString();

        void AddJointLines(IEnumerable<IJointLine> lines);
        Line? TopLine { get; set; }
        Line? BottomLine { get; set; }

        Vector? LengthDir { get; set; }
        Vector? WidthDir { get; set; }

        void ClearJointLines(); 

        bool IsUpdateNeeded { get; set; }
    }
}
