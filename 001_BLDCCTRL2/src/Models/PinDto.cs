/*
 * Holds three independent strings that a bound view can edit. Each setter stores its value and
 * then calls DoNotify with the matching property name. No setter checks or trims its input, so
 * null, empty or duplicate names are kept as given.
 */
using BLDC_CTRL2.Common;

namespace BLDC_CTRL2.Models
{
    /// <summary>
    /// pin脚
    /// </summary>
    public class PinDto : NotifyBase
    {
        private string pinName;
        /// <summary>
        /// 引脚名称
        /// </summary>
        public string PinName
        {
            get { return pinName; }
            set
            {
                this.pinName = value;
                this.DoNotify("PinName");
            }
        }

        private string defName;
        /// <summary>
        /// 自定义名称
        /// </summary>
        public string DefName
        {
            get { return defName; }
            set
            {
                this.defName = value;
                this.DoNotify("DefName");
            }
        }

        private string fucName;
        /// <summary>
        /// 功能
        /// </summary>
        public string FucName
        {
            get { return fucName; }
            set
            {
                this.fucName = value;
                this.DoNotify("FucName");
            }
        }


    }
}
