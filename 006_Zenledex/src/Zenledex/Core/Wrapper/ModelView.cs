/*
 * Wraps a SolidWorks model view to switch graphics updating on or off and to force a redraw; the
 * shared static converter produces instances of it.
 */
using Zenledex.Core.Numerics;
using Zenledex.Core.Wrapper.Base;

namespace Zenledex.Core.Wrapper
{
	public sealed class ModelView : IWrapper, IHasConverter<ModelView>
	{
		#region IWrapper impl

		object IWrapper.Data
		{
			get => SwModelView;
			set => SwModelView = (SolidWorks.Interop.sldworks.ModelView)value;
		}

		IConverter<ModelView> IHasConverter<ModelView>.GetConverter()
		{
			return Converter;
		}

		#endregion

		public SolidWorks.Interop.sldworks.ModelView SwModelView { get; private set; }

		/// <summary>
		/// Returns the previous setting so a caller can restore it later. Turning updates on also
		/// triggers a full redraw; turning them off redraws nothing.
		/// </summary>
		public bool EnableGraphicsUpdate(bool enable)
		{
			var oldValue = SwModelView.EnableGraphicsUpdate;
			SwModelView.EnableGraphicsUpdate = enable;

			if (enable)
				RedrawFull();

			return oldValue;
		}

		public void RedrawFull()
		{
			SwModelView.GraphicsRedraw((object)null);
		}

		internal static IConverter<ModelView> Converter { get; } = new WrapperConverter<SolidWorks.Interop.sldworks.ModelView, ModelView>();
	}
}
