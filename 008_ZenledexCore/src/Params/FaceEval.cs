using System;
using System.Collections.Generic;
using System.Linq;

using Zenledex.Core.Enums;
using Zenledex.Core.ModelObjects;
using Zenledex.Core.Numerics;

namespace Zenledex.Core.Params {
    /// <summary>
    /// The parameters for evaluating points on simple faces with infinite surface (<see cref="ObjectType.ConeFace"/>, <see cref="ObjectType.CylinderFace"/>, <see cref="ObjectType.PlaneFace"/>,
    /// <see cref="ObjectType.SphereFace"/> and <see cref="ObjectType.TorusFace"/>).
    /// </summary>
    public class FaceEval : IFaceEval {
        #region Static Fields
        /// <summary>
        /// Supported object type (for validation in the constructor)
        /// </summary>
        private static readonly IReadOnlyCollection<ObjectType> validTypes = new ObjectType[] {
            ObjectType.ConeFace,
            ObjectType.CylinderFace,
            ObjectType.PlaneFace,
            ObjectType.SphereFace,
            ObjectType.TorusFace
        };
        #endregion

        #region Member Fields
        private readonly ObjectType type;
        private readonly FaceEvalBounds bounds;
        private readonly IEnumerable<FaceEvalParam> parameters;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="type">The type of face that these parameters should be matched against.</param>
        /// <param name="bounds">The u and v parameterization bounds for the face. Within the bounds the face will have a continius first and second derivative.
        /// This value is used to ensure that it is the same face in the same orientation.</param>
        /// <param name="parameters">At least one or more params consisting of u, v with their respective point, and normal vector.</param>
        public FaceEval(ObjectType type, FaceEvalBounds bounds, IEnumerable<FaceEvalParam> parameters) {
            // All fields are assigned before validation, but any failed check throws, so no
            // half-built instance ever reaches the caller.
            this.type = type;
            this.bounds = bounds ?? throw new ArgumentNullException(nameof(bounds));
            // The collection is stored by reference, not copied, so later changes made by the
            // caller through the same reference are seen by Matches.
            this.parameters = parameters ?? throw new ArgumentNullException(nameof(parameters));

            // Only the five infinite simple surface types listed in validTypes are accepted, and
            // any other ObjectType throws here.
            if(!validTypes.Contains(type))
                throw new ArgumentOutOfRangeException(nameof(type));
            // Null elements are rejected up front so that Matches can read param.U and param.V
            // without a null check. An empty collection is still accepted.
            if(parameters.Any(p => p == null))
                throw new ArgumentException("The collection contains NULL elements.");
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Checks if the eval values match with a specified face.
        /// </summary>
        /// <param name="face">The face to check the evaluation against.</param>
        /// <returns><c>true</c> if the specified face matches its type, evaluation bounds and evaluation parameters.</returns>
        public bool Matches(IFace face) {
            // Checks run from cheapest to most expensive: type first, then bounds, then one
            // evaluation per sample, and the method returns false at the first mismatch.
            if(face == null)
                throw new ArgumentNullException(nameof(face));

            if(face.GetObjectType() != type)
                return false;

            var faceBounds = face.GetBounds();
            // Comparing bounds first rules out the same surface with a different parameterization,
            // where the same u and v would give other points.
            if(!bounds.EqualsRoughly(faceBounds))
                return false;

            // If the parameter collection is empty, the loop body never runs and the face matches
            // on type and bounds alone.
            foreach(var param in parameters) {
                var (point, normal) = face.Evaluate(param.U, param.V);

                // Both the point and the normal must match, so a face with the same shape but the
                // opposite orientation fails on the normal.
                var valid = CoreMath.EqualsRoughly(param.Point, point) && CoreMath.EqualsRoughly(param.Normal, normal);
                if(!valid)
                    return false;
            }

            return true;
        }
        #endregion
    }

    /// <summary>
    /// Parameter bounds for a face. Within these bounds the face will have a continius first and second derivative.
    /// </summary>
    public class FaceEvalBounds {
        /// <summary>
        /// The u minimum parameter.
        /// </summary>
        public double UMin { get; }

        /// <summary>
        /// The u maximum parameter.
        /// </summary>
        public double UMax { get; }

        /// <summary>
        /// The v minimum parameter.
        /// </summary>
        public double VMin { get; }

        /// <summary>
        /// The v maximum parameter.
        /// </summary>
        public double VMax { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="uMin">The u minimum parameter.</param>
        /// <param name="uMax">The u maximum parameter.</param>
        /// <param name="vMin">The v minimum parameter.</param>
        /// <param name="vMax">The v maximum parameter.</param>
        public FaceEvalBounds(double uMin, double uMax, double vMin, double vMax) {
            // Values are stored before they are validated, but invalid input throws, so no bad
            // instance escapes the constructor.
            UMin = uMin;
            UMax = uMax;
            VMin = vMin;
            VMax = vMax;

            // Equal minimum and maximum also throw, so each range must have a positive width. For
            // example, UMin 0 with UMax 0 is rejected.
            if(uMin >= uMax)
                throw new ArgumentException("The minimum U parameter is larger than the maximum U parameter.");
            if(vMin >= vMax)
                throw new ArgumentException("The minimum V parameter is larger than the maximum V parameter.");
        }

        /// <summary>
        /// Returns if two bounds are roughly equal to another.
        /// </summary>
        /// <param name="otherBounds">The other object.</param>
        /// <returns><code>true</code> if the objects are roughly or absolutely equal, otherwise <code>false</code>.</returns>
        public bool EqualsRoughly(FaceEvalBounds otherBounds) {
            // A null other bounds never matches and never throws, which is why FaceEval.Matches
            // can pass in whatever GetBounds returns.
            if(otherBounds == null)
                return false;

            return CoreMath.EqualsRoughly(UMin, otherBounds.UMin) && CoreMath.EqualsRoughly(UMax, otherBounds.UMax)
                && CoreMath.EqualsRoughly(VMin, otherBounds.VMin) && CoreMath.EqualsRoughly(VMax, otherBounds.VMax);
        }
    }

    /// <summary>
    /// Parameters for evaluating a point on a face.
    /// </summary>
    public class FaceEvalParam {
        /// <summary>
        /// The u parameter.
        /// </summary>
        public double U { get; }

        /// <summary>
        /// The v parameter.
        /// </summary>
        public double V { get; }

        /// <summary>
        /// The specified point to match.
        /// </summary>
        public Point Point { get; }

        /// <summary>
        /// The specified normal vector to match.
        /// </summary>
        public Vector Normal { get; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="u">The u parameter.</param>
        /// <param name="v">The v parameter.</param>
        /// <param name="point">The specified point to match.</param>
        /// <param name="normal">The specified normal vector to match.</param>
        public FaceEvalParam(double u, double v, Point point, Vector normal) {
            // No validation happens here, so point and normal are stored as given.
            U = u;
            V = v;
            Point = point;
            Normal = normal;
        }
    }
}
