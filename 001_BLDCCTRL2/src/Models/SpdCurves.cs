/*
 * One row of InSeries and RpmTarget text, kept in MotorParas.SpdCurvesList. Both setters store the
 * value first and then call DoNotify with the property's name, so edits to a row reach its bound
 * view without replacing the collection.
 */
using BLDC_CTRL2.Common;

namespace BLDC_CTRL2.Models
{
    public class SpdCurves : NotifyBase
    {
        #region Properties

        private string inSeries;
        public string InSeries
        {
            get
            {
                return inSeries;
            }
            set
            {
                this.inSeries = value;
                this.DoNotify("InSeries");
            }
        }

        private string rpmTarget;
        public string RpmTarget
        {
            get
            {
                return rpmTarget;
            }
            set
            {
                this.rpmTarget = value;
                this.DoNotify("RpmTarget");
            }
        }
        #endregion
    }
}
