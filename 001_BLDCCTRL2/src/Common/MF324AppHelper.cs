/*
 * Fills a MotorParas object with preset motor settings for a named application type, read from an
 * XML file embedded in the assembly. GetAppType loads the whole resource and finds the first entry
 * under the Config root whose Name attribute equals the requested type. It then copies each of
 * that entry's child settings into the matching property. The passed object is changed in place;
 * properties with no setting in the entry keep their prior values, and so do all of them when no
 * entry matches.
 */
using BLDC_CTRL2.Models;
using System;
using System.Reflection;
using System.Xml;

namespace BLDC_CTRL2.Common
{
    public class MF324AppHelper
    {
        /// <summary>
        /// The resource name is the assembly name followed by .Sources.MF324AppConfigs.xml; if no
        /// embedded resource has this exact name, GetManifestResourceStream returns null and
        /// XmlReader.Create below throws.
        /// </summary>
        string config = Assembly.GetExecutingAssembly().GetName().Name + ".Sources.MF324AppConfigs.xml";
        public void GetAppType(string AppType, MotorParas motorParas)
        {
            var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(config);
            // Skipping comments keeps comment nodes out of the loaded tree, so the element casts
            // below don't meet them.
            var setting = new XmlReaderSettings
            {
                IgnoreComments = true, //忽略文档里面的注释
                CloseInput = true
            };
            var reader = XmlReader.Create(stream, setting);
            var doc = new XmlDocument();
            doc.Load(reader);
            // The resource needs a root element named Config; each of its children is one
            // application entry.
            var chLst = doc.SelectSingleNode("Config").ChildNodes;
            foreach (var a in chLst)
            {
                var el = (XmlElement)a;
                // This is an exact, case-sensitive match; an element without a Name attribute
                // gives an empty string and matches only an empty AppType.
                if (el.GetAttribute("Name") == AppType)
                {
                    foreach (var b in el.ChildNodes)
                    {
                        // Each setting is an element whose Name picks the target property and
                        // whose Value is copied as text; names not in the chain are ignored. Five
                        // flags go through Convert.ToBoolean, which accepts only true or false in
                        // any case with surrounding spaces, and throws on other text, including
                        // the empty string from a missing Value.
                        var el1 = (XmlElement)b;
                        //MotorConfigParam
                        if (el1.GetAttribute("Name") == "SysFreq") { motorParas.SysFreq = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "PwmFreq") { motorParas.PwmFreq = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "CptPwm") { motorParas.CptPwm = Convert.ToBoolean(el1.GetAttribute("Value")); }
                        else if (el1.GetAttribute("Name") == "DeadTime") { motorParas.DeadTime = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "MosCtrl") { motorParas.MosCtrl = el1.GetAttribute("Value"); }//false:高有效；true：低有效
                        else if (el1.GetAttribute("Name") == "PwmHighSideOutput") { motorParas.PwmHighSideOutput = el1.GetAttribute("Value"); }//0：IO 1：OP3 2： OP4
                        else if (el1.GetAttribute("Name") == "PwmLowSideOutput") { motorParas.PwmLowSideOutput = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "BemfDetcMode") { motorParas.BemfDetcMode = el1.GetAttribute("Value"); }//0-Disable 1-No Alarm 2-Alarm
                        else if (el1.GetAttribute("Name") == "DelayComAngle") { motorParas.DelayComAngle = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "BemfDetcGlitch") { motorParas.BemfDetcGlitch = el1.GetAttribute("Value"); }//0 - 2us 1 - 4us 2 - 8us 3 - 16us 4 - 32us 5 - 64us6 - 128us 7 - 256us
                        else if (el1.GetAttribute("Name") == "MaxVbemfTime") { motorParas.MaxVbemfTime = el1.GetAttribute("Value"); }//0 - 3.9ms 1 - 7.8ms 2 - 15.6ms 3 - 31.25ms4 - 62.5ms5 - 125ms6 - 125ms7 - 125ms
                        else if (el1.GetAttribute("Name") == "MinVbemfTime") { motorParas.MinVbemfTime = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "Direction") { motorParas.Direction = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "DirectionIO") { motorParas.DirectionIO = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "DirectionTime") { motorParas.DirectionTime = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "SoftStartDuty") { motorParas.SoftStartDuty = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "SoftEndDuty") { motorParas.SoftEndDuty = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "SoftStartDelay") { motorParas.SoftStartDelay = el1.GetAttribute("Value"); }//0-0.5s 1-1s 2-1.5s 3-2s
                        else if (el1.GetAttribute("Name") == "LockTime") { motorParas.LockTime = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "IsBrake") { motorParas.IsBrake = Convert.ToBoolean(el1.GetAttribute("Value")); }
                        else if (el1.GetAttribute("Name") == "BrakeTime") { motorParas.BrakeTime = el1.GetAttribute("Value"); }//0―0ms 1―8ms 2―16ms 3―32ms
                        else if (el1.GetAttribute("Name") == "FanResetTime") { motorParas.FanResetTime = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "SpdCtrlMode") { motorParas.SpdCtrlMode = el1.GetAttribute("Value"); }//0：PWM 控制 1：类比控制
                        else if (el1.GetAttribute("Name") == "MotorPoles" ) { motorParas.MotorPoles = el1.GetAttribute("Value"); }
                        else if (el1.GetAttribute("Name") == "StartAgainstWind") { motorParas.StartAgainstWind = Convert.ToBoolean(el1.GetAttribute("Value")); }
                        else if (el1.GetAttribute("Name") == "StartPowerPreventRecoil") { motorParas.StartPowerPreventRecoil = Convert.ToBoolean(el1.GetAttribute("Value")); }
                        else if (el1.GetAttribute("Name") == "SpdCtrlDelay") { motorParas.SpdCtrlDelay = el1.GetAttribute("Value"); }//0 - 0.5s 1 - 1s 2 - 2s 3 - 3s
                        else if (el1.GetAttribute("Name") == "LcProtect") { motorParas.LcProtect = Convert.ToBoolean(el1.GetAttribute("Value")); }
                        else if (el1.GetAttribute("Name") == "LcThreshold") { motorParas.LcThreshold = el1.GetAttribute("Value"); }//0 - 1.115V 1 - 1.265V 2 - 1.345V 3 - 1.455V
                        else if (el1.GetAttribute("Name") == "LcDeGlitch") { motorParas.LcDeGlitch = el1.GetAttribute("Value"); }//0 - 8us 1 - 16us 2 - 32us 3 - 64us
                    }
                    // Stops at the first matching entry, so a later entry with the same Name is
                    // never read.
                    break;
                }
            }
            // CloseInput is set, so closing the reader also closes the resource stream.
            reader.Close();
        }
    }
}
