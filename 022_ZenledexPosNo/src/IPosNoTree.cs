using System.Collections.Generic;

namespace Zenledex.PosNo
{
    /// <summary>
    /// A position-number tree: gives its top nodes, after updating the numbers or assigning them anew.
    /// </summary>
    public interface IPosNoTree
    {
        IEnumerable<PosNoTreeNode> GetNodes(bool resetNumbers);
    }
}
