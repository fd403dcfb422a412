/*
 * One row of gear and speed text, kept in MotorParas.GearSpeed; each setter stores the value and
 * then calls DoNotify with the property name, so a bound view of that row updates without the
 * collection changing.
 */
using BLDC_CTRL2.Common;

namespace BLDC_CTRL2.Models
{
    public class KeySpd : NotifyBase
    {
        #region Properties
        private string gear;
        public string Gear
        {
            get
            {
                return gear;
            }
            set
            {
                this.gear = value;
                this.DoNotify("Gear");
            }
        }

        private string speed;
        public string Speed
        {
            get
            {
                return speed;
            }
            set
            {
                this.speed = value;
                this.DoNotify("Speed");
            }
        }
        #endregion
    }
}
