/*
 * Extends WindInfo with the profile-file columns beyond date and wind: Top, measurement height,
 * temperature, SigmaTheta and SigmaW.
 */
namespace dorroTix.Models {
    public class ProfileFileEntry : WindInfo {
        public int Top {
            get; set;
        }

        public double MeasurementHeight {
            get; set;
        }

        public double Temperature {
            get; set;
        }

        public double SigmaTheta {
            get; set;
        }

        public double SigmaW {
            get; set;
        }
    }
}
