using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace BLDC.Tests
{
    /// <summary>
    /// The firmware templates that Generate Code loads by user control mode from BLDC_CTRL2.Module.
    /// </summary>
    public class TemplateTests
    {
        private static string Template(string mode, string file)
        {
            string folder = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "BLDC.sln")))
                folder = Path.GetDirectoryName(folder);
            return File.ReadAllText(Path.Combine(folder, "001_BLDCCTRL2", "BLDC_CTRL2.Module", mode, file));
        }

        /// <summary>
        /// PWM and ADC share the curve code: each mode's main takes the curve and looks it up from the
        /// input that its own FPPA5 declares.
        /// </summary>
        [Theory]
        [InlineData("PWM")]
        [InlineData("ADC")]
        public void CurveMainReadsTheInputOfItsMode(string mode)
        {
            string main = Template(mode, "MF324_Fan.C");
            Assert.Contains("{CurveConfig}", main);
            Match input = Regex.Match(main, @"if \((\w+) < PWM_in_curve\[0\]\)");
            Assert.True(input.Success);
            Assert.Matches(@"extern\s+uint16_t\s+" + input.Groups[1].Value + ";", Template(mode, "FPPA5.h"));
        }

        /// <summary>
        /// ADC_Read puts the result's high byte in ADC_Val$1 and its low byte in ADC_Val$0. ADC mode is
        /// served PWM's Funcdef.c (see BLDC_CTRL2.Module.csproj).
        /// </summary>
        [Theory]
        [InlineData("KEY")]
        [InlineData("PWM")]
        public void AdcReadFillsBothBytesOfAdcVal(string mode)
        {
            string funcdef = Template(mode, "Funcdef.c");
            Assert.Matches(@"ADC_Val\$1\s*=\s*adcrh;", funcdef);
            Assert.Matches(@"ADC_Val\$0\s*=\s*adcrl;", funcdef);
        }
    }
}
