/*
 * Checks the MF324 start data that the helpers hand out. MF324BldcHelper gives a MotorParas for a
 * chip and package, and the tests fill its gear and curve lists for a speed-control mode before
 * checking each selected value and default pin against the list that offers it. MF324AppHelper
 * presets are applied to such a MotorParas and judged by a reflection snapshot of its string, bool
 * and int properties. MF324PinHelper's pin lists for the two packages are compared as one ring
 * read from two starting points.
 */
using BLDC_CTRL2.Common;
using BLDC_CTRL2.Models;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace BLDC.Tests
{
    public class MF324DataTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so no test sees another test's helper.
        /// </summary>
        private readonly MF324BldcHelper helper = new MF324BldcHelper();

        /// <summary>
        /// The start's data: every selected value lies in its list and every default pin in its IO
        /// list, as MainViewModel writes them straight into the firmware, in both speed-control modes.
        /// </summary>
        [Theory]
        [InlineData("OPENLOOP")]
        [InlineData("CLOSELOOP")]
        public void StartDataFitsItsLists(string spdCtrlMode)
        {
            // Assert.Equal compares the arrays element by element, so SOP16 must come first.
            Assert.Equal(new[] { "SOP16", "QFN16" }, helper.GetPackages("MF324"));
            MotorParas paras = helper.GetMotorArgs("MF324", "SOP16");
            // The mode is set first, so the gear and curve lists fetched below belong to it.
            paras.SpdCtrlMode = spdCtrlMode;
            paras.GearSpeed = helper.GetKeySpdCtrlArgs("MF324", "SOP16", spdCtrlMode);
            paras.SpdCurvesList = helper.GetCurveSpdCtrlArgs("MF324", "SOP16", spdCtrlMode);

            AssertSelectedValuesInTheirLists(paras);
            // Fixed list sizes; DirectionList[2] also needs at least three entries.
            Assert.Equal(5, paras.DelayComAngleList.Count);
            Assert.Equal(3, paras.DemagnetizationTimeList.Count);
            Assert.Equal("BIDIRECT", paras.DirectionList[2]);
            // One gear entry for each gear that GearNum counts.
            Assert.Equal(paras.GearNum, paras.GearSpeed.Count);

            // DefTable maps a function name to its default pin; each default must be offered in
            // that function's IO list.
            Assert.Contains(paras.DefTable["Direction"], paras.DirectionIOList);
            Assert.Contains(paras.DefTable["FG"], paras.FgOutIOList);
            Assert.Contains(paras.DefTable["VSense"], paras.VSenseIOList);
            Assert.Equal("PA7", paras.DefTable["ISense"]);
            Assert.Contains(paras.DefTable["ISense"], paras.ISenseIOList);
            Assert.Contains(paras.DefTable["TSense"], paras.TSenseIOList);
            Assert.Contains(paras.DefTable["Key"], paras.KeyIOList);
            // The curve pin lies in both lists, so it stays a valid choice in either of the two
            // user control modes.
            Assert.Contains(paras.DefTable["Curve"], helper.GetCurveIOCtrlArgs("MF324", "SOP16", "PWM"));
            Assert.Contains(paras.DefTable["Curve"], helper.GetCurveIOCtrlArgs("MF324", "SOP16", "ADC"));
            Assert.Equal("PWM", paras.UserCtrlMode);
            Assert.Equal(paras.DefTable["Curve"], paras.CurveIO);
            Assert.Contains(paras.CurveIO, paras.CurveIOList);

            // DrawCurveGraph reads CurveNum points; CheckParameters caps inputs and open-loop outputs at 1000.
            Assert.True(paras.SpdCurvesList.Count >= paras.CurveNumList.Max(n => int.Parse(n)));
            // int.Parse throws on a value that is not a plain integer, which also fails the test.
            Assert.All(paras.SpdCurvesList, c => Assert.InRange(int.Parse(c.InSeries), 0, 1000));
            if (spdCtrlMode == "OPENLOOP")
            {
                // In open loop, the curve outputs share the 0 to 1000 cap and the gear speeds stay
                // within 0 to 100.
                Assert.All(paras.SpdCurvesList, c => Assert.InRange(int.Parse(c.RpmTarget), 0, 1000));
                Assert.All(paras.GearSpeed, g => Assert.InRange(int.Parse(g.Speed), 0, 100));
            }

            // The defaults pass CheckParameters untouched.
            Assert.InRange(int.Parse(paras.PwmFreq), 10000, 40000);
            // Strictly greater: equal times fail.
            Assert.True(int.Parse(paras.MaxVbemfTime) > int.Parse(paras.MinVbemfTime));
            // double.Parse uses the current culture, so a value such as "3.3" can fail to parse
            // where the decimal separator is a comma.
            Assert.InRange(double.Parse(paras.VddVol), 2.2, 5);
            Assert.InRange(int.Parse(paras.SoftStartDuty), 0, 100);
            Assert.InRange(int.Parse(paras.SoftEndDuty), 0, 100);
            // The threshold must be a multiple of ten: 150 passes, 155 fails.
            Assert.Equal(0, int.Parse(paras.LcThreshold) % 10);
        }

        /// <summary>
        /// Each call gives new objects: edits to one result never reach the next.
        /// </summary>
        [Fact]
        public void EveryCallGivesNewObjects()
        {
            // One edit of each kind: a list emptied, an element inside a list changed, another
            // list emptied and a dictionary entry overwritten.
            MotorParas first = helper.GetMotorArgs("MF324", "SOP16");
            first.SysFreqList.Clear();
            first.GearSpeed[0].Speed = "99";
            first.SpdCurvesList.Clear();
            first.DefTable["Curve"] = "PA6";

            MotorParas second = helper.GetMotorArgs("MF324", "SOP16");
            Assert.NotEmpty(second.SysFreqList);
            Assert.NotEqual("99", second.GearSpeed[0].Speed);
            Assert.NotEmpty(second.SpdCurvesList);
            // PA4 is the default that the first result's "PA6" overwrote.
            Assert.Equal("PA4", second.DefTable["Curve"]);
        }

        /// <summary>
        /// A preset changes the fields it names; UserDefine and an unknown name change none.
        /// </summary>
        [Fact]
        public void PresetChangesOnlyItsOwnFields()
        {
            var appHelper = new MF324AppHelper();
            MotorParas paras = helper.GetMotorArgs("MF324", "SOP16");
            appHelper.GetAppType("1", paras);
            Assert.Equal("INVERTED", paras.PwmHighSideOutput);
            Assert.True(paras.LcProtect);
            Assert.Equal("PWM", paras.UserCtrlMode);

            // Preset 3 is applied on top of preset 1, so these two fields must be set by preset 3
            // itself.
            appHelper.GetAppType("3", paras);
            Assert.Equal("4MHZ", paras.SysFreq);
            Assert.Equal("150", paras.LcThreshold);

            foreach (string name in new[] { "0", "-1", "UserDefine" })
            {
                // A fresh MotorParas for each name keeps one name's changes from hiding another's.
                MotorParas untouched = helper.GetMotorArgs("MF324", "SOP16");
                Dictionary<string, object> before = Values(untouched);
                appHelper.GetAppType(name, untouched);
                // Dictionary equality compares every name and value, so any changed scalar
                // property fails the test; lists and DefTable are outside the snapshot.
                Assert.Equal(before, Values(untouched));
            }
        }

        /// <summary>
        /// After a preset, every selected value still lies in the list that offers it.
        /// </summary>
        [Theory]
        [InlineData("1")]
        [InlineData("2")]
        [InlineData("3")]
        public void PresetValuesLieInTheirLists(string appType)
        {
            MotorParas paras = helper.GetMotorArgs("MF324", "SOP16");
            new MF324AppHelper().GetAppType(appType, paras);
            AssertSelectedValuesInTheirLists(paras);
            // Every preset keeps the threshold between 50 and 200.
            Assert.InRange(int.Parse(paras.LcThreshold), 50, 200);
        }

        /// <summary>
        /// Each selected value lies in the list that the view offers for it.
        /// </summary>
        private static void AssertSelectedValuesInTheirLists(MotorParas paras)
        {
            Assert.Contains(paras.SysFreq, paras.SysFreqList);
            Assert.Contains(paras.MosCtrl, paras.MosCtrlList);
            Assert.Contains(paras.PwmHighSideOutput, paras.PwmHighSideOutputList);
            Assert.Contains(paras.PwmLowSideOutput, paras.PwmLowSideOutputList);
            Assert.Contains(paras.BemfDetcMode, paras.BemfDetcModeList);
            Assert.Contains(paras.BemfDetcGlitch, paras.BemfDetcGlitchList);
            Assert.Contains(paras.DelayComAngle, paras.DelayComAngleList);
            Assert.Contains(paras.DemagnetizationTime, paras.DemagnetizationTimeList);
            Assert.Contains(paras.Direction, paras.DirectionList);
            Assert.Contains(paras.SpdCtrlMode, paras.SpdCtrlModeList);
            Assert.Contains(paras.LcDeGlitch, paras.LcDeGlitchList);
            Assert.Contains(paras.RefVol, paras.RefVolList);
            Assert.Contains(paras.UserCtrlMode, paras.UserCtrlModeList);
            Assert.Contains(paras.Resolution, paras.ResolutionList);
            // CurveIOType is checked against IoTypeList, the list the view offers for it.
            Assert.Contains(paras.CurveIOType, paras.IoTypeList);
            Assert.Contains(paras.CurveNum, paras.CurveNumList);
            Assert.Contains(paras.GearNum, paras.GearNumList);
        }

        /// <summary>
        /// Snapshot of the public properties whose type is string, bool or int, keyed by property
        /// name; lists, dictionaries and other types are left out.
        /// </summary>
        private static Dictionary<string, object> Values(MotorParas paras)
        {
            return typeof(MotorParas).GetProperties()
                .Where(p => p.PropertyType == typeof(string) || p.PropertyType == typeof(bool) || p.PropertyType == typeof(int))
                .ToDictionary(p => p.Name, p => p.GetValue(paras));
        }

        /// <summary>
        /// Both packages: 16 pins in package order, each named once, with the fixed functions;
        /// QFN16 is the same ring started six pins later, as the writer lines of the .PRE say.
        /// </summary>
        [Fact]
        public void PinsOfEachPackage()
        {
            var pinHelper = new MF324PinHelper();
            List<PinDto> sop = pinHelper.GetPins("MF324", "SOP16");
            List<PinDto> qfn = pinHelper.GetPins("MF324", "QFN16");
            var names = new[] { "VDD", "GND", "PA0", "PA1", "PA2", "PA3", "PA4", "PA5", "PA6", "PA7", "PB0", "PB1", "PB2", "PB3", "PB4", "PB5" };
            foreach (List<PinDto> pins in new[] { sop, qfn })
            {
                Assert.Equal(16, pins.Count);
                // Both sides are sorted, so this checks the same sixteen names, each once,
                // whatever their order; the order is checked below.
                Assert.Equal(names.OrderBy(n => n), pins.Select(p => p.PinName).OrderBy(n => n));
                // No pin has a default name before one is assigned.
                Assert.All(pins, p => Assert.Equal("", p.DefName));
                Assert.Equal("AH", pins.Single(p => p.PinName == "PB3").FucName);
                Assert.Equal("CL", pins.Single(p => p.PinName == "PB2").FucName);
                Assert.Equal("U", pins.Single(p => p.PinName == "PA0").FucName);
                Assert.Equal("LC", pins.Single(p => p.PinName == "PA7").FucName);
                Assert.Equal("", pins.Single(p => p.PinName == "PA3").FucName);
            }
            // FindIndex is zero-based and the +1 turns it into a pin number: VDD is pin 12 on
            // SOP16 and pin 6 on QFN16.
            Assert.Equal(12, sop.FindIndex(p => p.PinName == "VDD") + 1);
            Assert.Equal(6, qfn.FindIndex(p => p.PinName == "VDD") + 1);
            // qfn[i] equals sop[(i + 6) % 16]: for i = 5 this is sop[11], the VDD found at SOP16
            // pin 12, and for i = 10 it wraps round to sop[0].
            for (int i = 0; i < 16; i++)
                Assert.Equal(sop[(i + 6) % 16].PinName, qfn[i].PinName);

            // DrawPackage writes separators into the pins it draws; the next call starts clean.
            sop[0].FucName += "/";
            // The fresh list's first pin still reads "AH", without the "/" added to the earlier
            // list's pin.
            Assert.Equal("AH", pinHelper.GetPins("MF324", "SOP16")[0].FucName);
            // An unknown package gives an empty list, not null and not an exception.
            Assert.Empty(pinHelper.GetPins("MF324", "DIP8"));
        }
    }
}
