/*
 * Wraps a model to read the bounding box and file a part needs. The bounds come from either the
 * assembly interface or the part interface.
 */
using Zenledex.Core;
using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Alu
{
    public class PartDraft
    {
        public IModel Model { get; }

        internal PartDraft(IModel model)
        {
            Model = model;
        }

        public (Point A, Point B) Box()
        {
            // Every model type other than Assembly is cast to IPartModel.
            if (Model.GetModelType() == ModelType.Assembly)
            {
                return ((IAssemblyModel) Model).GetBounds();
            }
            else
            {
                return ((IPartModel) Model).GetBounds();
            }
        }

        public System.IO.FileInfo File()
        {
            return Model.GetPath();
        }
    }
}
