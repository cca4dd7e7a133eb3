using System;

namespace Zenledex.Core.Params {
    /// <summary>
    /// Class for storing rendering setting for <see cref="IConfiguration"/>
    /// </summary>
    public class ColorProperties {
        #region Public Properties
        /// <summary>
        /// Emission of the color (<0.0 - 1.0>)
        /// </summary>
        public double Emission {
            // Emission accepts the closed range 0.0 to 1.0, so both ends are valid, for example
            // 0.0 for none and 1.0 for full.
            get => emission;
            set {
                // A value outside the range throws and leaves the stored emission unchanged,
                // because the check runs before the assignment.
                if(value < 0.0 || value > 1.0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                emission = value;
            }
        }

        /// <summary>
        /// Transparency of the color (<0.0 - 1.0>)
        /// </summary>
        public double Transparent {
            get => transparent;
            set {
                // Transparency uses the same closed 0.0 to 1.0 range as emission, so 0.0 and 1.0
                // are both accepted.
                if(value < 0.0 || value > 1.0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                transparent = value;
            }
        }

        /// <summary>
        /// Shine of the color (>0.0 - 1.0>)
        /// </summary>
        public double ReflectShiny {
            get => reflectShiny;
            set {
                // The lower bound is 0.000001 rather than 0.0, so zero is rejected while any tiny
                // positive value such as 0.000001 is accepted.
                if(value < 0.000001 || value > 1.0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                reflectShiny = value;
            }
        }

        /// <summary>
        /// Specular reflection of the color (>0.0 - 1.0>). Also known as shininess.
        /// </summary>
        public double ReflectSpecular {
            get => reflectSpecular;
            set {
                // Specular reflection follows the same rule as shine: zero and anything below
                // 0.000001 throw, and 1.0 is the upper limit.
                if(value < 0.000001 || value > 1.0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                reflectSpecular = value;
            }
        }

        /// <summary>
        /// Diffusion of the color (>0.0 - 1.0>)
        /// </summary>
        public double ReflectDiffuse {
            get => reflectDiffuse;
            set {
                // Diffusion also excludes zero through the 0.000001 lower bound.
                if(value < 0.000001 || value > 1.0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                reflectDiffuse = value;
            }
        }

        /// <summary>
        /// Ambience of the color (<0.0 - 1.0>)
        /// </summary>
        public double Ambient {
            get => ambient;
            set {
                // Ambience accepts the closed range 0.0 to 1.0.
                if(value < 0.0 || value > 1.0)
                    throw new ArgumentOutOfRangeException(nameof(value));
                ambient = value;
            }
        }

        /// <summary>
        /// Red value of the color (0 - 255). In combination with green and blue, this results in the final color.
        /// </summary>
        public byte Red { get; set; }

        /// <summary>
        /// Green value of the color (0 - 255). In combination with red and blue, this results in the final color.
        /// </summary>
        public byte Green { get; set; }

        /// <summary>
        /// Blue value of the color (0 - 255). In combination with red and green, this results in the final color.
        /// </summary>
        public byte Blue { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns a detached copy of the <see cref="ColorProperties"/>.
        /// </summary>
        public ColorProperties GetCopy() => new ColorProperties {
            Emission = emission,
            Transparent = transparent,
            ReflectShiny = reflectShiny,
            ReflectSpecular = reflectSpecular,
            ReflectDiffuse = reflectDiffuse,
            Ambient = ambient,
            Red = Red,
            Green = Green,
            Blue = Blue
        };
        #endregion

        #region Member Variables
        /// <summary>
        /// Fields without an initializer start at 0.0, which the 0.0 to 1.0 setters accept.
        /// </summary>
        private double ambient;
        private double transparent;
        /// <summary>
        /// The three reflect fields start at 1 because their setters reject 0.0, so GetCopy can
        /// always pass them back through the setters without throwing.
        /// </summary>
        private double reflectDiffuse = 1;
        private double emission;
        private double reflectSpecular = 1;
        private double reflectShiny = 1;
        #endregion
    }
}
