using BLDC_CTRL2.Models;
using System.Collections.Generic;

namespace BLDC_CTRL2.Common
{
    /// <summary>
    /// MF324的封装引脚
    /// </summary>
    public class MF324PinHelper
    {
        /// <summary>
        /// SOP16 pin order, pin 1 first. QFN16 is the same ring started six pins later.
        /// </summary>
        private static readonly string[] Sop16 =
        {
            "PB3", "PB4", "PB5", "PA3", "PA4", "PA7", "PA0", "PA1",
            "PA2", "PB0", "GND", "VDD", "PA6", "PA5", "PB1", "PB2"
        };

        /// <summary>
        /// Fixed functions: high-side and low-side PWM, the back-EMF inputs and current limit.
        /// </summary>
        private static readonly Dictionary<string, string> Functions = new Dictionary<string, string>
        {
            { "PB3", "AH" }, { "PB4", "BH" }, { "PB5", "CH" },
            { "PB0", "AL" }, { "PB1", "BL" }, { "PB2", "CL" },
            { "PA0", "U" }, { "PA1", "V" }, { "PA2", "W" },
            { "PA7", "LC" }
        };

        /// <summary>
        /// Returns new pin objects in package order on every call, since DrawPackage writes into them.
        /// </summary>
        public List<PinDto> GetPins(string chip, string package)
        {
            var pins = new List<PinDto>();
            if (chip != "MF324")
                return pins;

            int start;
            if (package == "SOP16")
                start = 0;
            else if (package == "QFN16")
                start = 6;
            else
                return pins;

            for (int i = 0; i < Sop16.Length; i++)
            {
                string name = Sop16[(start + i) % Sop16.Length];
                pins.Add(new PinDto()
                {
                    PinName = name,
                    FucName = Functions.ContainsKey(name) ? Functions[name] : "",
                    DefName = ""
                });
            }
            return pins;
        }
    }
}
