using Zenledex.Core.Enums;
using Zenledex.Core.Exceptions;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;
using Zenledex.Core.Params;
using Zenledex.Core.Sw.Internal;
using Zenledex.Core.Sw.Resources;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using Point = Zenledex.Core.Numerics.Point;

namespace Zenledex.Core.Sw
{
	/// <summary>
	/// Represents a body that exists in memory but not in the file.
	/// </summary>
	/// <remarks>
	/// Temporary bodies are visible only within an assembly. They are not visible outside of the assembly in which they are created.
	/// </remarks>
	public class TmpBody
	{
		internal Body2 ApiBody { get; }
		internal SwInstance SwInstance { get; }

		internal TmpBody(Body2 apiBody, SwInstance swInstance)
		{
			ApiBody = apiBody ?? throw new ArgumentNullException(nameof(apiBody));
			SwInstance = swInstance ?? throw new ArgumentNullException(nameof(swInstance));

			// The constructor rejects non-temporary bodies, so every TmpBody wraps a temporary
			// body.
			try
			{
				if (apiBody.IsTemporaryBody() == false)
				{
					throw new ArgumentException(InternalStrings.BodyNotTmpBody);
				}
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Gets the color and diffuse lighting properties for this temporary body.
		/// </summary>
		/// <returns>The color and diffuse lighting properties of this temporary body.</returns>
		/// <remarks>
		/// The body properties <seealso cref="ColorProperties.Ambient"/>, <seealso cref="ColorProperties.ReflectDiffuse"/>, <seealso cref="ColorProperties.ReflectSpecular"/>, <seealso cref="ColorProperties.ReflectShiny"/>, <seealso cref="ColorProperties.Transparent"/>, and <seealso cref="ColorProperties.Emission"/> are not supported.
		/// Their values are returned as 0.
		/// </remarks>
		public ColorProperties GetColorProperties()
		{
			try
			{
				double[] apiColorProps = ApiBody.MaterialPropertyValues2;
				// The API returns nine values: RGB in 0..1 followed by six lighting values; any
				// other length is treated as a failed call.
				if (apiColorProps == null || apiColorProps.Length != 9)
				{
					throw new CadCallException(ApiBody.GetFullMemberName(nameof(Body2.MaterialPropertyValues2)));
				}

				ColorProperties colorProperties = new ColorProperties
				{
					Red = (byte)(apiColorProps[0] * 255),
					Green = (byte)(apiColorProps[1] * 255),
					Blue = (byte)(apiColorProps[2] * 255),
					Ambient = apiColorProps[3],
					ReflectDiffuse = apiColorProps[4],
					ReflectSpecular = apiColorProps[5],
					ReflectShiny = apiColorProps[6],
					Transparent = apiColorProps[7],
					Emission = apiColorProps[8]
				};
				return colorProperties;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Sets the color and diffuse lighting properties of this temporary body.
		/// </summary>
		/// <param name="colorProperties">The color and diffuse lighting properties of this temporary body.</param>
		/// <remarks>
		/// The body properties <seealso cref="ColorProperties.Ambient"/>, <seealso cref="ColorProperties.ReflectDiffuse"/>, <seealso cref="ColorProperties.ReflectSpecular"/>, <seealso cref="ColorProperties.ReflectShiny"/>, <seealso cref="ColorProperties.Transparent"/>, and <seealso cref="ColorProperties.Emission"/> are not supported.
		/// Their values are ignored.
		/// </remarks>
		public void SetColorProperties(ColorProperties colorProperties)
		{
			if (colorProperties == default) { throw new ArgumentNullException(nameof(colorProperties)); }
			double[] apiColorProps = new double[9]
			{
				colorProperties.Red / 255d,
				colorProperties.Green / 255d,
				colorProperties.Blue / 255d,
				colorProperties.Ambient,
				colorProperties.ReflectDiffuse,
				colorProperties.ReflectSpecular,
				colorProperties.ReflectShiny,
				colorProperties.Transparent,
				colorProperties.Emission
			};
			try
			{
				ApiBody.MaterialPropertyValues2 = apiColorProps;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Transforms this temporary body.
		/// </summary>
		/// <param name="matrix">The matrix to be applied in order to transform the temporary body.</param>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="CadInteropException"/>
		public void ApplyTransformation(Matrix matrix)
		{
			// The matrix is converted before the try block, so conversion failures are not wrapped
			// as CadInteropException.
			SwMatrix swMatrix = new SwMatrix(matrix);
			MathTransform apiMatrix = swMatrix.GetApiMatrix(SwInstance.ApiMathUtility);
			try
			{
				if (ApiBody.ApplyTransform(apiMatrix) == false)
				{
					throw new CadCallException(ApiBody.GetFullMemberName(nameof(Body2.ApplyTransform)));
				}
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Displays this temporary body.
		/// </summary>
		/// <param name="component">The component in which to display this temporary body.</param>
		/// <param name="color">The color of the temporary body.</param>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="CadInteropException"/>
		/// <exception cref="CadCallException"/>
		/// <remarks>
		/// This temporary body will be transformed by the root transformation of <paramref name="component"/>.
		/// </remarks>
		public void Display(IComponent component, Color color)
		{
			if (component == default) { throw new ArgumentNullException(nameof(component)); }
			// Colour is packed little-endian as R, G, B with a zero high byte, so red 255 gives
			// 0x000000FF.
			int apiColor = BitConverter.ToInt32(new byte[] { color.R, color.G, color.B, 0 }, 0);
			const swTempBodySelectOptions_e tempBodySelectOption = swTempBodySelectOptions_e.swTempBodySelectOptionNone;
			Component swComp = (Component)component;
			// For a non-root component the body is first moved by the inverse of the component
			// transform, offsetting the transform Display3 applies; this permanently changes this
			// body.
			if (swComp.IsRoot() == false)
			{
				ApplyTransformation(swComp.GetTransform().Invert());
			}
			try
			{
				int resInt = ApiBody.Display3(swComp.ApiComponent, apiColor, (int)tempBodySelectOption);
				string swErrText;
				switch (resInt)
				{
					case (int)swDisplayBodyError_e.swDisplayBodyError_NoError:
						{
							return;
						}
					case (int)swDisplayBodyError_e.swDisplayBodyError_NoBody:
						{
							swErrText = InternalStrings.BodyDisplayNoBody;
							break;
						}
					case (int)swDisplayBodyError_e.swDisplayBodyError_InvalidComponent:
						{
							swErrText = InternalStrings.BodyDisplayInvalidComponent;
							break;
						}
					case (int)swDisplayBodyError_e.swDisplayBodyError_NoPart:
						{
							swErrText = InternalStrings.BodyDisplayNoPart;
							break;
						}
					default:
						{
							swErrText = InternalStrings.UndefinedError;
							break;
						}
				}
				// Every result other than NoError ends here with a message chosen from the error
				// code.
				throw new CadCallException(ApiBody.GetFullMemberName(nameof(Body2.Display3)), swErrText);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Hides this temporary body.
		/// </summary>
		/// <param name="component">The component in which to hide this temporary body.</param>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="CadInteropException"/>
		public void Hide(IComponent component)
		{
			if (component == default) { throw new ArgumentNullException(nameof(component)); }
			Component swComp = (Component)component;
			try
			{
				ApiBody.Hide(swComp.ApiComponent);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Merge volume of this temporary body with that of <paramref name="toolBody"/>.
		/// </summary>
		/// <param name="toolBody">The temporary body whose volume is merging this temporary body.</param>
		/// <returns>A new array of <see cref="TmpBody"/> that represents the unique volume of this temporary body and the one of <paramref name="toolBody"/>. If the operation is not possible (body not overlapping for example), an empty array will be returned.</returns>
		/// <exception cref="ArgumentException"/>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="CadInteropException"/>
		/// <exception cref="InvalidOperationException"/>
		public TmpBody[] Merge(TmpBody toolBody)
		{
			if (toolBody == default) { throw new ArgumentNullException(nameof(toolBody)); }
			try
			{
				// Both bodies are copied so Operations2 leaves the originals untouched.
				Body2 swTmpBodyCopy = ApiBody.Copy();
				if (swTmpBodyCopy == default)
				{
					throw new CadCallException(ApiBody.GetFullMemberName(nameof(Body2.Copy)));
				}

				// A copy reporting check errors fails fast: this body gives
				// InvalidOperationException, the tool body gives ArgumentException.
				if (swTmpBodyCopy.Check3.Count != 0)
				{
					throw new InvalidOperationException("The temporary body has errors.");
				}

				Body2 swToolBodyCopy = toolBody.ApiBody.Copy();
				if (swToolBodyCopy == default)
				{
					throw new CadCallException(toolBody.ApiBody.GetFullMemberName(nameof(Body2.Copy)));
				}

				if (swToolBodyCopy.Check3.Count != 0)
				{
					throw new ArgumentException("The temporary tool body has errors.");
				}

				object resObj = swTmpBodyCopy.Operations2((int)swBodyOperationType_e.SWBODYADD, swToolBodyCopy, out int swResInt);
				swBodyOperationError_e swRes = (swBodyOperationError_e)swResInt;
				// As in Cut, non-manifold and boolean failures are treated as "no result" and return
				// an empty array; every other non-success result of the union throws.
				if (swRes == swBodyOperationError_e.swBodyOperationNonManifold || swRes == swBodyOperationError_e.swBodyOperationBooleanFail)
				{
					return Array.Empty<TmpBody>();
				}
				if (swRes != swBodyOperationError_e.swBodyOperationNoError)
				{
					throw new CadCallException(nameof(ApiBody.Operations2), swRes.ToString());
				}

				// A null or non-array result gives an empty array rather than null.
				TmpBody[] resBodies = (resObj as object[])?.Select(b => (Body2)b).Select(b => new TmpBody(b, SwInstance)).ToArray();
				return resBodies ?? Array.Empty<TmpBody>();
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Remove from the volume of this temporary body the volume of <paramref name="toolBody"/>.
		/// </summary>
		/// <param name="toolBody">The temporary body to be removed from this temporary body.</param>
		/// <returns>A new array of <see cref="TmpBody"/> that represents the volume of this temporary body minus the one of <paramref name="toolBody"/>. If the operation is not possible (this temporary body and <paramref name="toolBody"/> are completely overlapping for example), an empty array will be returned.</returns>
		/// <exception cref="ArgumentException"/>
		/// <exception cref="ArgumentNullException"/>
		/// <exception cref="CadInteropException"/>
		/// <exception cref="InvalidOperationException"/>
		public TmpBody[] Cut(TmpBody toolBody)
		{
			if (toolBody == default) { throw new ArgumentNullException(nameof(toolBody)); }
			try
			{
				Body2 swTmpBodyCopy = ApiBody.Copy();
				if (swTmpBodyCopy == default)
				{
					throw new CadCallException(ApiBody.GetFullMemberName(nameof(Body2.Copy)));
				}

				if (swTmpBodyCopy.Check3.Count != 0)
				{
					throw new InvalidOperationException("The temporary body has errors.");
				}

				Body2 swToolBodyCopy = toolBody.ApiBody.Copy();
				if (swToolBodyCopy == default)
				{
					throw new CadCallException(toolBody.ApiBody.GetFullMemberName(nameof(Body2.Copy)));
				}

				if (swToolBodyCopy.Check3.Count != 0)
				{
					throw new ArgumentException("The temporary tool body has errors.");
				}

				object resObj = swTmpBodyCopy.Operations2((int)swBodyOperationType_e.SWBODYCUT, swToolBodyCopy, out int swResInt);
				swBodyOperationError_e swRes = (swBodyOperationError_e)swResInt;
				// Non-manifold and boolean failures are treated as "no result" and return an empty
				// array instead of throwing.
				if (swRes == swBodyOperationError_e.swBodyOperationNonManifold || swRes == swBodyOperationError_e.swBodyOperationBooleanFail)
				{
					return Array.Empty<TmpBody>();
				}
				if (swRes != swBodyOperationError_e.swBodyOperationNoError)
				{
					throw new CadCallException(swTmpBodyCopy.GetFullMemberName(nameof(Body2.Operations2)), swRes.ToString());
				}

				TmpBody[] resBodies = (resObj as object[])?.Select(b => (Body2)b).Select(b => new TmpBody(b, SwInstance)).ToArray();
				return resBodies ?? Array.Empty<TmpBody>();
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Retrieves a transformation matrix between this temporary body and <paramref name="otherBody"/>.
		/// </summary>
		/// <param name="otherBody">The temporary body to compare to.</param>
		/// <returns>The transformation that defines the position of <paramref name="otherBody"/> so that it is coincident to this temporary body, or <see langword="null"/> if these temporary bodies are not coincident.</returns>
		public Matrix? GetCoincidenceTransform(TmpBody otherBody)
		{
			if (otherBody == null) { throw new ArgumentNullException(nameof(otherBody)); }
			try
			{
				// False means the bodies are not coincident, which is reported as null rather than
				// an error.
				if (ApiBody.GetCoincidenceTransform2(otherBody.ApiBody, out MathTransform apiMat))
				{
					SwMatrix swMat = new SwMatrix(apiMat);
					return swMat.Matrix;
				}
				return null;
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Gets an identical copy of this temporary body on the model context.
		/// </summary>
		/// <returns>The copy of the temporary body.</returns>
		public TmpBody GetCopy()
		{
			try
			{
				Body2 copyBody = ApiBody.Copy();
				if (copyBody == default)
				{
					throw new CadCallException(ApiBody.GetFullMemberName(nameof(Body2.Copy)));
				}
				return new TmpBody(copyBody, SwInstance);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}

		/// <summary>
		/// Gets the extreme point of this temporary body with respect to <paramref name="direction"/>.
		/// </summary>
		/// <returns>The extreme point of the temporary body.</returns>
		public Point GetExtremePoint(Vector direction)
		{
			// Directions shorter than 1e-6 are rejected before normalizing, which would otherwise
			// divide by nearly zero.
			if (direction.Length() < 0.000001d) { throw new ArgumentException("The direction is 0.", nameof(direction)); }
			Vector normDireciton = direction.Normalize();
			try
			{
				if (ApiBody.GetExtremePoint(normDireciton.X, normDireciton.Y, normDireciton.Z, out double X, out double Y, out double Z) == false)
				{
					throw new CadCallException(ApiBody.GetFullMemberName(nameof(Body2.GetExtremePoint)));
				}
				return new Point(X, Y, Z);
			}
			catch (ExternalException ex)
			{
				throw new CadInteropException(ex);
			}
		}
	}
}
