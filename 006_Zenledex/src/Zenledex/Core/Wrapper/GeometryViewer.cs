/*
 * Shows a body as a colored, optionally selectable preview inside an assembly component, and hides
 * it again. Show packs PreviewColor into an int and calls Display3 on the body with the binding
 * component. It then writes Transparency into the body's material values and marks the viewer as
 * displayed; Hide clears that flag. While the viewer is displayed, Selectable is locked, since its
 * value is read only in Show. The static factories pick a binding component from the active
 * assembly and supply default or given color and transparency.
 */
using System;
using System.Linq;

using Zenledex.Core.ErrorHandling;
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Entities;
using Zenledex.Core.Wrapper.Base;

using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Zenledex.Core.Wrapper
{
    public class GeometryViewer
    {
        /// <summary>
        /// Set by Show and cleared by Hide; the Selectable setter checks it.
        /// </summary>
        private bool selectable = false;
        private bool displayed = false;

        public Component BindingComponent { get; }
        public Component? BodyComponent { get; } = null;
        public Body Geometry { get; }
        public System.Drawing.Color PreviewColor { get; set; }
        public double Transparency { 
            get => this.transparency;
            // Every set, including the ones in the constructors, goes through CoreMath.Clamp with
            // bounds 0 and 1 before the value is stored and later written by
            // ApplyTransparencyValue.
            set => this.transparency = CoreMath.Clamp(value, 0, 1);
        }
        private double transparency;
        public bool Selectable
        {
            get => this.selectable;
            set
            {
                if (this.displayed)
                {
                    throw new InvalidOperationException("This property can't be changed while the body is shown.");
                }
                this.selectable = value;
            }
        }

        public GeometryViewer(Component bindingComponent, Body geometry, System.Drawing.Color previewColor, double transparency)
        {
            this.BindingComponent = bindingComponent;
            this.Geometry = geometry;
            this.PreviewColor = previewColor;
            this.Transparency = transparency;
        }

        public GeometryViewer(Component bindingComponent, Component bodyComponent, System.Drawing.Color previewColor, double transparency)
        {
            this.BindingComponent = bindingComponent;
            this.Geometry = bodyComponent.GetBody().Copy();
            this.PreviewColor = previewColor;
            this.Transparency = transparency;
            // Only this constructor sets BodyComponent, which ApplyTransparencyValue falls back on
            // when the body itself has no material values.
            this.BodyComponent = bodyComponent;
        }

        public void ApplyTransform(Matrix transform)
        {
            this.Geometry.ApplyTransform(transform);
        }

        public void Show()
        {
            // Get color
            byte[] rgbBytes = new byte[] { this.PreviewColor.R, this.PreviewColor.G, this.PreviewColor.B, 0 };
            // The bytes R, G, B, 0 are read as one int, so on a little-endian machine R is the
            // lowest byte: Blue (0, 0, 255) gives 0x00FF0000, which is 16711680.
            int colorInt = BitConverter.ToInt32(rgbBytes, 0);

            // Get visibility
            int visibilityInt = this.selectable ? 1 : 0;

            // Display
            int errorCode = this.Geometry.SwBody.Display3(this.BindingComponent.SwComponent, colorInt, visibilityInt);
            if (errorCode != 0)
            {
                throw new SolidworksException(GenericErrorHandling.BuildExceptionMessage(
                    "Could not display body.", ("Error Code", errorCode)));
            }

            // This runs only after Display3 returned 0, and displayed is set after it, so a failed
            // display leaves Selectable changeable.
            this.ApplyTransparencyValue();
            this.displayed = true;
        }

        public void Hide()
        {
            try
            {
                // Any exception from the hide call is discarded; in that case displayed stays true
                // and Selectable stays locked.
                this.Geometry.SwBody.Hide(this.BindingComponent.SwComponent);
                this.displayed = false;
            }
            catch (Exception) { }
            
        }

        private void ApplyTransparencyValue()
        {
            // If both the body's values and the component's raw values are null, nothing is
            // written and the body keeps its current look.
            double[] values = this.Geometry.SwBody.MaterialPropertyValues2 ?? this.BodyComponent?.RawMaterialPropertyValues!;
            if (values != null)
            {
                // Index 7 is the Transparency slot of the nine-value layout that
                // MaterialPropertyValues uses.
                values[7] = this.Transparency;
                this.Geometry.SwBody.MaterialPropertyValues2 = values;
            }
        }

        public static GeometryViewer CreateBasicViewer(Body body)
        {
            // Binds to the first component of the active assembly that has no feature named
            // "KlPart" and whose document is a part; First throws InvalidOperationException if
            // there is none. The preview is blue at transparency 0.5.
            return new GeometryViewer(
                Solidworks
                    .ActiveAssembly
                    .GetComponents(false)
                    .Where(c => c.GetFeatureByName("KlPart") == null)
                    .Where(c => c.GetModelDoc().GetDocumentType() == swDocumentTypes_e.swDocPART)
                    .First(),
                body,
                System.Drawing.Color.Blue,
                0.5);
        }

        public static GeometryViewer CreateBasicViewer(Body body, System.Drawing.Color color, double alpha)
        {
            // Uses the same component choice as the other overload, with a caller-given color and
            // transparency; alpha is clamped by the Transparency setter.
            return new GeometryViewer(
                 Solidworks
                     .ActiveAssembly
                     .GetComponents(false)
                     .Where(c => c.GetFeatureByName("KlPart") == null)
                     .Where(c => c.GetModelDoc().GetDocumentType() == swDocumentTypes_e.swDocPART)
                     .First(),
                    body,
                    color,
                    alpha);
        }
    }
}
