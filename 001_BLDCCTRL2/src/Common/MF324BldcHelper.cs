/*
 * Supplies the MF324 options for the configuration screens. GetPackages names the packages a chip
 * offers. GetMotorArgs builds one MotorParas holding every option list and its default value, and
 * calls the three Get…CtrlArgs methods for the key gears, curve pins and speed curve. Those calls
 * come after SpdCtrlMode and UserCtrlMode are set, so their results match those defaults. The
 * three methods are public, so the same defaults can also be rebuilt for another mode on their
 * own.
 */
using BLDC_CTRL2.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BLDC_CTRL2.Common
{
    /// <summary>
    /// MF324的封装、默认参数与可选列表。每次调用都返回新对象。
    /// </summary>
    public class MF324BldcHelper
    {
        /// <summary>
        /// The pins free for user functions: PA3 to PA6, and PA7 too where an analog input will do.
        /// </summary>
        private static readonly string[] IoPins = { "PA3", "PA4", "PA5", "PA6" };
        /// <summary>
        /// Adds PA7 to the IoPins set. It feeds the ISense pin list and the curve pins in ADC mode.
        /// </summary>
        private static readonly string[] AdcPins = { "PA3", "PA4", "PA5", "PA6", "PA7" };

        /// <summary>
        /// Only the exact, case-sensitive string "MF324" yields packages; any other chip, or null,
        /// gives an empty list.
        /// </summary>
        public List<string> GetPackages(string chip)
        {
            var packages = new List<string>();
            if (chip == "MF324")
            {
                packages.Add("SOP16");
                packages.Add("QFN16");
            }
            return packages;
        }

        /// <summary>
        /// Every value is a display string taken from, or typed like, the option lists beside it.
        /// The exceptions are the booleans, GearNumList and GearNum.
        /// </summary>
        public MotorParas GetMotorArgs(string chip, string package)
        {
            var paras = new MotorParas();

            //系统参数
            paras.SysFreqList.AddRange(new[] { "4MHZ", "8MHZ" });
            paras.SysFreq = "8MHZ";
            paras.PwmFreq = "20000";
            paras.CptPwm = false;
            paras.DeadTime = "500";
            paras.MosCtrlList.AddRange(new[] { "High Side PWM", "Low Side PWM" });
            // Takes the first option, "High Side PWM", so the default always matches an entry in
            // the list.
            paras.MosCtrl = paras.MosCtrlList[0];
            paras.PwmHighSideOutputList.AddRange(new[] { "BUFFERED", "INVERTED" });
            paras.PwmHighSideOutput = "BUFFERED";
            paras.PwmLowSideOutputList.AddRange(new[] { "BUFFERED", "INVERTED" });
            paras.PwmLowSideOutput = "BUFFERED";
            paras.BemfDetcModeList.AddRange(new[] { "PWM_OFF_DECT", "PWM_ON_DECT" });
            paras.BemfDetcMode = "PWM_OFF_DECT";
            paras.BemfDetcGlitchList.AddRange(new[] { "ZCP_Dis", "ZCP_1us", "ZCP_2us", "ZCP_4us", "ZCP_8us", "ZCP_16us" });
            paras.BemfDetcGlitch = "ZCP_2us";
            paras.DelayComAngleList.AddRange(new[] { "0 deg", "4 deg", "8 deg", "15 deg", "30 deg" });
            paras.DelayComAngle = paras.DelayComAngleList[0];
            paras.DemagnetizationTimeList.AddRange(new[] { "7.5 deg", "15 deg", "30 deg" });
            paras.DemagnetizationTime = paras.DemagnetizationTimeList[0];
            paras.MaxVbemfTime = "20000";
            paras.MinVbemfTime = "100";

            //转向
            paras.DirectionList.AddRange(new[] { "CW", "CCW", "BIDIRECT" });
            paras.Direction = "CW";
            paras.DirectionIOList.AddRange(IoPins);
            // Pin choices start empty. Only CurveIO is later set, from DefTable.
            paras.DirectionIO = "";
            paras.DirectionTime = "1";

            //启动与保护
            paras.SoftStartDuty = "10";
            paras.SoftEndDuty = "30";
            paras.SoftStartDelay = "500";
            paras.LockTime = "500";
            paras.IsBrake = false;
            paras.BrakeTime = "1";
            paras.FanResetTime = "3";
            paras.FanResetNum = "10";
            paras.SpdCtrlModeList.AddRange(new[] { "OPENLOOP", "CLOSELOOP" });
            paras.SpdCtrlMode = "OPENLOOP";
            paras.FanTestEnable = false;
            paras.FanTestResetTime = "1000";
            paras.StartAgainstWind = false;
            paras.StartPowerPreventRecoil = false;
            paras.SpdCtrlDelay = "100";
            paras.MotorPoles = "4";
            // This list is replaced rather than appended to and offers the single option
            // SENSORLESS.
            paras.MotorCtrlModeList = new List<string> { "SENSORLESS" };
            paras.MotorCtrlMode = "SENSORLESS";
            paras.LcProtect = false;
            paras.LcThreshold = "100";
            paras.LcDeGlitchList.AddRange(new[] { "LC_Dis", "LC_1us", "LC_2us", "LC_4us", "LC_8us" });
            paras.LcDeGlitch = "LC_2us";
            paras.RefVolList.AddRange(new[] { "VDD", "BG 1.2V" });
            paras.RefVol = "VDD";
            paras.VddVol = "5";

            //电压、电流、温度侦测
            paras.IsVSense = false;
            paras.VSenseIO = "";
            paras.VSenseIOList.AddRange(IoPins);
            paras.WorkVolMax = "13";
            paras.WorkVolMin = "5";
            paras.HighVRes = "100";
            paras.LowVRes = "10";
            paras.IsISense = false;
            paras.ISenseIO = "";
            paras.ISenseIOList.AddRange(AdcPins);
            paras.OverCurrent = "2";
            paras.OverCurTime = "10";
            paras.SapIRes = "100";
            paras.IsTSense = false;
            paras.TSenseIO = "";
            paras.TSenseIOList.AddRange(IoPins);
            paras.HighTRes = "10";
            paras.NtcTRes = "10";
            paras.NtcNRes = "3950";

            //用户控制
            paras.UserCtrlModeList.AddRange(new[] { "Key", "PWM", "ADC" });
            paras.UserCtrlMode = "PWM";
            paras.KeyIOList.AddRange(IoPins);
            paras.KeyIO = "";
            paras.IsLongKey = false;
            paras.LongKeyTime = "100";
            paras.GearNumList.AddRange(new[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            // Runs after SpdCtrlMode is set to OPENLOOP, so the gears are the duty defaults 30, 60
            // and 100.
            paras.GearSpeed = GetKeySpdCtrlArgs(chip, package, paras.SpdCtrlMode);
            // Follows the gear table just built, so GearNum starts at 3 rather than any other
            // value from GearNumList.
            paras.GearNum = paras.GearSpeed.Count;
            paras.ResolutionList.AddRange(new[] { "1000", "100" });
            paras.Resolution = "1000";
            paras.IoTypeList.AddRange(new[] { "Pull Low", "Pull High" });
            paras.CurveIOType = "Pull Low";
            // UserCtrlMode is "PWM" here, so this gets a copy of IoPins (PA3 to PA6), not the
            // analog list.
            paras.CurveIOList = GetCurveIOCtrlArgs(chip, package, paras.UserCtrlMode);
            paras.CurveNumList.AddRange(new[] { "2", "3", "4", "5", "6", "7", "8", "9", "10" });
            paras.CurveNum = "5";
            // With OPENLOOP this yields ten points, from 100→100 up to 1000→1000.
            paras.SpdCurvesList = GetCurveSpdCtrlArgs(chip, package, paras.SpdCtrlMode);

            //调试与FG输出
            paras.IsDebug = false;
            paras.DebugIOList.AddRange(IoPins);
            paras.DebugIO = "";
            paras.IsFgOut = false;
            paras.FgOutIOList.AddRange(IoPins);
            paras.FgOutIO = "";
            paras.FgPolse = "2";

            //各功能的默认引脚
            paras.DefTable.Add("Direction", "PA6");
            paras.DefTable.Add("FG", "PA5");
            paras.DefTable.Add("VSense", "PA3");
            paras.DefTable.Add("ISense", "PA7");
            paras.DefTable.Add("TSense", "PA5");
            paras.DefTable.Add("Key", "PA4");
            paras.DefTable.Add("Curve", "PA4");
            // Gives PA4, which is in the PWM-mode CurveIOList set above.
            paras.CurveIO = paras.DefTable["Curve"];

            return paras;
        }

        /// <summary>
        /// Default key gears: a duty in % for OPENLOOP, an rpm for CLOSELOOP.
        /// </summary>
        public ObservableCollection<KeySpd> GetKeySpdCtrlArgs(string chip, string package, string spdCtrlMode)
        {
            // Only the exact string "CLOSELOOP" picks rpm values. Any other mode, including null,
            // gets the duty values.
            string[] speeds = spdCtrlMode == "CLOSELOOP" ? new[] { "1000", "2000", "3000" } : new[] { "30", "60", "100" };
            var gears = new ObservableCollection<KeySpd>();
            for (int i = 0; i < speeds.Length; i++)
            {
                // Gears are numbered from 1. For example, index 1 becomes gear "2" with speed
                // "2000" in CLOSELOOP or "60" otherwise.
                gears.Add(new KeySpd() { Gear = (i + 1).ToString(), Speed = speeds[i] });
            }
            return gears;
        }

        /// <summary>
        /// Default curve points, ten of them: the input in per mil, the output a duty in per mil for
        /// OPENLOOP, an rpm for CLOSELOOP.
        /// </summary>
        public ObservableCollection<SpdCurves> GetCurveSpdCtrlArgs(string chip, string package, string spdCtrlMode)
        {
            var curves = new ObservableCollection<SpdCurves>();
            // i runs from 1 to 10. For i = 3 the input is "300" and the target is "3000" in
            // CLOSELOOP or "300" otherwise.
            for (int i = 1; i <= 10; i++)
            {
                curves.Add(new SpdCurves()
                {
                    InSeries = (i * 100).ToString(),
                    RpmTarget = (spdCtrlMode == "CLOSELOOP" ? i * 1000 : i * 100).ToString()
                });
            }
            return curves;
        }

        /// <summary>
        /// The pins that take a PWM input, or an analog input.
        /// </summary>
        public List<string> GetCurveIOCtrlArgs(string chip, string package, string mode)
        {
            // Each call copies the array, so a caller can change the list without touching the
            // shared pin arrays.
            if (mode == "ADC")
                return new List<string>(AdcPins);
            return new List<string>(IoPins);
        }
    }
}
