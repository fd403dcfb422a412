/*
 * Holds the full set of editable settings as one bindable object: each property stores its value
 * in the backing field and then calls DoNotify with its own name, so listeners attached through
 * NotifyBase learn of the change. Most settings come in pairs: a List<string> of choices and a
 * string holding the current choice. The two are not linked, so the class never checks that the
 * choice is in its list. Values are kept as text and are not parsed or range-checked here; the
 * only declared rule is the validation attributes on LcThreshold, which take effect only when
 * something runs validation. The constructor creates most of the choice collections, and DefTable
 * is a plain dictionary outside the notifying properties.
 */
using BLDC_CTRL2.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace BLDC_CTRL2.Models
{
    public class MotorParas : NotifyBase
    {
        #region syspara
        /// <summary>
        /// Choices for SysFreq. Replacing the whole list raises a change for SysFreqList, but Add
        /// or Remove on the existing List&lt;string&gt; raises nothing, so a bound view would not
        /// see new items.
        /// </summary>
        private List<string> sysFreqList;
        public List<string> SysFreqList
        {
            get { return sysFreqList; }
            set
            {
                this.sysFreqList = value;
                this.DoNotify("SysFreqList");
            }
        }

        /// <summary>
        /// The field is assigned before DoNotify so that a handler reading SysFreq during the
        /// notification already sees the new value.
        /// </summary>
        private string sysFreq;
        public string SysFreq
        {
            get { return sysFreq; }
            set
            {
                this.sysFreq = value;
                this.DoNotify("SysFreq");
            }
        }

        /// <summary>
        /// Kept as text, so any string, including null or an empty one, is stored; nothing here
        /// parses it or checks its range.
        /// </summary>
        private string pwmFreq;
        public string PwmFreq
        {
            get { return pwmFreq; }
            set
            {
                this.pwmFreq = value;
                this.DoNotify("PwmFreq");
            }
        }

        /// <summary>
        /// A bool defaults to false, so a fresh MotorParas reports false here until something
        /// assigns it.
        /// </summary>
        private bool cptPwm;
        public bool CptPwm
        {
            get { return cptPwm; }
            set
            {
                this.cptPwm = value;
                this.DoNotify("CptPwm");
            }
        }

        /// <summary>
        /// The setter notifies on every assignment, even when the new text equals the old, so
        /// listeners may see repeated changes with no real difference.
        /// </summary>
        private string deadTime;
        public string DeadTime
        {
            get { return deadTime; }
            set
            {
                this.deadTime = value;
                this.DoNotify("DeadTime");
            }
        }

        /// <summary>
        /// Paired with MosCtrl: the list offers the choices and MosCtrl holds one of them, but
        /// nothing ties the two, so MosCtrl may hold text that is not in the list.
        /// </summary>
        private List<string> mosCtrlList;
        public List<string> MosCtrlList
        {
            get { return mosCtrlList; }
            set
            {
                this.mosCtrlList = value;
                this.DoNotify("MosCtrlList");
            }
        }

        private string mosCtrl;
        public string MosCtrl
        {
            get { return mosCtrl; }
            set
            {
                this.mosCtrl = value;
                // The string passed to DoNotify must match the property name exactly; if the
                // property is renamed and this literal is not, bound listeners stop getting
                // updates for it.
                this.DoNotify("MosCtrl");
            }
        }

        /// <summary>
        /// High-side and low-side choices are held in separate lists, so each side can be offered a
        /// different set of entries.
        /// </summary>
        private List<string> pwmHighSideOutputList;
        public List<string> PwmHighSideOutputList
        {
            get { return pwmHighSideOutputList; }
            set
            {
                this.pwmHighSideOutputList = value;
                this.DoNotify("PwmHighSideOutputList");
            }
        }

        private string pwmHighSideOutput;
        public string PwmHighSideOutput
        {
            get { return pwmHighSideOutput; }
            set
            {
                this.pwmHighSideOutput = value;
                this.DoNotify("PwmHighSideOutput");
            }
        }

        private List<string> pwmLowSideOutputList;
        public List<string> PwmLowSideOutputList
        {
            get { return pwmLowSideOutputList; }
            set
            {
                this.pwmLowSideOutputList = value;
                this.DoNotify("PwmLowSideOutputList");
            }
        }

        /// <summary>
        /// Stays null until assigned; the constructor creates only the list and leaves every string
        /// choice unset.
        /// </summary>
        private string pwmLowSideOutput;
        public string PwmLowSideOutput
        {
            get { return pwmLowSideOutput; }
            set
            {
                this.pwmLowSideOutput = value;
                this.DoNotify("PwmLowSideOutput");
            }
        }

        /// <summary>
        /// Created empty by the constructor; this class never adds entries, so it stays empty until
        /// another caller fills or replaces it.
        /// </summary>
        private List<string> bemfDetcModeList;
        public List<string> BemfDetcModeList
        {
            get { return bemfDetcModeList; }
            set
            {
                this.bemfDetcModeList = value;
                this.DoNotify("BemfDetcModeList");
            }
        }

        private string bemfDetcMode;
        public string BemfDetcMode
        {
            get { return bemfDetcMode; }
            set
            {
                this.bemfDetcMode = value;
                this.DoNotify("BemfDetcMode");
            }
        }

        /// <summary>
        /// Assigning null here is allowed and notifies as usual, so readers of the list must cope
        /// with null even though the constructor starts it empty.
        /// </summary>
        private List<string> bemfDetcGlitchList;
        public List<string> BemfDetcGlitchList
        {
            get { return bemfDetcGlitchList; }
            set
            {
                this.bemfDetcGlitchList = value;
                this.DoNotify("BemfDetcGlitchList");
            }
        }

        private string bemfDetcGlitch;
        public string BemfDetcGlitch
        {
            get { return bemfDetcGlitch; }
            set
            {
                this.bemfDetcGlitch = value;
                this.DoNotify("BemfDetcGlitch");
            }
        }

        /// <summary>
        /// Entries are strings, so any ordering or numeric meaning of the choices is decided by
        /// whoever fills the list, not by this class.
        /// </summary>
        private List<string> delayComAngleList;
        public List<string> DelayComAngleList
        {
            get { return delayComAngleList; }
            set
            {
                this.delayComAngleList = value;
                this.DoNotify("DelayComAngleList");
            }
        }

        private string delayComAngle;
        public string DelayComAngle
        {
            get { return delayComAngle; }
            set
            {
                this.delayComAngle = value;
                this.DoNotify("DelayComAngle");
            }
        }

        private List<string> demagnetizationTimeList;
        public List<string> DemagnetizationTimeList
        {
            get { return demagnetizationTimeList; }
            set
            {
                this.demagnetizationTimeList = value;
                this.DoNotify("DemagnetizationTimeList");
            }
        }

        private string demagnetizationTime;
        public string DemagnetizationTime
        {
            get { return demagnetizationTime; }
            set
            {
                this.demagnetizationTime = value;
                this.DoNotify("DemagnetizationTime");
            }
        }

        /// <summary>
        /// MaxVbemfTime and MinVbemfTime are independent strings. Nothing here checks that the
        /// maximum is not below the minimum; for example "5" and "10" are accepted in either order.
        /// </summary>
        private string maxVbemfTime;
        public string MaxVbemfTime
        {
            get { return maxVbemfTime; }
            set
            {
                this.maxVbemfTime = value;
                this.DoNotify("MaxVbemfTime");
            }
        }

        private string minVbemfTime;
        public string MinVbemfTime
        {
            get { return minVbemfTime; }
            set
            {
                this.minVbemfTime = value;
                this.DoNotify("MinVbemfTime");
            }
        }

        /// <summary>
        /// Choices for Direction. Direction itself is a free string, so an empty string is stored
        /// and notified like any other value.
        /// </summary>
        private List<string> directionList;
        public List<string> DirectionList
        {
            get { return directionList; }
            set
            {
                this.directionList = value;
                this.DoNotify("DirectionList");
            }
        }

        private string direction;
        public string Direction
        {
            get { return direction; }
            set
            {
                this.direction = value;
                this.DoNotify("Direction");
            }
        }

        /// <summary>
        /// DirectionIO takes its choices from DirectionIOList, declared below; the constructor
        /// creates that list too.
        /// </summary>
        private string directionIO;
        public string DirectionIO
        {
            get { return directionIO; }
            set
            {
                this.directionIO = value;
                this.DoNotify("DirectionIO");
            }
        }

        private string directionTime;
        public string DirectionTime
        {
            get { return directionTime; }
            set
            {
                this.directionTime = value;
                this.DoNotify("DirectionTime");
            }
        }

        private List<string> directionIOList;
        public List<string> DirectionIOList
        {
            get { return directionIOList; }
            set
            {
                this.directionIOList = value;
                this.DoNotify("DirectionIOList");
            }
        }

        /// <summary>
        /// SoftStartDuty, SoftEndDuty and SoftStartDelay are stored as separate strings with no
        /// cross-check, so a start value above the end value is kept as given.
        /// </summary>
        private string softStartDuty;
        public string SoftStartDuty
        {
            get { return softStartDuty; }
            set
            {
                this.softStartDuty = value;
                this.DoNotify("SoftStartDuty");
            }
        }

        private string softEndDuty;
        public string SoftEndDuty
        {
            get { return softEndDuty; }
            set
            {
                this.softEndDuty = value;
                this.DoNotify("SoftEndDuty");
            }
        }

        private string softStartDelay;
        public string SoftStartDelay
        {
            get { return softStartDelay; }
            set
            {
                this.softStartDelay = value;
                this.DoNotify("SoftStartDelay");
            }
        }

        private string lockTime;
        public string LockTime
        {
            get { return lockTime; }
            set
            {
                this.lockTime = value;
                this.DoNotify("LockTime");
            }
        }

        /// <summary>
        /// IsBrake and BrakeTime are stored separately. BrakeTime keeps its text even when IsBrake
        /// is false, since neither setter touches the other.
        /// </summary>
        private bool isBrake;
        public bool IsBrake
        {
            get { return isBrake; }
            set
            {
                this.isBrake = value;
                this.DoNotify("IsBrake");
            }
        }

        private string brakeTime;
        public string BrakeTime
        {
            get { return brakeTime; }
            set
            {
                this.brakeTime = value;
                this.DoNotify("BrakeTime");
            }
        }

        /// <summary>
        /// Each setter changes only its own field and raises only its own name, so FanResetTime and
        /// FanResetNum are set one at a time and listeners see two separate changes.
        /// </summary>
        private string fanResetTime;
        public string FanResetTime
        {
            get { return fanResetTime; }
            set
            {
                this.fanResetTime = value;
                this.DoNotify("FanResetTime");
            }
        }

        private string fanResetNum;
        public string FanResetNum
        {
            get { return fanResetNum; }
            set
            {
                this.fanResetNum = value;
                this.DoNotify("FanResetNum");
            }
        }


        /// <summary>
        /// Choices for SpdCtrlMode; the constructor creates it empty, and SpdCtrlMode may still
        /// hold text that is not among its entries.
        /// </summary>
        private List<string> spdCtrlModeList;
        public List<string> SpdCtrlModeList
        {
            get { return spdCtrlModeList; }
            set
            {
                this.spdCtrlModeList = value;
                this.DoNotify("SpdCtrlModeList");
            }
        }

        private string spdCtrlMode;
        public string SpdCtrlMode
        {
            get { return spdCtrlMode; }
            set
            {
                this.spdCtrlMode = value;
                this.DoNotify("SpdCtrlMode");
            }
        }

        /// <summary>
        /// Same switch-plus-value pattern as IsBrake: FanTestResetTime is not cleared when
        /// FanTestEnable becomes false.
        /// </summary>
        private bool fanTestEnable;
        public bool FanTestEnable
        {
            get { return fanTestEnable; }
            set
            {
                this.fanTestEnable = value;
                this.DoNotify("FanTestEnable");
            }
        }

        private string fanTestResetTime;
        public string FanTestResetTime
        {
            get { return fanTestResetTime; }
            set
            {
                this.fanTestResetTime = value;
                this.DoNotify("FanTestResetTime");
            }
        }

        /// <summary>
        /// Both start flags are independent bools and both default to false; setting one does not
        /// change the other.
        /// </summary>
        private bool startAgainstWind;
        public bool StartAgainstWind
        {
            get { return startAgainstWind; }
            set
            {
                this.startAgainstWind = value;
                this.DoNotify("StartAgainstWind");
            }
        }

        private bool startPowerPreventRecoil;
        public bool StartPowerPreventRecoil
        {
            get { return startPowerPreventRecoil; }
            set
            {
                this.startPowerPreventRecoil = value;
                this.DoNotify("StartPowerPreventRecoil");
            }
        }

        private string spdCtrlDelay;
        public string SpdCtrlDelay
        {
            get { return spdCtrlDelay; }
            set
            {
                this.spdCtrlDelay = value;
                this.DoNotify("SpdCtrlDelay");
            }
        }

        /// <summary>
        /// Held as a string, so a value such as "4" is usable as a number only after a caller
        /// parses it, and non-numeric text is accepted here.
        /// </summary>
        private string motorPoles;
        public string MotorPoles
        {
            get { return motorPoles; }
            set
            {
                this.motorPoles = value;
                this.DoNotify("MotorPoles");
            }
        }

        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned; calling Add
        /// on it before then throws a NullReferenceException.
        /// </summary>
        private List<string> motorCtrlModeList;
        public List<string> MotorCtrlModeList
        {
            get { return motorCtrlModeList; }
            set
            {
                this.motorCtrlModeList = value;
                this.DoNotify("MotorCtrlModeList");
            }
        }

        private string motorCtrlMode;
        public string MotorCtrlMode
        {
            get { return motorCtrlMode; }
            set
            {
                this.motorCtrlMode = value;
                this.DoNotify("MotorCtrlMode");
            }
        }

        private bool lcProtect;
        public bool LcProtect
        {
            get { return lcProtect; }
            set
            {
                this.lcProtect = value;
                this.DoNotify("LcProtect");
            }
        }

        /// <summary>
        /// These attributes are metadata only: the setter below stores any text, and the rules
        /// apply only when some code runs DataAnnotations validation against this property.
        /// </summary>
        private string lcThreshold;
        /// <summary>
        /// Required rejects null, an empty string and, by default, white space only, reporting that
        /// the value cannot be empty. The pattern accepts only the exact texts 50, 60 and so on up
        /// to 200 in steps of 10, matching the message's range of 50mV to 200mV in 10mV steps. For
        /// example, "120" passes, while "125", "040", "120 " and "120mV" fail, because the anchors
        /// require the whole string to be one listed value.
        /// </summary>
        [Required(ErrorMessage = "不能为空！")]
        [RegularExpression("^(50|60|70|80|90|100|110|120|130|140|150|160|170|180|190|200)$", ErrorMessage = "范围：50mV-200mV，10mV一阶！")]
        public string LcThreshold
        {
            get { return lcThreshold; }
            set
            {
                this.lcThreshold = value;
                this.DoNotify("LcThreshold");
            }
        }

        private string lcDeGlitch;
        public string LcDeGlitch
        {
            get { return lcDeGlitch; }
            set
            {
                this.lcDeGlitch = value;
                this.DoNotify("LcDeGlitch");
            }
        }

        private List<string> lcDeGlitchList;
        public List<string> LcDeGlitchList
        {
            get { return lcDeGlitchList; }
            set
            {
                this.lcDeGlitchList = value;
                this.DoNotify("LcDeGlitchList");
            }
        }

        private string refVol;
        public string RefVol
        {
            get { return refVol; }
            set
            {
                this.refVol = value;
                this.DoNotify("RefVol");
            }
        }

        private List<string> refVolList;
        public List<string> RefVolList
        {
            get { return refVolList; }
            set
            {
                this.refVolList = value;
                this.DoNotify("RefVolList");
            }
        }

        /// <summary>
        /// VddVol has no matching list, so it is entered as free text rather than chosen from a set
        /// of entries.
        /// </summary>
        private string vddVol;
        public string VddVol
        {
            get { return vddVol; }
            set
            {
                this.vddVol = value;
                this.DoNotify("VddVol");
            }
        }

        /// <summary>
        /// The three PID gains are separate strings with no parsing here; for example, "0.5" and
        /// "abc" are stored alike. The notification name is "PID_KP", matching the property rather
        /// than the field pid_KP.
        /// </summary>
        private string pid_KP;
        public string PID_KP
        {
            get { return pid_KP; }
            set
            {
                this.pid_KP = value;
                this.DoNotify("PID_KP");
            }
        }

        private string pid_KI;
        public string PID_KI
        {
            get { return pid_KI; }
            set
            {
                this.pid_KI = value;
                this.DoNotify("PID_KI");
            }
        }

        private string pid_KD;
        public string PID_KD
        {
            get { return pid_KD; }
            set
            {
                this.pid_KD = value;
                this.DoNotify("PID_KD");
            }
        }

        private bool isDirectDrive;
        public bool IsDirectDrive
        {
            get { return isDirectDrive; }
            set
            {
                this.isDirectDrive = value;
                this.DoNotify("IsDirectDrive");
            }
        }

        /// <summary>
        /// Each sense block has the same shape: a bool switch, a choice with its list, and string
        /// settings. The switch does not clear or lock the others.
        /// </summary>
        private bool isVSense;
        public bool IsVSense
        {
            get { return isVSense; }
            set
            {
                this.isVSense = value;
                this.DoNotify("IsVSense");
            }
        }

        private string vSenseIO;
        public string VSenseIO
        {
            get { return vSenseIO; }
            set
            {
                this.vSenseIO = value;
                this.DoNotify("VSenseIO");
            }
        }

        private List<string> vSenseIOList;
        public List<string> VSenseIOList
        {
            get { return vSenseIOList; }
            set
            {
                this.vSenseIOList = value;
                this.DoNotify("VSenseIOList");
            }
        }

        /// <summary>
        /// No check keeps WorkVolMin at or below WorkVolMax; both are stored as given.
        /// </summary>
        private string workVolMax;
        public string WorkVolMax
        {
            get { return workVolMax; }
            set
            {
                this.workVolMax = value;
                this.DoNotify("WorkVolMax");
            }
        }

        private string workVolMin;
        public string WorkVolMin
        {
            get { return workVolMin; }
            set
            {
                this.workVolMin = value;
                this.DoNotify("WorkVolMin");
            }
        }

        private string highVRes;
        public string HighVRes
        {
            get { return highVRes; }
            set
            {
                this.highVRes = value;
                this.DoNotify("HighVRes");
            }
        }

        private string lowVRes;
        public string LowVRes
        {
            get { return lowVRes; }
            set
            {
                this.lowVRes = value;
                this.DoNotify("LowVRes");
            }
        }

        private bool isISense;
        public bool IsISense
        {
            get { return isISense; }
            set
            {
                this.isISense = value;
                this.DoNotify("IsISense");
            }
        }

        private string iSenseIO;
        public string ISenseIO
        {
            get { return iSenseIO; }
            set
            {
                this.iSenseIO = value;
                this.DoNotify("ISenseIO");
            }
        }

        /// <summary>
        /// Each sense block has its own choice list, so the same entry can appear in several lists,
        /// and nothing here stops two blocks from selecting the same one.
        /// </summary>
        private List<string> iSenseIOList;
        public List<string> ISenseIOList
        {
            get { return iSenseIOList; }
            set
            {
                this.iSenseIOList = value;
                this.DoNotify("ISenseIOList");
            }
        }

        private string overCurrent;
        public string OverCurrent
        {
            get { return overCurrent; }
            set
            {
                this.overCurrent = value;
                this.DoNotify("OverCurrent");
            }
        }

        private string overCurTime;
        public string OverCurTime
        {
            get { return overCurTime; }
            set
            {
                this.overCurTime = value;
                this.DoNotify("OverCurTime");
            }
        }

        private string sapIRes;
        public string SapIRes
        {
            get { return sapIRes; }
            set
            {
                this.sapIRes = value;
                this.DoNotify("SapIRes");
            }
        }

        private bool isTSense;
        public bool IsTSense
        {
            get { return isTSense; }
            set
            {
                this.isTSense = value;
                this.DoNotify("IsTSense");
            }
        }

        private string tSenseIO;
        public string TSenseIO
        {
            get { return tSenseIO; }
            set
            {
                this.tSenseIO = value;
                this.DoNotify("TSenseIO");
            }
        }

        private List<string> tSenseIOList;
        public List<string> TSenseIOList
        {
            get { return tSenseIOList; }
            set
            {
                this.tSenseIOList = value;
                this.DoNotify("TSenseIOList");
            }
        }

        private string highTRes;
        public string HighTRes
        {
            get { return highTRes; }
            set
            {
                this.highTRes = value;
                this.DoNotify("HighTRes");
            }
        }

        /// <summary>
        /// NtcTRes and NtcNRes are plain strings; any numeric meaning and unit come from whoever
        /// reads them.
        /// </summary>
        private string ntcTRes;
        public string NtcTRes
        {
            get { return ntcTRes; }
            set
            {
                this.ntcTRes = value;
                this.DoNotify("NtcTRes");
            }
        }

        private string ntcNRes;
        public string NtcNRes
        {
            get { return ntcNRes; }
            set
            {
                this.ntcNRes = value;
                this.DoNotify("NtcNRes");
            }
        }

        private string userCtrlMode;
        public string UserCtrlMode
        {
            get { return userCtrlMode; }
            set
            {
                this.userCtrlMode = value;
                this.DoNotify("UserCtrlMode");
            }
        }

        private List<string> userCtrlModeList;
        public List<string> UserCtrlModeList
        {
            get { return userCtrlModeList; }
            set
            {
                this.userCtrlModeList = value;
                this.DoNotify("UserCtrlModeList");
            }
        }

        private string keyIO;
        public string KeyIO
        {
            get { return keyIO; }
            set
            {
                this.keyIO = value;
                this.DoNotify("KeyIO");
            }
        }

        private List<string> keyIOList;
        public List<string> KeyIOList
        {
            get { return keyIOList; }
            set
            {
                this.keyIOList = value;
                this.DoNotify("KeyIOList");
            }
        }

        /// <summary>
        /// LongKeyTime keeps its value when IsLongKey is false, since the two setters are
        /// independent.
        /// </summary>
        private bool isLongKey;
        public bool IsLongKey
        {
            get { return isLongKey; }
            set
            {
                this.isLongKey = value;
                this.DoNotify("IsLongKey");
            }
        }

        private string longKeyTime;
        public string LongKeyTime
        {
            get { return longKeyTime; }
            set
            {
                this.longKeyTime = value;
                this.DoNotify("LongKeyTime");
            }
        }

        /// <summary>
        /// GearNum is an int and starts at 0. It is not linked to GearSpeed, so changing it neither
        /// adds nor removes KeySpd rows; for example, a GearNum of 3 with five rows in GearSpeed is
        /// not prevented.
        /// </summary>
        private int gearNum;
        public int GearNum
        {
            get { return gearNum; }
            set
            {
                this.gearNum = value;
                this.DoNotify("GearNum");
            }
        }

        /// <summary>
        /// Unlike the other choice lists this holds ints, matching the int type of GearNum.
        /// </summary>
        private List<int> gearNumList;
        public List<int> GearNumList
        {
            get { return gearNumList; }
            set
            {
                this.gearNumList = value;
                this.DoNotify("GearNumList");
            }
        }

        /// <summary>
        /// An ObservableCollection, so Add, Remove and Clear raise CollectionChanged and a bound
        /// view follows them. Edits to a KeySpd's Gear or Speed notify through that KeySpd, while
        /// assigning a new collection here notifies GearSpeed.
        /// </summary>
        private ObservableCollection<KeySpd> gearSpeed;
        public ObservableCollection<KeySpd> GearSpeed
        {
            get { return gearSpeed; }
            set
            {
                this.gearSpeed = value;
                this.DoNotify("GearSpeed");
            }
        }

        private string resolution;
        public string Resolution
        {
            get { return resolution; }
            set
            {
                this.resolution = value;
                this.DoNotify("Resolution");
            }
        }

        private List<string> resolutionList;
        public List<string> ResolutionList
        {
            get { return resolutionList; }
            set
            {
                this.resolutionList = value;
                this.DoNotify("ResolutionList");
            }
        }

        /// <summary>
        /// CurveIO takes its choices from CurveIOList and CurveIOType from IoTypeList; the two
        /// selections are set independently.
        /// </summary>
        private string curveIO;
        public string CurveIO
        {
            get { return curveIO; }
            set
            {
                this.curveIO = value;
                this.DoNotify("CurveIO");
            }
        }

        private List<string> ioTypeList;
        public List<string> IoTypeList
        {
            get { return ioTypeList; }
            set
            {
                this.ioTypeList = value;
                this.DoNotify("IoTypeList");
            }
        }

        private string curveIOType;
        public string CurveIOType
        {
            get { return curveIOType; }
            set
            {
                this.curveIOType = value;
                this.DoNotify("CurveIOType");
            }
        }

        private List<string> curveIOList;
        public List<string> CurveIOList
        {
            get { return curveIOList; }
            set
            {
                this.curveIOList = value;
                this.DoNotify("CurveIOList");
            }
        }

        /// <summary>
        /// CurveNum is text and is not linked to SpdCurvesList; changing it does not resize the
        /// collection, so "4" with two SpdCurves entries is accepted.
        /// </summary>
        private string curveNum;
        public string CurveNum
        {
            get { return curveNum; }
            set
            {
                this.curveNum = value;
                this.DoNotify("CurveNum");
            }
        }

        private List<string> curveNumList;
        public List<string> CurveNumList
        {
            get { return curveNumList; }
            set
            {
                this.curveNumList = value;
                this.DoNotify("CurveNumList");
            }
        }

        /// <summary>
        /// Like GearSpeed, an ObservableCollection: adding or removing rows raises
        /// CollectionChanged, and edits to a row's InSeries or RpmTarget notify through that row.
        /// </summary>
        private ObservableCollection<SpdCurves> spdCurvesList;
        public ObservableCollection<SpdCurves> SpdCurvesList
        {
            get { return spdCurvesList; }
            set
            {
                this.spdCurvesList = value;
                this.DoNotify("SpdCurvesList");
            }
        }

        /// <summary>
        /// DebugIO and DebugIOList keep their values when IsDebug is false.
        /// </summary>
        private bool isDebug;
        public bool IsDebug
        {
            get { return isDebug; }
            set
            {
                this.isDebug = value;
                this.DoNotify("IsDebug");
            }
        }

        private List<string> debugIOList;
        public List<string> DebugIOList
        {
            get { return debugIOList; }
            set
            {
                this.debugIOList = value;
                this.DoNotify("DebugIOList");
            }
        }

        private string debugIO;
        public string DebugIO
        {
            get { return debugIO; }
            set
            {
                this.debugIO = value;
                this.DoNotify("DebugIO");
            }
        }

        private bool isFgOut;
        public bool IsFgOut
        {
            get { return isFgOut; }
            set
            {
                this.isFgOut = value;
                this.DoNotify("IsFgOut");
            }
        }

        /// <summary>
        /// FgOutIO keeps its value when IsFgOut is false, as with the other switch-and-choice
        /// pairs.
        /// </summary>
        private List<string> fgOutIOList;
        public List<string> FgOutIOList
        {
            get { return fgOutIOList; }
            set
            {
                this.fgOutIOList = value;
                this.DoNotify("FgOutIOList");
            }
        }

        private string fgOutIO;
        public string FgOutIO
        {
            get { return fgOutIO; }
            set
            {
                this.fgOutIO = value;
                this.DoNotify("FgOutIO");
            }
        }

        /// <summary>
        /// Stored as free text with no matching list.
        /// </summary>
        private string fgPolse;
        public string FgPolse
        {
            get { return fgPolse; }
            set
            {
                this.fgPolse = value;
                this.DoNotify("FgPolse");
            }
        }

        #endregion

        /// <summary>
        /// A public field rather than a property, so neither assigning a new dictionary nor
        /// changing its entries raises a notification. It starts empty and this class never fills
        /// it. Keys are unique: Add with an existing key throws, while the indexer overwrites the
        /// entry.
        /// </summary>
        public Dictionary<string, string> DefTable = new Dictionary<string, string>();

        /// <summary>
        /// Creates empty collections so callers can add entries without null checks; every string
        /// stays null, every bool false and GearNum 0. Assigning through the properties runs
        /// DoNotify for each, but no handler can be subscribed while the constructor is still
        /// running.
        /// </summary>
        public MotorParas()
        {
            this.SysFreqList = new List<string>();
            this.MosCtrlList = new List<string>();
            this.DirectionList = new List<string>();
            this.DirectionIOList = new List<string>();
            this.SpdCtrlModeList = new List<string>();
            this.PwmHighSideOutputList = new List<string>();
            this.PwmLowSideOutputList = new List<string>();
            this.BemfDetcModeList = new List<string>();
            this.BemfDetcGlitchList = new List<string>();
            this.DelayComAngleList = new List<string>();
            this.DemagnetizationTimeList = new List<string>();
            this.VSenseIOList = new List<string>();
            this.ISenseIOList = new List<string>();
            this.TSenseIOList = new List<string>();
            this.UserCtrlModeList = new List<string>();
            this.KeyIOList = new List<string>();
            this.GearNumList = new List<int>();
            // GearSpeed and SpdCurvesList get ObservableCollection instances, so later Add calls
            // on them are seen by bound views, unlike Add on the List<string> collections.
            this.GearSpeed = new ObservableCollection<KeySpd>();
            this.ResolutionList = new List<string>();
            this.CurveIOList = new List<string>();
            this.CurveNumList = new List<string>();
            this.IoTypeList = new List<string>();
            this.SpdCurvesList = new ObservableCollection<SpdCurves>();
            this.DebugIOList = new List<string>();
            this.FgOutIOList = new List<string>();
            this.LcDeGlitchList = new List<string>();
            this.RefVolList = new List<string>();
        }
    }
}
