namespace dorroTix.Models {
    /// <summary>
    /// A WindInfo row extended with the surface parameters of an AERMOD surface file; values are
    /// kept as read, missing-value markers included.
    /// </summary>
    public class SurfaceFileEntry : WindInfo {
        public double SensibleHeatFlux {
            get; set;
        }

        public double SurfaceFrictionVelocity {
            get; set;
        }

        public double ConvectiveVelocityScale {
            get; set;
        }

        public double ConvectiveMixingHeight {
            get; set;
        }

        public double MechanicalMixingHeight {
            get; set;
        }

        public double MoninObukhovLength {
            get; set;
        }

        /// <summary>
        /// In kelvin.
        /// </summary>
        public double SurfaceTemperature {
            get; set;
        }

        public double CloudCover {
            get; set;
        }
    }
}
