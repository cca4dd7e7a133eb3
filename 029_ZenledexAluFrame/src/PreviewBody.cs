/*
 * Wraps a temporary body shown as a coloured, semi-transparent preview bound to an assembly
 * component. Color and Transparency are set before Display, which shows the body once and applies
 * the transparency; SetColor can recolour it afterwards. FindPreviewBinding picks the component to
 * bind to.
 */
using System;
using System.Drawing;
using Zenledex.Core;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Params;
using Zenledex.Core.Sw;
using Zenledex.Core.Enums;

namespace Zenledex.AluFrame
{
    internal class PreviewBody
    {
        private readonly TmpBody body;
        private IComponent binding;
        internal bool Displayed { get; private set; }
        /// <summary>
        /// Must be between 0 and 1 and is only applied at the next Display; changing it later does
        /// not update a body already shown.
        /// </summary>
        internal double Transparency
        {
            get
            {
                return transparency;
            }
            set
            {
                if (value < 0 || value > 1)
                {
                    throw new ArgumentOutOfRangeException(nameof(value));
                }
                transparency = value;
            }
        }
        private double transparency = 0.333333;
        internal bool Selectable { get; set; }

        internal PreviewBody(TmpBody body)
        {
            this.body = body ?? throw new ArgumentNullException(nameof(body));
        }

        /// <summary>
        /// The body can be displayed only once. Transparency is applied after display because the
        /// colour properties are read from the shown body.
        /// </summary>
        internal void Display(IComponent binding)
        {
            if (Displayed)
            {
                throw new InvalidOperationException("The body was already displayed.");
            }
            this.binding = binding ?? throw new ArgumentNullException(nameof(binding));
            body.Display(binding, Color);
            Displayed = true;
            ColorProperties props = body.GetColorProperties();
            props.Transparent = transparency;
            body.SetColorProperties(props);
        }

        /// <summary>
        /// Hides the body only when it is bound and then drops the binding, so a second call does
        /// nothing. Displayed stays true.
        /// </summary>
        internal void Hide()
        {
            if (!(binding is null))
            {
                body.Hide(binding);
                binding = null;
            }
        }

        /// <summary>
        /// Only the RGB values of a shown body are updated; its transparency is left unchanged.
        /// </summary>
        internal void SetColor(Color color)
        {
            Color = color;

            if (Displayed)
            {
                ColorProperties props = body.GetColorProperties();

                props.Red = color.R;
                props.Green = color.G;
                props.Blue = color.B;
                body.SetColorProperties(props);
            }
        }

        /// <summary>
        /// Returns the first resolved part component that lacks the "KlAluBeam" attribute, or null
        /// when there is none. The &amp;&amp; makes GetModel run only for resolved components.
        /// </summary>
        internal static IComponent FindPreviewBinding(IAssemblyModel assembly)
        {
            foreach (IComponent comp in assembly.GetComponents(false))
            {
                bool isPart = comp.IsResolved()
                    && comp.GetModel().GetModelType() == ModelType.Part;
                bool hasAttribute = !(comp.GetAttributeByName("KlAluBeam") is null);

                if (isPart && !hasAttribute)
                {
                    return comp;
                }
            }
            return null;
        }

        /// <summary>
        /// The preview colour used until a caller sets another one.
        /// </summary>
        internal Color Color { get; set; } = Color.FromKnownColor(KnownColor.LightGreen);
    }
}
