using VelriVan;
using System;
using Zenledex.Core.Numerics;
using Zenledex.Database.StdParts;
using Zenledex.Part.Equivalence;
using Zenledex.Part.StdParts;
using Zenledex.Database;
using Zenledex.Part.NewBeam;

namespace Zenledex.Part
{
    /// <summary>
    /// The usual configuration of the library
    /// </summary>
    public static class PartSettings
    {
        private static (Vector xAxis, Vector yAxis, Vector zAxis) coordinates = (Vector.UnitX, Vector.UnitY, Vector.UnitZ);

        /// <summary>
        /// The coordinate system used for <see cref="Part"/>s
        /// </summary>
        public static (Vector xAxis, Vector yAxis, Vector zAxis) Coordinates
        {
            get => coordinates;
            set
            {
                // Each axis must be a unit vector, within the rough tolerance of EqualsRoughly.
                if (!(value.xAxis.LengthSquared().EqualsRoughly(1) &&
                      value.yAxis.LengthSquared().EqualsRoughly(1) &&
                      value.zAxis.LengthSquared().EqualsRoughly(1))) throw new ArgumentOutOfRangeException(nameof(value));

                // For unit axes, z · (x × y) is 1 only when z is the third axis of a right-handed
                // orthonormal set, for example (1,0,0), (0,1,0), (0,0,1).
                var cross = value.xAxis.Cross(value.yAxis);
                if(!value.zAxis.Dot(cross).EqualsRoughly(1)) throw new ArgumentException(
                    "The given vectors do not form a right-handed coordinate system.");

                // Stored only after both checks pass, so a rejected value leaves the previous
                // system in place.
                coordinates = value;
            }
        }

        /// <summary>
        /// If <see cref="Part"/>s have a virtual <see cref="ModelDoc"/>
        /// </summary>
        public static bool MakeComponentsVirtual { get; set; } = true;

        /// <summary>
        /// If <see cref="Assembly"/>s have weldment properties
        /// </summary>
        public static bool WeldmentAssemblies { get; set; } = true;

        /// <summary>
        /// If <see cref="Plate"/>s are converted to sheets after their creation
        /// </summary>
        public static bool AutoConvertToSheet { get; set; } = false;
        public static BoltWrapper InjectedBoltWrapper { get; set; }

        /// <summary>
        /// If a progress bar should be shown in the <see cref="PartTemplateEqualityComparer"/>.
        /// </summary>
        public static bool ShowProgressBarForEqualPartDetection { get; set; } = true;


        public static EqDetectionAccuracy EqDetectionAccuracy { get; set; } = EqDetectionAccuracy.AdvancedGeometric;

        /// <summary>
        /// The method that is used to determine if and how a standard part should be integrated in the assembly
        /// </summary>
        public static StdParts.StandardPartMethod StandardPartMethod
        {
            get => standardPartMethod;
            set
            {
                // Rejects casts of integers that are not named members of the enum.
                if (!Enum.IsDefined(typeof(StandardPartMethod), value)) throw new ArgumentOutOfRangeException(nameof(value));
                standardPartMethod = value;
            }
        }

        /// <summary>
        /// Injected by external tool
        /// </summary>
        public static StdPartDb InjectedPartDatabase { get; set; }

        /// <summary>
        ///Database injected by external tool
        /// </summary>
        public static NewConnection InjectedDatabase { get; set; }

        /// <summary>
        /// Starts as the enum's default value until the setter is called.
        /// </summary>
        private static StandardPartMethod standardPartMethod;

        /// <summary>
        /// <see cref="EqDetectionAccuracy"/> used for detecting duplicates of <see cref="WeldedComponentAssembly"/>s
        /// </summary>

        public static WcaEqAccuracy WcaEqAccuracy { get; set; } = WcaEqAccuracy.Simple;
        public static bool SaveDocumentOnCreation = false;
        public static bool CheckReferencesOnCreate = false;
    }
}
