/*
 * Generates motor-controller firmware projects and keeps the chip, package, IDE and a MotorParas
 * settings object in step with the UI through commands. PinTable maps each enabled feature to the
 * pin it occupies. The feature toggles claim default pins from DefTable and release pins when a
 * feature is switched off, and SelectPinEnableFunction refuses a pin another feature holds. Both
 * generate commands validate through CheckParameters, which also works out a speed scaling factor.
 * CodeGenerator then writes register state, headers, sources and project files, partly by filling
 * placeholders in embedded templates, and drives the IDE through cmd.exe to open the project or to
 * build, and optionally program, a PDK image. Settings round-trip through an ini file, and a
 * version check can download and start an update package.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

using LiveCharts;
using LiveCharts.Defaults;
using System.Windows.Forms;
using BLDC_CTRL2.Models;
using BLDC_CTRL2.Common;
using BLDC_CTRL2.Enums;
using BLDC_CTRL2.Update;
using BLDC_CTRL2.Views;
using System.Package.Wizard.Global.Message;

namespace BLDC_CTRL2.ViewModels
{
    /// <summary>
    /// Derives from NotifyBase, whose DoNotify raises change notifications. Every bindable property
    /// below stores its value and then calls DoNotify with its own name as a string, so that string
    /// must match the property name for bindings to refresh.
    /// </summary>
    public class MainViewModel : NotifyBase
    {
        /// <summary>
        /// Supplies the project name derived from a path and the list of locally found IDE names
        /// that fills IdeList.
        /// </summary>
        private CommonProxy commonProxy = new CommonProxy();
        /// <summary>
        /// Holds user preferences: the ProjectPath and IsOnBoard setters write through it, and
        /// GetUserConfigs reads the stored values back at startup.
        /// </summary>
        private InitializeConfig initConfig = new InitializeConfig();

        /// <summary>
        /// Chip lookups used throughout: the package list, the default MotorParas per package, gear
        /// speed and curve tables per speed-control mode, and candidate curve pins per control
        /// mode. The selected chip and package are passed in each call.
        /// </summary>
        private MF324BldcHelper mf324BldcHelper=new MF324BldcHelper();
        /// <summary>
        /// Applies a preset, chosen by its position in ApplicationTypeList, to the current
        /// MotorParas.
        /// </summary>
        private MF324AppHelper mf324AppHelper = new MF324AppHelper();

        /// <summary>
        /// Port A working register as text in binary literal form, one character per bit with bit 7
        /// leftmost after the prefix. SetWorkRegister resets it to this value and edits single
        /// characters, and create_profile_h_file writes it out as WorkReg.
        /// </summary>
        private string Reg_PADIER = "0b1111_1000";
        /// <summary>
        /// Port B register in the same format. SetWorkRegister resets and edits it alongside
        /// Reg_PADIER.
        /// </summary>
        private string Reg_PBDIER = "0b1111_1111";

        /// <summary>
        /// Maps a feature key to the pin it uses, for example "VSense" to "PA4". The selection
        /// handlers keep one pin per feature and refuse a pin another key already holds.
        /// SetWorkRegister reads this table, and getting_parameters rebuilds it.
        /// </summary>
        private Dictionary<string, string> PinTable=new Dictionary<string, string>();

        /// <summary>
        /// Queries the remote version service used by GetSoftwareVersion.
        /// </summary>
        private UpdateManagement updateManagement = new UpdateManagement(new HttpRestClient());
        /// <summary>
        /// Full paths of the files written by the latest CodeGenerator run, each assigned just
        /// before its create_ method is called. prj_file is checked again and handed to the IDE in
        /// project mode.
        /// </summary>
        private string extern_h_file;
        private string io_h_file;
        private string pre_file;
        private string prj_file;
        private string profile_h_file;
        private string funcdef_h_file;
        private string funcdef_c_file;
        private string constdef_h_file;
        private string fppa1_h_file;
        private string fppa1_c_file;
        private string fppa5_h_file;
        private string fppa5_c_file;
        private string project_c_file;
        private string uart_c_file;
        private string project_ini_file;
        private string fan_test_c_file;
        private string type_h_file;
        private string sensorlessmacro_srt_file;

        /// <summary>
        /// Set by CheckParameters when any target speed gives a factor above 1. While it is set,
        /// the generators multiply the pole counts and divide the speeds by MultipleSpeed.
        /// </summary>
        private bool SpeedOverCntBit;
        /// <summary>
        /// Divisor for emitted speeds and multiplier for MOTOR_POLES and FG_Polse. It is 1 unless
        /// CheckParameters raised it on the latest validation.
        /// </summary>
        private int MultipleSpeed;

        /// <summary>
        /// Backing field of SelectChip, passed to every mf324BldcHelper lookup.
        /// </summary>
        private string selectChip= "MF324";

        /// <summary>
        /// Output folder for CodeGenerator. In code mode it is the project folder under
        /// ProjectPath; in PDK mode it is a Temps folder under the application base directory.
        /// </summary>
        private string ProjectFolder;
        /// <summary>
        /// Set to x0001 only while an existing project folder is being deleted, so the command's
        /// catch can tell a failed overwrite from other errors. Both commands reset it in finally.
        /// </summary>
        private ErrorCode ErrorCode;

        /// <summary>
        /// Wires each command to its handler with an always-true CanExecute, then loads stored
        /// settings, fills the lists, draws the curve and starts the version check. The order
        /// matters because each later step reads state an earlier one set.
        /// </summary>
        public MainViewModel()
        {
            NavigationCommand = new CommandBase();
            NavigationCommand.DoExecute = new Action<object>(NavigationFunction);
            NavigationCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectChipCommand = new CommandBase();
            SelectChipCommand.DoExecute = new Action<object>(SelectChipFunction);
            SelectChipCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectPackCommand = new CommandBase();
            SelectPackCommand.DoExecute = new Action<object>(SelectPackFunction);
            SelectPackCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectAppTypeCommand = new CommandBase();
            SelectAppTypeCommand.DoExecute = new Action<object>(SelectAppTypeFunction);
            SelectAppTypeCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectDirectionCommand = new CommandBase();
            SelectDirectionCommand.DoExecute = new Action<object>(SelectDirectionFunction);
            SelectDirectionCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectDebugCommand = new CommandBase();
            SelectDebugCommand.DoExecute = new Action<object>(SelectDebugFunction);
            SelectDebugCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectDebugPinCommand = new CommandBase();
            SelectDebugPinCommand.DoExecute = new Action<object>(SelectDebugPinFunction);
            SelectDebugPinCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectStartAgainstWindCommand = new CommandBase();
            SelectStartAgainstWindCommand.DoExecute = new Action<object>(SelectStartAgainstWindFunction);
            SelectStartAgainstWindCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectFgOutCommand = new CommandBase();
            SelectFgOutCommand.DoExecute = new Action<object>(SelectFgOutFunction);
            SelectFgOutCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectPinEnableCommand = new CommandBase();
            SelectPinEnableCommand.DoExecute = new Action<object>(SelectPinEnableFunction);
            SelectPinEnableCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectSpdCtrlCommand = new CommandBase();
            SelectSpdCtrlCommand.DoExecute = new Action<object>(SelectSpdCtrlFunction);
            SelectSpdCtrlCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectLcProtectCommand = new CommandBase();
            SelectLcProtectCommand.DoExecute = new Action<object>(SelectLcProtectFunction);
            SelectLcProtectCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectVSenseCommand = new CommandBase();
            SelectVSenseCommand.DoExecute = new Action<object>(SelectVSenseFunction);
            SelectVSenseCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectISenseCommand = new CommandBase();
            SelectISenseCommand.DoExecute = new Action<object>(SelectISenseFunction);
            SelectISenseCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectTSenseCommand = new CommandBase();
            SelectTSenseCommand.DoExecute = new Action<object>(SelectTSenseFunction);
            SelectTSenseCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectUserCtrlModeCommand = new CommandBase();
            SelectUserCtrlModeCommand.DoExecute = new Action<object>(SelectUserCtrlModeFunction);
            SelectUserCtrlModeCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectKeyGearCommand = new CommandBase();
            SelectKeyGearCommand.DoExecute = new Action<object>(SelectKeyGearFunction);
            SelectKeyGearCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            SelectCurveCommand = new CommandBase();
            SelectCurveCommand.DoExecute = new Action<object>(SelectCurveFunction);
            SelectCurveCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            PdkGeneratorCommand = new CommandBase();
            PdkGeneratorCommand.DoExecute = new Action<object>(PdkGeneratorFunction);
            PdkGeneratorCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            CodeGeneratorCommand = new CommandBase();
            CodeGeneratorCommand.DoExecute = new Action<object>(CodeGeneratorFunction);
            CodeGeneratorCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            CheckUpdateCommand = new CommandBase();
            CheckUpdateCommand.DoExecute = new Action<object>(CheckUpdateFunction);
            CheckUpdateCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            GetParametersCommand = new CommandBase();
            GetParametersCommand.DoExecute = new Action<object>(GetParametersFunction);
            GetParametersCommand.DoCanExecute = new Func<object, bool>((o) => { return true; });

            //读取用户配置
            GetUserConfigs();

            // Shows the WPF resource assembly's version. GetSoftwareVersion compares the server
            // version against the executing assembly's version instead.
            VersionNum = System.Windows.Application.ResourceAssembly.GetName().Version.ToString();
            // Runs after GetUserConfigs has set ProjectPath, so the name is derived from the
            // stored folder or the desktop fallback.
            ProjectName = commonProxy.GetProjectName(ProjectPath);

            // When no IDE is found, SelectIde stays null and both generate commands stop with a
            // warning.
            IdeList = commonProxy.GetLocalIDE();
            if (IdeList.Count > 0)
                SelectIde = IdeList[0];

            // MotorParas is only loaded when the chip reports at least one package. DrawCurveGraph
            // below dereferences MotorParas, so an empty package list would make it throw.
            PackList = mf324BldcHelper.GetPackages(SelectChip);
            if (PackList.Count > 0)
            {
                SelectPack = PackList[0];
                MotorParas = mf324BldcHelper.GetMotorArgs(SelectChip, SelectPack);
                // Registers the package's default curve pin in PinTable, so later pin choices see
                // that pin as taken.
                SelectPinEnableFunction("Curve");
            }

            // Created before DrawCurveGraph, which clears this collection and refills it from
            // MotorParas.SpdCurvesList.
            SeriesValues = new ChartValues<ObservablePoint>();
            DrawCurveGraph();

            // A label's index in this list is the preset code sent to GetAppType, so the order of
            // these entries matters. "UserDefine" is 0 and "3.7V P+N" is 3.
            ApplicationTypeList = new List<string>();
            ApplicationTypeList.Add("UserDefine");
            ApplicationTypeList.Add("7.4V P+N");
            ApplicationTypeList.Add("7.4V N+N");
            ApplicationTypeList.Add("3.7V P+N");
            ApplicationType = ApplicationTypeList[0];

            // Automatic check that is not awaited. Passing false keeps it silent unless the server
            // asks for a popup or the version gap forces an update.
            GetSoftwareVersion(false);
        }

        private string versionNum;
        public string VersionNum
        {
            get { return versionNum; }
            set
            {
                versionNum = value;
                this.DoNotify("VersionNum");
            }
        }

        private int pageIndex;
        /// <summary>
        /// Selected page of the main view, set by NavigationFunction from a command parameter.
        /// </summary>
        public int PageIndex
        {
            get { return pageIndex; }
            set
            {
                pageIndex = value;
                this.DoNotify("PageIndex");
            }
        }

        private string projectName;
        public string ProjectName
        {
            get { return projectName; }
            set
            {
                projectName = value;
                this.DoNotify("ProjectName");
            }
        }

        private string projectPath;
        /// <summary>
        /// Setting the path also stores it through initConfig, so the next start reopens the same
        /// folder if it still exists.
        /// </summary>
        public string ProjectPath
        {
            get { return projectPath; }
            set
            {
                projectPath = value;
                this.DoNotify("ProjectPath");
                //初始化配置项赋值
                initConfig.SetProjectPath(projectPath);
            }
        }

        public string SelectChip
        {
            get { return selectChip; }
            set
            {
                selectChip = value;
                this.DoNotify("SelectChip");
            }
        }

        private string selectPack;
        public string SelectPack
        {
            get { return selectPack; }
            set
            {
                selectPack = value;
                this.DoNotify("SelectPack");
            }
        }

        private List<string> packList;
        public List<string> PackList
        {
            get { return packList; }
            set
            {
                packList = value;
                this.DoNotify("PackList");
            }
        }

        private List<string> applicationTypeList;
        public List<string> ApplicationTypeList
        {
            get { return applicationTypeList; }
            set
            {
                applicationTypeList = value;
                this.DoNotify("ApplicationTypeList");
            }
        }

        private string applicationType;
        public string ApplicationType
        {
            get { return applicationType; }
            set
            {
                applicationType = value;
                this.DoNotify("ApplicationType");
            }
        }

        private string selectIde;
        public string SelectIde
        {
            get { return selectIde; }
            set
            {
                selectIde = value;
                this.DoNotify("SelectIde");
            }
        }

        private List<string> ideList;
        public List<string> IdeList
        {
            get { return ideList; }
            set
            {
                ideList = value;
                this.DoNotify("IdeList");
            }
        }

        private bool isOnBoard;
        /// <summary>
        /// Stored like ProjectPath. create_pre_file reads it to decide whether a writer package
        /// line is emitted at all.
        /// </summary>
        public bool IsOnBoard
        {
            get { return isOnBoard; }
            set
            {
                isOnBoard = value;
                this.DoNotify("IsOnBoard");
                //初始化配置项赋值
                initConfig.SetIsOnBoard(IsOnBoard);
            }
        }

        private bool hasNewVersion;
        /// <summary>
        /// True after GetSoftwareVersion finds an enabled server version newer than the running
        /// assembly; false when none is found.
        /// </summary>
        public bool HasNewVersion
        {
            get { return hasNewVersion; }
            set
            {
                hasNewVersion = value;
                this.DoNotify("HasNewVersion");
            }
        }

        private string newVersionNum;
        public string NewVersionNum
        {
            get { return newVersionNum; }
            set
            {
                newVersionNum = value;
                this.DoNotify("NewVersionNum");
            }
        }

        private bool isClose;
        /// <summary>
        /// Only ever set to true, and only by the update paths, so bound views can react to a
        /// pending update or install.
        /// </summary>
        public bool IsClose
        {
            get { return isClose; }
            set
            {
                isClose = value;
                this.DoNotify("IsClose");
            }
        }

        private MotorParas motorParas;
        /// <summary>
        /// Only replacing the whole object raises a notification here; the handlers below edit its
        /// members in place.
        /// </summary>
        public MotorParas MotorParas
        {
            get { return motorParas; }
            set
            {
                motorParas = value;
                this.DoNotify("MotorParas");
            }
        }

        private ChartValues<ObservablePoint> _seriesValues;
        /// <summary>
        /// Curve points plotted with LiveCharts, with X as the input value and Y as the output
        /// target. CheckParameters, create_project_c_file and setting_parameters read the first
        /// CurveNum points from this collection.
        /// </summary>
        public ChartValues<ObservablePoint> SeriesValues
        {
            get { return _seriesValues; }
            set
            {
                _seriesValues = value;
                this.DoNotify("SeriesValues");
            }
        }

        public CommandBase NavigationCommand { get; set; }
        /// <summary>
        /// Null parameters are ignored. Any other parameter goes through Convert.ToInt32, so
        /// non-numeric text throws.
        /// </summary>
        private void NavigationFunction(object obj)
        {
            if (obj == null)
                return;
            PageIndex = Convert.ToInt32(obj);
        }

        public CommandBase SelectChipCommand { get; set; }
        private void SelectChipFunction(object obj)
        {
        }

        public CommandBase SelectAppTypeCommand { get; set; }
        /// <summary>
        /// Passes the chosen label's position as text; for example "7.4V N+N" becomes "2". A label
        /// that is not in the list gives "-1".
        /// </summary>
        private void SelectAppTypeFunction(object obj)
        {
            if (obj == null)
                return;

            int index = ApplicationTypeList.IndexOf(obj.ToString());
            mf324AppHelper.GetAppType(index.ToString(), motorParas);
        }

        public CommandBase SelectPackCommand { get; set; }
        private void SelectPackFunction(object obj)
        {
        }

        public CommandBase SelectDirectionCommand { get; set; }
        private void SelectDirectionFunction(object obj)
        {
            // Only the third DirectionList entry uses a direction pin. Any other direction clears
            // DirectionIO and frees its PinTable entry, so another feature can take that pin.
            if (MotorParas.DirectionList.IndexOf(MotorParas.Direction) != 2)
            {
                MotorParas.DirectionIO = "";
                if (PinTable.ContainsKey("Direction"))
                    PinTable.Remove("Direction");
            }
            else
            {
                // Claims the default direction pin only when no feature holds it yet; otherwise
                // the user has to pick another pin.
                if (!PinTable.ContainsValue(MotorParas.DefTable["Direction"]))
                {
                    MotorParas.DirectionIO = MotorParas.DefTable["Direction"];
                    SelectPinEnableFunction("Direction");
                }
            }
        }

        public CommandBase SelectDebugCommand { get; set; }
        private void SelectDebugFunction(object obj)
        {
            // Turning debug off releases its pin. Turning it on claims nothing, so the pin must be
            // picked explicitly, and CheckParameters refuses generation without one.
            if (!MotorParas.IsDebug)
            {
                MotorParas.DebugIO = "";
                if (PinTable.ContainsKey("Debug"))
                    PinTable.Remove("Debug");
            }
        }

        public CommandBase SelectDebugPinCommand { get; set; }
        private void SelectDebugPinFunction(object obj)
        {
        }

        public CommandBase SelectStartAgainstWindCommand { get; set; }
        private void SelectStartAgainstWindFunction(object obj)
        {
            // Power recoil prevention is only kept while start-against-wind detection is on, so
            // switching detection off clears it as well.
            if (!MotorParas.StartAgainstWind && MotorParas.StartPowerPreventRecoil)
            {
                MotorParas.StartPowerPreventRecoil = false;
            }
        }


        public CommandBase SelectFgOutCommand { get; set; }
        private void SelectFgOutFunction(object obj)
        {
            // Mirrors the direction handler: switching FG off releases its pin, and switching it
            // on claims the default FG pin from DefTable if that pin is free.
            if (!MotorParas.IsFgOut)
            {
                MotorParas.FgOutIO = "";
                if (PinTable.ContainsKey("FG"))
                    PinTable.Remove("FG");
            }
            else
            {
                if (!PinTable.ContainsValue(MotorParas.DefTable["FG"]))
                {
                    MotorParas.FgOutIO = MotorParas.DefTable["FG"];
                    SelectPinEnableFunction("FG");
                }
            }
        }

        public CommandBase SelectPinEnableCommand { get; set; }
        /// <summary>
        /// Records the pin currently set for the feature named by obj in PinTable. The pin is
        /// rejected and cleared when a different feature already owns it.
        /// </summary>
        private void SelectPinEnableFunction(object obj)
        {
            if (obj == null)
                return;

            // An unrecognised key leaves pin empty but is still stored under that key further
            // down.
            string pin="";
            string key = obj.ToString();
            switch (key)
            {
                case "Direction":
                    pin = MotorParas.DirectionIO;
                    break;
                case "VSense":
                    pin = MotorParas.VSenseIO;
                    break;
                case "ISense":
                    pin = MotorParas.ISenseIO;
                    break;
                case "TSense":
                    pin = MotorParas.TSenseIO;
                    break;
                case "Key":
                    pin= MotorParas.KeyIO;
                    break;
                case "Curve":
                    pin= MotorParas.CurveIO;
                    break;
                case "Debug":
                    pin = MotorParas.DebugIO;
                    break;
                case "FG":
                    pin = MotorParas.FgOutIO;
                    break;
                default:
                    break;
            }

            // An empty table has nothing to clash with, so the pair goes straight in.
            if (PinTable.Count == 0)
            {
                PinTable.Add(key, pin);
            }
            else
            {
                bool isExsit = false;
                // Checks every other feature. The same key with the same pin is a re-selection,
                // not a clash. An empty pin is still a value, so two features that both have no
                // pin also count as a match.
                foreach (KeyValuePair<string, string> kv in PinTable)
                {
                    if (kv.Value == pin && kv.Key != key)
                    {
                        isExsit = true;
                        System.Windows.MessageBox.Show("该引脚已被使用，请重新选择！", "提示："
                            , MessageBoxButton.OK, MessageBoxImage.Warning);
                        // Removing an entry inside the foreach works only because the loop breaks
                        // right after, before the enumerator moves on over the changed dictionary.
                        if (PinTable.ContainsKey(key))
                            PinTable.Remove(key);

                        // Clears the rejected feature's IO so the UI no longer shows the
                        // duplicate. For example, choosing PA5 for VSense while Curve owns PA5
                        // leaves VSenseIO empty and Curve untouched.
                        switch (key)
                        {
                            case "Direction":
                                MotorParas.DirectionIO = "";
                                break;
                            case "VSense":
                                MotorParas.VSenseIO = "";
                                break;
                            case "ISense":
                                MotorParas.ISenseIO = "";
                                break;
                            case "TSense":
                                MotorParas.TSenseIO = "";
                                break;
                            case "Key":
                                MotorParas.KeyIO = "";
                                break;
                            case "Curve":
                                MotorParas.CurveIO = "";
                                break;
                            case "Debug":
                                MotorParas.DebugIO = "";
                                break;
                            case "FG":
                                MotorParas.FgOutIO = "";
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                }
                // With no clash, the feature's earlier pin is overwritten or a new entry is added,
                // so each key keeps exactly one pin.
                if (!isExsit)
                {
                    if (PinTable.ContainsKey(key))
                        PinTable[key] = pin;
                    else
                        PinTable.Add(key, pin);
                }
            }

        }

        /// <summary>
        /// Returns false when any feature in PinTable currently holds the pin, and true otherwise.
        /// </summary>
        private bool PinUsableCheck(string pin)
        {
            if (PinTable.ContainsValue(pin))
                return false;

            return true;
        }

        public CommandBase SelectSpdCtrlCommand { get; set; }
        /// <summary>
        /// Reloads the chip's gear speeds and curve table for the new speed-control mode, resizes
        /// the table for the active user mode to its configured count, and then redraws the plot
        /// from SpdCurvesList.
        /// </summary>
        private void SelectSpdCtrlFunction(object obj)
        {
            //需要修改按键设置的引用
            MotorParas.GearSpeed = mf324BldcHelper.GetKeySpdCtrlArgs(SelectChip, SelectPack, MotorParas.SpdCtrlMode);
            // The gear list is resized only in Key mode; in PWM mode the plotted points are
            // resized instead.
            if (MotorParas.UserCtrlMode == "Key")
                SelectKeyGearFunction(null);
            //需要修改曲线设置的引用
            MotorParas.SpdCurvesList = mf324BldcHelper.GetCurveSpdCtrlArgs(SelectChip, SelectPack, MotorParas.SpdCtrlMode);
            if (MotorParas.UserCtrlMode == "PWM")
                SelectCurveFunction(null);

            DrawCurveGraph();
        }

        public CommandBase SelectLcProtectCommand { get; set; }
        private void SelectLcProtectFunction(object obj)
        {
        }

        public CommandBase SelectVSenseCommand { get; set; }
        /// <summary>
        /// Switching voltage sensing off frees the pin only if one was set. Switching it on claims
        /// the default pin when no feature owns it, going through SelectPinEnableFunction so that
        /// PinTable stays consistent.
        /// </summary>
        private void SelectVSenseFunction(object obj)
        {
            if (!MotorParas.IsVSense)
            {
                if (MotorParas.VSenseIO != "")
                {
                    MotorParas.VSenseIO = "";
                    //从使用列表中移除该引脚
                    if (PinTable.ContainsKey("VSense"))
                        PinTable.Remove("VSense");
                }
            }
            else
            {
                if (!PinTable.ContainsValue(MotorParas.DefTable["VSense"]))
                {
                    MotorParas.VSenseIO = MotorParas.DefTable["VSense"];
                    SelectPinEnableFunction("VSense");
                }
            }
        }

        public CommandBase SelectISenseCommand { get; set; }
        /// <summary>
        /// Same claim-and-release rules as SelectVSenseFunction, applied to the current-sense pin
        /// and its PinTable key.
        /// </summary>
        private void SelectISenseFunction(object obj)
        {
            if (!MotorParas.IsISense)
            {
                if (MotorParas.ISenseIO != "")
                {
                    MotorParas.ISenseIO = "";
                    //从使用列表中移除该引脚
                    if (PinTable.ContainsKey("ISense"))
                        PinTable.Remove("ISense");
                }
            }
            else
            {
                if (!PinTable.ContainsValue(MotorParas.DefTable["ISense"]))
                {
                    MotorParas.ISenseIO = MotorParas.DefTable["ISense"];
                    SelectPinEnableFunction("ISense");
                }
            }
        }

        public CommandBase SelectTSenseCommand { get; set; }
        /// <summary>
        /// Same claim-and-release rules as SelectVSenseFunction, applied to the temperature-sense
        /// pin and its PinTable key.
        /// </summary>
        private void SelectTSenseFunction(object obj)
        {
            if (!MotorParas.IsTSense)
            {
                if (MotorParas.TSenseIO != "")
                {
                    MotorParas.TSenseIO = "";
                    //从使用列表中移除该引脚
                    if (PinTable.ContainsKey("TSense"))
                        PinTable.Remove("TSense");
                }
            }
            else
            {
                if (!PinTable.ContainsValue(MotorParas.DefTable["TSense"]))
                {
                    MotorParas.TSenseIO = MotorParas.DefTable["TSense"];
                    SelectPinEnableFunction("TSense");
                }
            }
        }

        public CommandBase SelectUserCtrlModeCommand { get; set; }
        /// <summary>
        /// Key control and curve control share the user-input role. Switching mode therefore
        /// releases the other mode's pin before claiming the new mode's default pin.
        /// </summary>
        private void SelectUserCtrlModeFunction(object obj)
        {
            if (MotorParas.UserCtrlMode == "Key")
            {
                if (MotorParas.CurveIO != "")
                {
                    MotorParas.CurveIO = "";
                    //从使用列表中移除该引脚
                    if (PinTable.ContainsKey("Curve"))
                        PinTable.Remove("Curve");
                }

                //当前引脚不在使用列表中，使用这个引脚
                if (!PinTable.ContainsValue(MotorParas.DefTable["Key"]))
                {
                    MotorParas.KeyIO = MotorParas.DefTable["Key"];
                    SelectPinEnableFunction("Key");
                }
            }
            else
            {
                if (MotorParas.KeyIO != "")
                {
                    MotorParas.KeyIO = "";
                    //从使用列表中移除该引脚
                    if (PinTable.ContainsKey("Key"))
                        PinTable.Remove("Key");
                }

                // PWM and ADC have their own pin candidates, so CurveIO is cleared and CurveIOList
                // is reloaded from the helper for the chosen mode.
                if (MotorParas.UserCtrlMode == "PWM")
                {
                    //需要修改曲线设置的引用
                    MotorParas.CurveIO = "";
                    MotorParas.CurveIOList = mf324BldcHelper.GetCurveIOCtrlArgs(SelectChip, SelectPack, "PWM");
                }
                else if (MotorParas.UserCtrlMode == "ADC")
                {
                    //需要修改曲线设置的引用
                    MotorParas.CurveIO = "";
                    MotorParas.CurveIOList = mf324BldcHelper.GetCurveIOCtrlArgs(SelectChip, SelectPack, "ADC");
                }

                //当前引脚不在使用列表中，使用这个引脚
                if (!PinTable.ContainsValue(MotorParas.DefTable["Curve"]))
                {
                    MotorParas.CurveIO = MotorParas.DefTable["Curve"];
                    SelectPinEnableFunction("Curve");
                }
            }
        }

        public CommandBase SelectKeyGearCommand { get; set; }
        /// <summary>
        /// Resizes GearSpeed to GearNum, dropping entries from the end or appending new gears at
        /// speed "0". For example, GearNum 5 with 3 entries appends gears "4" and "5", and GearNum
        /// 2 with 4 entries removes the last two. Existing entries keep their speeds.
        /// </summary>
        private void SelectKeyGearFunction(object obj)
        {
            int curGearNum = Convert.ToInt32(MotorParas.GearNum);
            int realGearnum = MotorParas.GearSpeed.Count;

            if (curGearNum < realGearnum)
            {
                for (int i = 0; i < realGearnum - curGearNum; i++)
                {
                    MotorParas.GearSpeed.RemoveAt(MotorParas.GearSpeed.Count - 1);
                }
            }
            else
            {
                for (int i = 0; i < curGearNum- realGearnum; i++)
                {
                    MotorParas.GearSpeed.Add(new KeySpd() { Gear = (realGearnum + i + 1).ToString(), Speed = "0" });
                }
            }
        }

        public CommandBase SelectCurveCommand { get; set; }
        /// <summary>
        /// Resizes the plotted points to CurveNum the same way, padding with points at (0,0); for
        /// example, CurveNum "4" with 6 points drops the last two. CurveNum is text, so a
        /// non-numeric value throws here.
        /// </summary>
        private void SelectCurveFunction(object obj)
        {
            int curCurveNum = Convert.ToInt32(MotorParas.CurveNum);
            int realCurveNum = SeriesValues.Count;

            if (curCurveNum < realCurveNum)
            {
                for (int i = 0; i < realCurveNum - curCurveNum; i++)
                {
                    SeriesValues.RemoveAt(SeriesValues.Count - 1);
                }
            }
            else
            {
                for (int i = 0; i < curCurveNum- realCurveNum; i++)
                {
                    SeriesValues.Add(new ObservablePoint() { X=0,Y=0 });
                }
            }
        }

        /// <summary>
        /// Rebuilds the plot from the first CurveNum rows of SpdCurvesList, converting InSeries to
        /// X and RpmTarget to Y. It throws if the list has fewer rows than CurveNum.
        /// </summary>
        private void DrawCurveGraph()
        {
            SeriesValues.Clear();
            int nums = Convert.ToInt32(MotorParas.CurveNum);
            for (int i = 0; i < nums; i++)
            {
                SeriesValues.Add(new ObservablePoint { X = Convert.ToDouble(MotorParas.SpdCurvesList[i].InSeries), Y = Convert.ToDouble(MotorParas.SpdCurvesList[i].RpmTarget) });
            }
        }

        /// <summary>
        /// Falls back to the desktop when the stored path is missing or no longer exists. Assigning
        /// ProjectPath writes the chosen path back through initConfig.
        /// </summary>
        private void GetUserConfigs()
        {
            var storePath = initConfig.GetProjectPath();
            if (Directory.Exists(storePath))
                ProjectPath = storePath;
            else
                ProjectPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);

            IsOnBoard = initConfig.GetIsOnBoard();
        }

        public BLDC_CTRL2.Common.CommandBase PdkGeneratorCommand { get; set; }
        /// <summary>
        /// Builds a firmware image rather than a project. The files go into a freshly cleared Temps
        /// folder under the application directory, and CodeGenerator then compiles them in a
        /// background task.
        /// </summary>
        private void PdkGeneratorFunction(object obj)
        {
            try
            {
                // Must be set before CodeGenerator runs, because CodeGenerator reads it to choose
                // the compile branch over the open-in-IDE branch.
                IsProjectMode = false;
                if (string.IsNullOrEmpty(ProjectName))
                {
                    System.Windows.MessageBox.Show("请输入工程名称！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (string.IsNullOrEmpty(ProjectPath))
                {
                    System.Windows.MessageBox.Show("请输入工程路径！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (string.IsNullOrEmpty(SelectIde))
                {
                    System.Windows.MessageBox.Show("未检测到可用的IDE，请至官网下载最新版本的IDE！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // The old Temps folder is deleted each time, so the ERR log and PDK checked later
                // can only come from this run.
                ProjectFolder = AppDomain.CurrentDomain.BaseDirectory + "Temps";
                if (Directory.Exists(ProjectFolder))
                    Directory.Delete(ProjectFolder, true);

                // CheckParameters shows its own warning and returns false at the first invalid
                // field. It also sets SpeedOverCntBit and MultipleSpeed, which the generators
                // read.
                if (CheckParameters())
                {
                    CodeGenerator();
                }
            }
            catch (Exception ex)
            {
                // Any exception from validation or generation ends up here; only errors other than
                // a failed overwrite are logged.
                if (ErrorCode == ErrorCode.x0001)
                    System.Windows.MessageBox.Show("同名称工程已打开，覆盖过程中出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                {
                    System.Windows.MessageBox.Show("生成PDK出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Logger.WriteError(ex.ToString());
                }
            }
            finally
            {
                ErrorCode = ErrorCode.x0000;
            }
        }

        public BLDC_CTRL2.Common.CommandBase CodeGeneratorCommand { get; set; }
        /// <summary>
        /// Generates a project into ProjectPath\ProjectName and can open it in the IDE. An existing
        /// folder of that name is deleted only after the user confirms.
        /// </summary>
        private void CodeGeneratorFunction(object obj)
        {
            try
            {
                IsProjectMode = true;
                if (string.IsNullOrEmpty(ProjectName))
                {
                    System.Windows.MessageBox.Show("请输入工程名称！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (string.IsNullOrEmpty(ProjectPath))
                {
                    System.Windows.MessageBox.Show("请输入工程路径！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Joined with a backslash, so ProjectName must be a plain folder name.
                ProjectFolder = ProjectPath + "\\" + ProjectName;
                if (Directory.Exists(ProjectFolder))
                {
                    MessageBoxResult messageBoxResult = System.Windows.MessageBox.Show("已存在相同名称工程，确认覆盖吗？", "提示：", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                    if (messageBoxResult == MessageBoxResult.OK)
                    {
                        // Marks the deletion, so a failure here, such as a file in the folder held
                        // open elsewhere, gets the overwrite-specific message in the catch.
                        ErrorCode = ErrorCode.x0001;
                        Directory.Delete(ProjectFolder, true);
                        ErrorCode = ErrorCode.x0000;
                    }
                    else
                    {
                        return;
                    }
                }

                // The IDE check comes after a confirmed overwrite, so the old folder may already
                // be gone when this warning appears.
                if (string.IsNullOrEmpty(SelectIde))
                {
                    System.Windows.MessageBox.Show("未检测到可用的IDE，请至官网下载最新版本的IDE！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (CheckParameters())
                {
                    CodeGenerator();
                }
            }
            catch (Exception ex)
            {
                if (ErrorCode == ErrorCode.x0001)
                    System.Windows.MessageBox.Show("同名称工程已打开，覆盖过程中出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                {
                    System.Windows.MessageBox.Show("生成程序出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    Logger.WriteError(ex.ToString());
                }
            }
            finally
            {
                ErrorCode = ErrorCode.x0000;
            }
        }

        /// <summary>
        /// True for the project command and false for the PDK command; it is read only at the end
        /// of CodeGenerator.
        /// </summary>
        private bool IsProjectMode;
        /// <summary>
        /// Writes every file into ProjectFolder in a fixed order, then either offers to open the
        /// project in the IDE or compiles, saves and optionally programs a PDK image.
        /// Preconditions: CheckParameters has passed, ProjectFolder is set and SelectIde is not
        /// empty.
        /// </summary>
        private void CodeGenerator()
        {
            //生成工程目录
            Directory.CreateDirectory(ProjectFolder);
            // CreateDirectory does nothing when the folder already exists; in PDK mode it
            // recreates the Temps folder that was just deleted.
            Directory.CreateDirectory(ProjectFolder + "\\Lib");

            //设置工作寄存器
            SetWorkRegister();

            //生成extern.h
            extern_h_file = ProjectFolder + "\\extern.h";
            // SetWorkRegister has to run before this chain, because create_profile_h_file emits
            // Reg_PADIER as WorkReg.
            create_extern_h_file(extern_h_file);

            //生成io.h
            io_h_file = ProjectFolder + "\\IO.h";
            create_io_h_file(io_h_file);

            //生成pre文件
            pre_file = ProjectFolder + "\\" + ProjectName + ".PRE";
            create_pre_file(pre_file);

            //生成prj文件
            prj_file = ProjectFolder + "\\" + ProjectName + ".PRJ";
            create_prj_file(prj_file);

            //生成Profile.h文件
            profile_h_file = ProjectFolder + "\\Profile.h";
            // Profile.h reads SpeedOverCntBit and MultipleSpeed from CheckParameters and the
            // register text from SetWorkRegister.
            create_profile_h_file(profile_h_file);

            //生成Funcdef.h文件
            funcdef_h_file = ProjectFolder + "\\FuncDef.h";
            create_funcdef_h_file(funcdef_h_file);

            //生成Funcdef.c文件
            funcdef_c_file = ProjectFolder + "\\FuncDef.c";
            create_funcdef_c_file(funcdef_c_file);

            //生成constdef.h文件
            constdef_h_file = ProjectFolder + "\\constdef.h";
            create_constdef_h_file(constdef_h_file);

            //生成FPPA1.h文件
            fppa1_h_file = ProjectFolder + "\\FPPA1.h";
            create_fppa1_h_file(fppa1_h_file);

            //生成FPPA1.c文件
            fppa1_c_file = ProjectFolder + "\\FPPA1.c";
            create_fppa1_c_file(fppa1_c_file);

            //生成FPPA5.h文件
            fppa5_h_file = ProjectFolder + "\\FPPA5.h";
            create_fppa5_h_file(fppa5_h_file);

            //生成FPPA5.c文件
            fppa5_c_file = ProjectFolder + "\\FPPA5.c";
            create_fppa5_c_file(fppa5_c_file);

            //生成Project.c文件
            project_c_file = ProjectFolder + "\\" + ProjectName + ".C";
            // The main C file is named after the project and assembled from several templates. It
            // depends on SeriesValues and on the speed scaling from CheckParameters.
            create_project_c_file(project_c_file);

            //生成sensorlessmacro.srt
            sensorlessmacro_srt_file = ProjectFolder + "\\SensorlessMarco.srt";
            create_sensorlessmacro_srt_file(sensorlessmacro_srt_file);

            //生成type.h文件
            type_h_file = ProjectFolder + "\\type.h";
            create_type_h_file(type_h_file);

            //生成FAN_Test.c文件
            fan_test_c_file = ProjectFolder + "\\FAN_Test.c";
            create_fan_test_c_file(fan_test_c_file);

            // Uart.C is written only when debug output is on, matching the .include that
            // create_project_c_file emits into FPPA6 in that case.
            if (MotorParas.IsDebug)
            {
                //生成Uart.C文件
                uart_c_file = ProjectFolder + "\\Uart.C";
                create_uart_c_file(uart_c_file);
            }

            //生成整个ini文件
            project_ini_file = ProjectFolder + "\\" + ProjectName + ".ini";
            // Records the settings used for this run. In PDK mode this ini is also copied next to
            // the saved image.
            setting_parameters(project_ini_file);

            if (IsProjectMode)
            {
                MessageBoxResult result = System.Windows.MessageBox.Show("程序已生成，是否使用IDE运行？", "提示：", MessageBoxButton.OKCancel, MessageBoxImage.Information);
                if (result == MessageBoxResult.OK)
                {
                    //获取IDE目录
                    string IdePath = "C:\\SYLEDEX_Tool\\" + SelectIde + "\\FPPA IDE.exe";
                    // The IDE executable path is built from a fixed tool folder plus the selected
                    // IDE name. A missing executable or PRJ ends the method after all files have
                    // already been written.
                    if (!File.Exists(IdePath))
                    {
                        System.Windows.MessageBox.Show("未能发现相应版本IDE，请先安装IDE！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    //需要使用的prj目录
                    if (!File.Exists(prj_file))
                    {
                        System.Windows.MessageBox.Show("程序文件出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    // cmd.exe runs with redirected streams and no window. The IDE command is
                    // written to its input.
                    Process pProcess = new Process();
                    //设置要启动的应用程序 
                    pProcess.StartInfo.FileName = "cmd.exe";
                    //是否使用操作系统shell启动 
                    pProcess.StartInfo.UseShellExecute = false;
                    // 接受来自调用程序的输入信息 
                    pProcess.StartInfo.RedirectStandardInput = true;
                    //输出信息 
                    pProcess.StartInfo.RedirectStandardOutput = true;
                    // 输出错误 
                    pProcess.StartInfo.RedirectStandardError = true;
                    //不显示程序窗口
                    pProcess.StartInfo.CreateNoWindow = true;
                    //启动程序
                    pProcess.Start();

                    // Passes -c and the quoted PRJ path to the IDE; the trailing &exit makes cmd
                    // quit after this command so WaitForExit can return.
                    pProcess.StandardInput.WriteLine("\"" + IdePath + "\" -c \"" + prj_file + "\"" + "&exit");

                    // Blocks the caller until cmd exits, then releases the process.
                    pProcess.WaitForExit();
                    pProcess.Close();
                    pProcess.Dispose(); //释放资源 
                }
            }
            else
            {
                // Holds the timestamped image and ini copies. It is separate from the Temps folder
                // where the build runs.
                string IdeFolder = ProjectPath + "\\" + ProjectName;
                Directory.CreateDirectory(IdeFolder);
                // Compiling and programming run as a separate task, so the command returns right
                // away; the message boxes below are shown from inside this task.
                Task asyncTask = new Task(() =>
                {
                    //获取IDE目录
                    string IdePath = "C:\\SYLEDEX_Tool\\" + SelectIde + "\\FPPA IDE.exe";
                    string PDeclipsePath = "C:\\SYLEDEX_Tool\\" + SelectIde + "\\Writer.exe";
                    // Rebuilds the Temps path from the base directory. It must match the
                    // ProjectFolder set in PdkGeneratorFunction, because that is where
                    // CodeGenerator wrote the PRJ.
                    string Prjpath = AppDomain.CurrentDomain.BaseDirectory + "Temps" + "\\" + ProjectName + ".PRJ";
                    if (File.Exists(Prjpath) && File.Exists(IdePath))
                    {
                        Process pProcess = new Process();
                        //设置要启动的应用程序 
                        pProcess.StartInfo.FileName = "cmd.exe";
                        //是否使用操作系统shell启动 
                        pProcess.StartInfo.UseShellExecute = false;
                        // 接受来自调用程序的输入信息 
                        pProcess.StartInfo.RedirectStandardInput = true;
                        //输出信息 
                        pProcess.StartInfo.RedirectStandardOutput = true;
                        // 输出错误 
                        pProcess.StartInfo.RedirectStandardError = true;
                        //不显示程序窗口
                        pProcess.StartInfo.CreateNoWindow = true;
                        //启动程序
                        pProcess.Start();

                        //编译PDK操作
                        pProcess.StandardInput.WriteLine("\"" + IdePath + "\" " + "-a" + " \"" + Prjpath + "\"");
                        // The IDE command and the exit command go in as two lines, which cmd runs
                        // in order.
                        pProcess.StandardInput.WriteLine("exit");
                        pProcess.StandardInput.AutoFlush = true;
                        // Draining stdout before WaitForExit keeps cmd from stalling on a full
                        // output pipe.
                        pProcess.StandardOutput.ReadToEnd();
                        pProcess.WaitForExit();//直到退出cmd这个进程
                        pProcess.Close();

                        //读取错误log，确认编译信息
                        string Errpath = AppDomain.CurrentDomain.BaseDirectory + "Temps" + "\\" + ProjectName + ".ERR";
                        // The build result is judged from the ERR file the IDE leaves next to the
                        // PRJ. A missing file counts as zero lines and takes the failure branch.
                        string[] strTxT = File.Exists(Errpath) ? File.ReadAllLines(Errpath) : new string[0];
                        int count = strTxT.GetLength(0);
                        // Only an exact last line of "Success.." counts as a successful build;
                        // anything else reports a configuration error.
                        if (count > 0 && strTxT[count-1] == "Success..")
                            {
                                string pdkpath = AppDomain.CurrentDomain.BaseDirectory + "Temps" + "\\" + ProjectName + ".PDK";
                                string iniPath = AppDomain.CurrentDomain.BaseDirectory + "Temps" + "\\" + ProjectName + ".ini";
                                string SavepdkPath;
                                string SaveiniPath;
                                // Debug builds get a _debug suffix. The yyyyMMddHHmmss stamp keeps
                                // builds from different seconds apart, and a name clash overwrites
                                // because File.Copy is called with overwrite set to true.
                                if (MotorParas.IsDebug)
                                {
                                    SaveiniPath = IdeFolder + "\\" + ProjectName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_debug" + ".ini";
                                    SavepdkPath = IdeFolder + "\\" + ProjectName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + "_debug" + ".PDK";
                                }
                                else
                                {
                                    SaveiniPath = IdeFolder + "\\" + ProjectName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".ini";
                                    SavepdkPath = IdeFolder + "\\" + ProjectName + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".PDK";
                                }
                                File.Copy(pdkpath, SavepdkPath, true);//把固件pdk保存到指定文件夹
                                File.Copy(iniPath, SaveiniPath, true);//把工程ini保存到指定文件夹

                                MessageBoxResult result = System.Windows.MessageBox.Show("PDK已生成，是否下载到烧录器中！", "提示：", MessageBoxButton.OKCancel, MessageBoxImage.Information);
                                if (result == MessageBoxResult.OK)
                                {
                                    //检查烧录器连接
                                    pProcess.Start();
                                    pProcess.StandardInput.WriteLine("\"" + IdePath + "\"" + " WRT" + " \"" + "SERIAL" + "\"");
                                    pProcess.StandardInput.WriteLine("exit");
                                    pProcess.StandardInput.AutoFlush = true;
                                    pProcess.StandardOutput.ReadToEnd();
                                    pProcess.WaitForExit();//直到退出cmd这个进程
                                    pProcess.Close();

                                    //读取log，确认是否连接上烧录器
                                    string ErrlogPath = "C:\\SYLEDEX_Tool\\" + SelectIde + "\\Pgm_Cnt.LOG";
                                    // The writer check is decided from the log's last line. One
                                    // specific prefix means the connection failed, an empty or
                                    // missing log is reported as an error, and anything else
                                    // allows programming.
                                    if (File.Exists(ErrlogPath))
                                    {
                                        string[] logLines = File.ReadAllLines(ErrlogPath);
                                        int logCount = logLines.GetLength(0);
                                        if (logCount != 0)
                                        {
                                            if (logLines[logCount - 1].StartsWith("0xFFFFFFFF 0x0000 0x100"))
                                            {
                                                System.Windows.MessageBox.Show("连接烧录器失败！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                                            }
                                            else if (File.Exists(PDeclipsePath) && File.Exists(SavepdkPath))
                                            {
                                                //执行烧录操作
                                                pProcess.Start();
                                                // Programs the saved timestamped image, not the
                                                // Temps copy, and only when both the writer tool and
                                                // that image exist.
                                                pProcess.StandardInput.WriteLine("\"" + PDeclipsePath + "\"" + " \"" + SavepdkPath + "\"");
                                                pProcess.StandardInput.WriteLine("exit");
                                                pProcess.StandardInput.AutoFlush = true;
                                                pProcess.StandardOutput.ReadToEnd();
                                                pProcess.WaitForExit();//直到退出cmd这个进程
                                                pProcess.Close();
                                            }
                                            else
                                            {
                                                System.Windows.MessageBox.Show("下载PDK出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                                            }
                                        }
                                        else
                                        {
                                            System.Windows.MessageBox.Show("连接烧录器出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                                        }
                                    }
                                    else
                                    {
                                        System.Windows.MessageBox.Show("连接烧录器出错！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    }
                                }
                            }
                        else
                            {
                                System.Windows.MessageBox.Show("生成PDK出错，检测程序配置！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                        // Disposes the process once, after whichever build and programming branch
                        // ran.
                        if (pProcess != null)
                        {
                            pProcess.Dispose(); //释放资源 
                        }
                    }
                    else
                    {
                        // Reached when the PRJ or the IDE executable is missing, before any build
                        // is attempted.
                        System.Windows.MessageBox.Show("生成PDK出错，检测程序配置！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                });
                // The task is not awaited: CodeGenerator and the command return while it is still
                // compiling, so exceptions inside the task never reach the command's catch.
                asyncTask.Start();
            }
        }

        /// <summary>
        /// Copies an embedded resource byte for byte, through a pack URI, into the output file.
        /// FileMode.Create truncates any existing file. The other fixed-file generators below use
        /// the same pattern.
        /// </summary>
        private void create_extern_h_file(string outputFile)
        {
            string ovalue = "pack://application:,,,/BLDC_CTRL2.Module;component/PUBLIC/extern.h";
            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                System.Windows.Application.GetResourceStream(new Uri(ovalue, UriKind.Absolute)).Stream.CopyTo(fs);
            }
        }

        /// <summary>
        /// Builds IO.h from the fixed PWM pins plus one define per enabled optional pin. Each pin
        /// name gets a dot inserted after its first two characters, so "PA5" becomes "PA.5".
        /// </summary>
        private void create_io_h_file(string outputFile)
        {
            StringBuilder content = new StringBuilder();
            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                content.AppendLine("#ifndef _IO_H");
                content.AppendLine("#define _IO_H");
                content.AppendLine();
                content.AppendLine("//PWM Output Pin");
                content.AppendLine("#define PWM_AH_PIN\tPB.3 //Output");
                content.AppendLine("#define PWM_BH_PIN\tPB.4 //Output");
                content.AppendLine("#define PWM_CH_PIN\tPB.5 //Output");
                content.AppendLine("#define PWM_AL_PIN\tPB.0 //Output");
                content.AppendLine("#define PWM_BL_PIN\tPB.1 //Output");
                content.AppendLine("#define PWM_CL_PIN\tPB.2 //Output");
                // Each Insert needs a pin name at least two characters long. CheckParameters has
                // already refused empty pins for every feature that reaches one of these defines.
                if (MotorParas.IsFgOut)
                {
                    content.AppendLine("#define FG_OUT_PIN\t" + MotorParas.FgOutIO.Insert(2, ".") + " //Output");
                }
                if (MotorParas.Direction == "BIDIRECT")
                {
                    content.AppendLine("#define CW_CCW_PIN\t" + MotorParas.DirectionIO.Insert(2, "."));
                }
                if (MotorParas.UserCtrlMode == "Key")
                {
                    content.AppendLine("#define BUTTON_PIN\t" + MotorParas.KeyIO.Insert(2, "."));
                }
                else if (MotorParas.UserCtrlMode == "PWM" || MotorParas.UserCtrlMode == "ADC")
                {
                    content.AppendLine("#define PLSC_PIN\t" + MotorParas.CurveIO.Insert(2, "."));
                }

                if (MotorParas.IsDebug)
                {
                    content.AppendLine("#define UART_Out \t" + MotorParas.DebugIO.Insert(2, "."));
                }
                content.AppendLine("#endif");

                // Written as GB2312 bytes, like the other headers built in code, rather than
                // UTF-8.
                byte[] data = Encoding.GetEncoding("GB2312").GetBytes(content.ToString());
                fs.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Writes the chip and code-option file the IDE reads. Only the LVR option and the writer
        /// package line vary with the settings.
        /// </summary>
        private void create_pre_file(string outputFile)
        {
            StringBuilder content = new StringBuilder();
            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                content.AppendLine();
                content.AppendLine(".CHIP\tMF324");
                content.AppendLine("//{{SYLEDEX_CODE_OPTION");
                content.AppendLine("\t.Code_Option\tInterrupt_Src\tPA.4");
                content.AppendLine("\t.Code_Option\tT16_Divider\tT16/2");
                content.AppendLine("\t.Code_Option\tRegulator\tEnable");
                content.AppendLine("\t.Code_Option\tLVRH_Sel\tDisable");
                content.AppendLine("\t.Code_Option\tRatio\t\tR_6");
                content.AppendLine("\t.Code_Option\tSecurity\tDisable\t\t// Security Disable");
                // 8MHZ selects the 2.75V LVR option; any other frequency selects the 2.0V option.
                if (MotorParas.SysFreq == "8MHZ")
                    content.AppendLine("\t.Code_Option\tLVR\t\t2.75V");
                else
                    content.AppendLine("\t.Code_Option\tLVR\t\t2.0V");

                content.AppendLine("//}}SYLEDEX_CODE_OPTION");
                content.AppendLine();
                content.AppendLine("//\t----------- IMPORTANT -------------");
                content.AppendLine("//\tPlease don't change the follow code");
                content.AppendLine("//\tIt only be used for internal Mini-C");
                content.AppendLine("//\t-----------------------------------");
                content.AppendLine();
                content.AppendLine("\t.JMP\tFPPA0\t<?>, 0");
                content.AppendLine("\t.JMP\tFPPA1\t<?>, 1");
                content.AppendLine("\t.JMP\tFPPA2\t<?>, 2\t// If you don't use the FPPAx,");
                content.AppendLine("\t.JMP\tFPPA3\t<?>, 3\t// System will automatic optimize it.");
                content.AppendLine("\t.JMP\tFPPA4\t<?>, 4\t//");
                content.AppendLine("\t.JMP\tFPPA5\t<?>, 5\t//");
                content.AppendLine("\t.JMP\tFPPA6\t<?>, 6\t//");
                content.AppendLine("\t.JMP\tFPPA7\t<?>, 7\t//");
                content.AppendLine(".ROMADR\t0x10");
                content.AppendLine("\t.PUT\tInterrupt <reti>, 8");
                content.AppendLine();

                // The first package in PackList gets one writer package line and any other package
                // gets the second. When IsOnBoard is false, neither line is written.
                if (SelectPack == PackList[0])
                {
                    if (IsOnBoard)
                        content.AppendLine("\t.Writer Package 16,12,0,11,0,4,13,0,5,0,0,0x0018,0x0038,0,0x04\t//SOP16 OnBoard");
                }
                else
                {
                    if (IsOnBoard)
                        content.AppendLine("\t.Writer Package 16,6,0,5,0,14,7,0,15,0,0,0x0070,0x0006,0,0x04\t//QFN16 OnBoard");
                }

                byte[] data = Encoding.GetEncoding("GB2312").GetBytes(content.ToString());
                fs.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Writes the IDE project list: the C files under LINKS, the headers under HEAD, and the
        /// PRE file under DEPEND and PRE, all named after the current ProjectName.
        /// </summary>
        private void create_prj_file(string outputFile)
        {
            StringBuilder content = new StringBuilder();

            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                content.AppendLine("[Ram_Break]");
                content.AppendLine("Break1=No 0000");
                content.AppendLine("Break2=No 0000");
                content.AppendLine("Break3=No 0000");
                content.AppendLine("Break4=No 0000");
                content.AppendLine("[Stack_Break]");
                content.AppendLine("Break1=Au 0000 00FF");
                content.AppendLine("Break2=Au 0000 00FF");
                content.AppendLine("Break3=Au 0000 00FF");
                content.AppendLine("Break4=Au 0000 00FF");
                content.AppendLine("Break5=Au 0000 00FF");
                content.AppendLine("Break6=Au 0000 00FF");
                content.AppendLine("Break7=Au 0000 00FF");
                content.AppendLine("Break8=Au 0000 00FF");
                content.AppendLine("[Ctrl_Break]");
                content.AppendLine("Mark=51 1");
                content.AppendLine("ICE=0 6 2 1388");
                content.AppendLine("[INI]");
                content.AppendLine("PROJECT=PRE_FILE");
                content.AppendLine("[LINKS]");
                content.AppendLine("~" + ProjectName + ".C");
                content.AppendLine("~FPPA1.c");
                content.AppendLine("~FPPA5.c");
                content.AppendLine("~Funcdef.c");
                content.AppendLine("[HEAD]");
                content.AppendLine("~FPPA1.h");
                content.AppendLine("~FPPA5.h");
                content.AppendLine("~Profile.h");
                content.AppendLine("~Funcdef.h");
                content.AppendLine("~constdef.h");
                content.AppendLine("~extern.h");
                content.AppendLine("~IO.h");
                content.AppendLine("[DEPEND]");
                content.AppendLine("~$:INC_PDK\\MF324.INC");
                content.AppendLine("~" + ProjectName + ".PRE");
                content.AppendLine("[PRE]");
                content.AppendLine("~" + ProjectName + ".PRJ");
                content.AppendLine("~" + ProjectName + ".PRE");

                byte[] data = Encoding.GetEncoding("GB2312").GetBytes(content.ToString());
                fs.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Emits the configuration header. Each MotorParas field becomes a #define: most are copied
        /// as text, a few are scaled or written as list positions. The header then includes the
        /// other generated headers.
        /// </summary>
        private void create_profile_h_file(string outputFile)
        {
            StringBuilder content = new StringBuilder();

            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                content.AppendLine("#ifndef _PROFILE_H");
                content.AppendLine("#define _PROFILE_H");
                content.AppendLine();
                content.AppendLine();

                content.AppendLine("//连续得到多少次数后，开始进入闭回侦测控制");
                content.AppendLine("#define GETVBEMFCNT_DEF\t\t\t24");
                content.AppendLine("//转向 : _CW\t_CCW\t_BIDIRECT");
                // The direction text gets an underscore prefix to form the firmware constant, so
                // "CW" becomes _CW.
                content.AppendLine("#define FAN_DIRECTION\t\t\t_" + MotorParas.Direction);
                content.AppendLine("//抓取反电动势时，开回换相最大换相时间(us)");
                content.AppendLine("#define MAX_VBEMF_CYCLE_US\t\t" + MotorParas.MaxVbemfTime);
                content.AppendLine("//抓取反电动势时，开回换相最小换相时间(us)");
                content.AppendLine("#define MIN_VBEMF_CYCLE_US\t\t" + MotorParas.MinVbemfTime);
                content.AppendLine();

                content.AppendLine("//输出频率: _4MHZ _8MHZ");
                content.AppendLine("#define SYS_FREQ\t\t\t\t_" + MotorParas.SysFreq);
                content.AppendLine("// PWM输出频率");
                content.AppendLine("#define PWM_OUT_FREQ\t\t\t" + MotorParas.PwmFreq);
                content.AppendLine("// 互补PWM 输出\t//_ENABLE _DISABLE");
                if (MotorParas.CptPwm)
                    content.AppendLine("#define COMPLEMENTARY_PWM\t\t_ENABLE");
                else
                    content.AppendLine("#define COMPLEMENTARY_PWM\t\t_DISABLE");

                content.AppendLine("//速度控制模式 _OPENLOOP  _CLOSELOOP");
                content.AppendLine("#define SPD_CTRL_MODE\t\t\t_" + MotorParas.SpdCtrlMode);
                content.AppendLine("//转速迟滞");
                content.AppendLine("#define RPM_PER_DUTY\t\t\t10\t//rpm");
                content.AppendLine("//响应时间(ms)");
                content.AppendLine("#define SPD_CTRL_DELAY\t\t\t" + MotorParas.SpdCtrlDelay);

                // Key mode adds no curve defines here; PWM and ADC write the same three.
                if (MotorParas.UserCtrlMode == "Key")
                {

                }
                else if (MotorParas.UserCtrlMode == "PWM")
                {
                    content.AppendLine("//插入曲线点");
                    content.AppendLine("#define CURVELENGTHDEF\t\t\t" + MotorParas.CurveNum);
                    content.AppendLine("//输入曲线解析度");
                    content.AppendLine("#define RESOLUTION\t\t\t\t" + MotorParas.Resolution);
                    content.AppendLine("//迟滞");
                    content.AppendLine("#define HYSTERESIS\t\t\t\t10\t//对应解析度");
                }
                else if (MotorParas.UserCtrlMode == "ADC")
                {
                    content.AppendLine("//插入曲线点");
                    content.AppendLine("#define CURVELENGTHDEF\t\t\t" + MotorParas.CurveNum);
                    content.AppendLine("//输入曲线解析度");
                    content.AppendLine("#define RESOLUTION\t\t\t\t" + MotorParas.Resolution);
                    content.AppendLine("//迟滞");
                    content.AppendLine("#define HYSTERESIS\t\t\t\t10\t//对应解析度");
                }

                content.AppendLine("//马达极数");
                // With scaling on, the macro carries a multiplication; for example, poles "4" with
                // MultipleSpeed 2 gives MOTOR_POLES 4 * 2. This pairs with create_project_c_file
                // dividing the speeds by the same factor.
                if (!SpeedOverCntBit)
                {
                    content.AppendLine("#define MOTOR_POLES\t\t\t\t" + MotorParas.MotorPoles);
                    content.AppendLine("//FG输出极数");
                    content.AppendLine("#define FG_Polse\t\t\t\t" + MotorParas.FgPolse);
                }
                else
                {
                    content.AppendLine("#define MOTOR_POLES\t\t\t\t" + MotorParas.MotorPoles + " * "+ MultipleSpeed.ToString());
                    content.AppendLine("//FG输出极数");
                    content.AppendLine("#define FG_Polse\t\t\t\t" + MotorParas.FgPolse + " * " + MultipleSpeed.ToString());
                }

                content.AppendLine("//PWM驱动方式  //_HIGH_SIDE_PWM _LOW_SIDE_PWM");
                // The first MosCtrlList entry means high-side PWM. Any other entry, including a
                // value not found in the list (index -1), means low-side.
                if (MotorParas.MosCtrlList.IndexOf(MotorParas.MosCtrl) == 0)
                    content.AppendLine("#define PWM_DRIVE_SIDE\t\t\t_HIGH_SIDE_PWM");
                else
                    content.AppendLine("#define PWM_DRIVE_SIDE\t\t\t_LOW_SIDE_PWM");

                content.AppendLine("//PWM上臂极性(PB3/PB4/PB5)\t//_BUFFERED\t_INVERTED");
                content.AppendLine("#define PWM_HIGH_SIDE_OUTPUT\t_" + MotorParas.PwmHighSideOutput);

                content.AppendLine("//PWM下臂极性(PB0/PB1/PB2)\t//_BUFFERED\t_INVERTED");
                content.AppendLine("#define PWM_LOW_SIDE_OUTPUT\t\t_" + MotorParas.PwmLowSideOutput);

                content.AppendLine("//反电动势检测方式 _PWM_OFF_DECT _PWM_ON_DECT");
                content.AppendLine("#define BEMF_DETC_MODE\t\t\t_" + MotorParas.BemfDetcMode);
                content.AppendLine("//反电动势检测去抖动\t\t// \tZCP_Dis, ZCP_1us, ZCP_2us, ZCP_4us, ZCP_8us, ZCP_16us");
                content.AppendLine("#define BEMF_DE_GLITCH\t\t\t" + MotorParas.BemfDetcGlitch);
                content.AppendLine("//延后换相角度\t\t\t\t//  0：0度，1：4度，2：8度，3：15度，4：30度");
                // The angle is written as its index in DelayComAngleList, so the list order must
                // match the 0 to 4 codes in the generated comment. Demagnetization time is handled
                // the same way below.
                content.AppendLine("#define Delay_Commutation_Angle " + MotorParas.DelayComAngleList.IndexOf(MotorParas.DelayComAngle));
                content.AppendLine("//换相消磁角度\t\t\t\t//  0 ：7.5度，1：15度，2：30度");
                content.AppendLine("#define Demagnetization_Time\t" + MotorParas.DemagnetizationTimeList.IndexOf(MotorParas.DemagnetizationTime));

                content.AppendLine("//正反转休息时间");
                // Converts seconds to tenths using decimal rounding, which rounds halves to even:
                // "1.5" gives 15, and "0.25" gives 2.5, which rounds to 2.
                content.AppendLine("#define FAN_CHANGE_RESET_TIME\t" + Math.Round(decimal.Parse(MotorParas.DirectionTime) * 10) + "\t//0.1");

                content.AppendLine();
                content.AppendLine("//死区时间(ns)");
                content.AppendLine("#define DEAD_TIME_NS\t\t\t" + MotorParas.DeadTime + "\t//ns");
                content.AppendLine("//***********************Fan Soft Start Config**********************");
                content.AppendLine("#define FAN_SOFTSTART_STARTDUTY\t" + MotorParas.SoftStartDuty + "\t//%");
                content.AppendLine("#define FAN_SOFTSTART_ENDDUTY\t" + MotorParas.SoftEndDuty + "\t//%");
                content.AppendLine("#define FAN_SOFTSTART_DELAY\t\t" + MotorParas.SoftStartDelay + "\t//ms");
                content.AppendLine();
                content.AppendLine("//进保护后休息时间");
                // int.Parse accepts whole numbers only, so "3" becomes 30. A value like "2.5"
                // throws and ends generation through the command's catch.
                content.AppendLine("#define FAN_RESET_TIME\t\t\t" + (int.Parse(MotorParas.FanResetTime) * 10).ToString() + "\t//0.1");
                content.AppendLine("//进保护后尝试重启次数");
                content.AppendLine("#define FAN_RESET_COUNT\t\t\t" + MotorParas.FanResetNum);
                // With braking off this writes 0; with it on, BrakeTime is converted to tenths
                // like FanResetTime.
                content.AppendLine("#define FAN_BRAKES_TIME\t\t\t" + (MotorParas.IsBrake ? int.Parse(MotorParas.BrakeTime) * 10 : 0).ToString() + "\t//0.1");

                content.AppendLine("//启动时顺逆风检测\t//_ENABLE _DISABLE");
                if (MotorParas.StartAgainstWind)
                    content.AppendLine("#define FAN_START_CHECK_BEMF\t_ENABLE");
                else
                    content.AppendLine("#define FAN_START_CHECK_BEMF\t_DISABLE");

                content.AppendLine("//电源防反冲\t\t//_ENABLE _DISABLE");
                if (MotorParas.StartPowerPreventRecoil)
                    content.AppendLine("#define\tPREVENT_VOL_BACKFLOW\t_ENABLE");
                else
                    content.AppendLine("#define\tPREVENT_VOL_BACKFLOW\t_DISABLE");

                content.AppendLine("//************************Other Config******************************");
                if (MotorParas.UserCtrlMode == "Key")
                {
                    content.AppendLine("#define KEYTIMEDEF\t\t\t\t" + MotorParas.LongKeyTime);
                }
                else if (MotorParas.UserCtrlMode == "PWM")
                {
                    content.AppendLine("//plus capture input");
                    content.AppendLine("#define PLUSCAPTURE_IN\t\t\t" + MotorParas.CurveIO);
                }
                else if (MotorParas.UserCtrlMode == "ADC")
                {
                    content.AppendLine("//Voltage input");
                    content.AppendLine("#define VOLTAGE_IN\t\t\t\t" + MotorParas.CurveIO);
                }
                // The ADC clock divider is 16 at 8MHZ and 8 for any other frequency.
                if (MotorParas.SysFreq == "8MHZ")
                    content.AppendLine("#define ADC_PRE_CLK\t\t\t\t/16");
                else
                    content.AppendLine("#define ADC_PRE_CLK\t\t\t\t/8");
                content.AppendLine();

                content.AppendLine("#define\t_BG\t\t\t\t\t\t1200\t//mV");
                // Converts VDD from volts to millivolts; for example, "3.3" gives 3300.
                content.AppendLine("#define\t_VDD\t\t\t\t\t" + Math.Round(decimal.Parse(MotorParas.VddVol) * 1000) + "\t//mV");

                // The first RefVolList entry selects _VDD as the ADC reference; any other entry
                // selects the _BG define above.
                if (MotorParas.RefVolList.IndexOf(MotorParas.RefVol) == 0)
                    content.AppendLine("#define\tADC_Vref\t\t\t\t_VDD");
                else
                    content.AppendLine("#define\tADC_Vref\t\t\t\t_BG");

                content.AppendLine();
                if (MotorParas.IsVSense)
                {
                    content.AppendLine("#define\tVSNESE_IN\t\t\t\t" + MotorParas.VSenseIO);
                    // The limits go from volts to millivolts; for example, WorkVolMax "24" gives
                    // 24000. The generated over-voltage trip adds 100 mV, and the under-voltage
                    // trip sits 500 mV below its own level.
                    content.AppendLine("#define\tOVERVOLTAGE_RS_DEF\t\t" + Math.Round(decimal.Parse(MotorParas.WorkVolMax) * 1000) + "\t//mV");
                    content.AppendLine("#define\tOVERVOLTAGEDEF\t\t\t(OVERVOLTAGE_RS_DEF+100)\t//mV");
                    content.AppendLine("#define\tUNDERVOLTAGE_RS_DEF\t\t" + Math.Round(decimal.Parse(MotorParas.WorkVolMin) * 1000) + "\t//mV");
                    content.AppendLine("#define\tUNDERVOLTAGEDEF\t\t\t(UNDERVOLTAGE_RS_DEF-500)\t//mV");
                    content.AppendLine("#define\tVSENSE_RES1\t\t\t\t" + MotorParas.HighVRes + "\t//KΩ");
                    content.AppendLine("#define\tVSENSE_RES2\t\t\t\t" + MotorParas.LowVRes + "\t//KΩ");
                    // The target compiler evaluates these expressions. CheckParameters runs the
                    // over-voltage formula in C# with 65520, the value of 0xFFF0, to make sure the
                    // result stays within 65535.
                    content.AppendLine("#define\tOVERVOLTAGEADCVAL\t\t( VSENSE_RES2*OVERVOLTAGEDEF*0xFFF0*1000/ADC_Vref/(VSENSE_RES1+VSENSE_RES2)/1000 )");
                    content.AppendLine("#define\tOVERVOLTAGE_RS_ADCVAL\t( VSENSE_RES2*OVERVOLTAGE_RS_DEF*0xFFF0*1000/ADC_Vref/(VSENSE_RES1+VSENSE_RES2)/1000 )");
                    content.AppendLine("#define\tUNDERVOLTAGEADCVAL\t\t( VSENSE_RES2*UNDERVOLTAGEDEF*0xFFF0*1000/ADC_Vref/(VSENSE_RES1+VSENSE_RES2)/1000 )");
                    content.AppendLine("#define\tUNDERVOLTAGE_RS_ADCVAL\t( VSENSE_RES2*UNDERVOLTAGE_RS_DEF*0xFFF0*1000/ADC_Vref/(VSENSE_RES1+VSENSE_RES2)/1000 )");
                    content.AppendLine();
                }

                if (MotorParas.IsISense)
                {
                    content.AppendLine("#define ISNESE_IN\t\t\t\t" + MotorParas.ISenseIO);
                    content.AppendLine("#define\tISENSE_RES\t\t\t\t" + MotorParas.SapIRes + "\t//mΩ");
                    // Converts amps to milliamps; for example, "1.5" gives 1500.
                    content.AppendLine("#define OVERCURRENTDEF\t\t\t" + Math.Round(decimal.Parse(MotorParas.OverCurrent) * 1000) + "//mA");
                    content.AppendLine("#define\tOVERCURRENTADCVAL\t\t( ISENSE_RES*OVERCURRENTDEF*0xFFF0/ADC_Vref/1000 )");
                    content.AppendLine();
                }

                if (MotorParas.IsTSense)
                {
                    content.AppendLine("#define TSNESE_IN\t\t\t\t" + MotorParas.TSenseIO);
                    content.AppendLine("#define\tTSENSE_RES\t\t\t\t" + MotorParas.HighTRes + "\t//KΩ");
                    content.AppendLine("#define\tTSENSE_NTC\t\t\t\t" + MotorParas.NtcTRes + "\t//KΩ");
                    content.AppendLine("#define\tOVERTEMPTAGE_ADCVAL\t\t( TSENSE_NTC*0xFFF0/(TSENSE_RES+TSENSE_NTC) )");
                    content.AppendLine();
                }

                content.AppendLine("//LC保护 \t\t//_ENABLE _DISABLE");
                if (MotorParas.LcProtect)
                    content.AppendLine("#define LC_PROTECT\t\t_ENABLE");
                else
                    content.AppendLine("#define LC_PROTECT\t\t_DISABLE");

                content.AppendLine("//LC触发电压值\t//50mV~200mV 10mV一阶");
                // The unit text is appended straight to the number, so the define reads like
                // 100mV.
                content.AppendLine("#define LC_THRESHOLD\t" + MotorParas.LcThreshold + "mV");
                content.AppendLine("//限流去抖动\t//LC_Dis, LC_1us, LC_2us, LC_4us, LC_8us");
                content.AppendLine("#define LC_DE_GLITCH\t" + MotorParas.LcDeGlitch);

                content.AppendLine();
                content.AppendLine("//电机启动自检使能\t//_ENABLE _DISABLE");
                if (MotorParas.FanTestEnable)
                    content.AppendLine("#define\tFAN_TEST_ENABLE\t\t\t_ENABLE");
                else
                    content.AppendLine("#define\tFAN_TEST_ENABLE\t\t\t_DISABLE");

                content.AppendLine("//自检失败后重新自检间隔");
                content.AppendLine("#define\tFAN_TEST_RESET_TIME\t\t" + MotorParas.FanTestResetTime + "//ms");

                content.AppendLine("#define U_ADC\tPA0");
                content.AppendLine("#define V_ADC\tPA1");
                content.AppendLine("#define W_ADC\tPA2");
                content.AppendLine();

                // The wake register sets only the bit of the user-input pin (the key pin or the
                // curve pin) in an all-zero register. WorkReg is the Reg_PADIER text prepared by
                // SetWorkRegister.
                if (MotorParas.UserCtrlMode == "Key")
                {
                    content.AppendLine("#define WakeReg \t" +
                        SetWakeRegister("0b0000_0000", MotorParas.KeyIO, "1"));
                    content.AppendLine("#define WorkReg \t" + Reg_PADIER);
                }
                else
                {
                    content.AppendLine("#define WakeReg \t" +
                        SetWakeRegister("0b0000_0000", MotorParas.CurveIO, "1"));
                    content.AppendLine("#define WorkReg \t" + Reg_PADIER);
                }

                // In PWM mode the sleep condition follows the input's pull direction: a Pull Low
                // input uses the inverted pin.
                if (MotorParas.UserCtrlMode == "PWM")
                {
                    if (MotorParas.CurveIOType == "Pull Low")
                        content.AppendLine("#define SleepSet    !PLSC_PIN");
                    else
                        content.AppendLine("#define SleepSet    PLSC_PIN");
                }
                content.AppendLine();

                content.AppendLine("#include \"type.h\"");
                content.AppendLine("#include \"IO.h\"");
                content.AppendLine("#include \"extern.h\"");
                content.AppendLine("#include \"FPPA1.h\"");
                content.AppendLine("#include \"Funcdef.h\"");
                content.AppendLine("#include \"constdef.h\"");
                content.AppendLine();

                content.AppendLine("#endif");

                byte[] data = Encoding.GetEncoding("GB2312").GetBytes(content.ToString());
                fs.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Picks the Key, PWM or ADC variant of the header. Any other UserCtrlMode leaves the URI
        /// empty, and the Uri constructor throws.
        /// </summary>
        private void create_funcdef_h_file(string outputFile)
        {
            string value = "";
            if (MotorParas.UserCtrlMode == "Key")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/KEY/Funcdef.h";
            }
            else if (MotorParas.UserCtrlMode == "PWM")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/PWM/Funcdef.h";
            }
            else if (MotorParas.UserCtrlMode == "ADC")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/Funcdef.h";
            }

            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(fs);
            }
        }

        /// <summary>
        /// Loads the mode template into memory and fills its {PullConfig} placeholder with pull
        /// setup for the curve pin. Key mode substitutes an empty string.
        /// </summary>
        private void create_funcdef_c_file(string outputFile)
        {
            string value = "";
            if (MotorParas.UserCtrlMode == "Key")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/KEY/Funcdef.c";
            }
            else if (MotorParas.UserCtrlMode == "PWM")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/PWM/Funcdef.c";
            }
            else if (MotorParas.UserCtrlMode == "ADC")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/Funcdef.c";
            }

            byte[] data;
            using (MemoryStream ms = new MemoryStream())
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(ms);
                data = ms.ToArray();
            }

            StringBuilder pullConfig = new StringBuilder();
            if (MotorParas.UserCtrlMode != "Key")
            {
                // Pull Low sets the pin's field in papl and zeroes paph; any other type does the
                // opposite.
                if (MotorParas.CurveIOType == "Pull Low")
                {
                    pullConfig.AppendLine("\tpaph = 0;");
                    pullConfig.AppendLine("\tpapl = _FIELD(PLSC_PIN);");
                }
                else
                {
                    pullConfig.AppendLine("\tpaph = _FIELD(PLSC_PIN);");
                    pullConfig.AppendLine("\tpapl = 0;");
                }
            }

            // The template is decoded as UTF-8 and saved with File.WriteAllText, which writes
            // UTF-8 without a byte order mark, unlike the GB2312 headers.
            string str = Encoding.UTF8.GetString(data).Replace("{PullConfig}", pullConfig.ToString());
            File.WriteAllText(outputFile, str);
        }

        /// <summary>
        /// Uses the same mode-to-template selection as create_funcdef_h_file and copies the chosen
        /// resource unchanged.
        /// </summary>
        private void create_constdef_h_file(string outputFile)
        {
            string value = "";
            if (MotorParas.UserCtrlMode == "Key")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/KEY/constdef.h";
            }
            else if (MotorParas.UserCtrlMode == "PWM")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/PWM/constdef.h";
            }
            else if (MotorParas.UserCtrlMode == "ADC")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/constdef.h";
            }

            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(fs);
            }
        }

        /// <summary>
        /// The FPPA1 header and source are the same for every mode and are copied unchanged.
        /// </summary>
        private void create_fppa1_h_file(string outputFile)
        {
            string value = "";
            value = "pack://application:,,,/BLDC_CTRL2.Module;component/PUBLIC/FPPA1.h";

            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(fs);
            }
        }

        private void create_fppa1_c_file(string outputFile)
        {
            string value = "";
            value = "pack://application:,,,/BLDC_CTRL2.Module;component/PUBLIC/FPPA1.c";

            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(fs);
            }
        }

        private void create_fppa5_h_file(string outputFile)
        {
            string value = "";
            if (MotorParas.UserCtrlMode == "Key")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/KEY/FPPA5.h";
            }
            else if (MotorParas.UserCtrlMode == "PWM")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/PWM/FPPA5.h";
            }
            else if (MotorParas.UserCtrlMode == "ADC")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/FPPA5.h";
            }

            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(fs);
            }
        }

        /// <summary>
        /// Fills the {FgConfig} placeholder of the mode's FPPA5 template. With FG output on it
        /// inserts a snippet that scales CN_SPD into FG_CN_SPD and sets GetSWFGCycleBit; otherwise
        /// it inserts nothing.
        /// </summary>
        private void create_fppa5_c_file(string outputFile)
        {
            StringBuilder content = new StringBuilder();
            string ContentTmp = "";

            if (MotorParas.IsFgOut)
            {
                content.AppendLine("//軟體FG計算");
                content.AppendLine("\t\tif(SPD_Get_Bit){");
                content.AppendLine("\t\t\tSPD_Get_Bit = 0;");
                content.AppendLine("\t\t\tpushw\tCN_SPD;");
                content.AppendLine("\t\t\tpopw\tDiv_P;");
                content.AppendLine("\t\t\tA = MOTOR_POLES;");
                content.AppendLine("\t\t\tMUL_16_8();                       //Data = CN_SPD * motor_poles");
                content.AppendLine("\t\t\tDiv_P$0 = (FG_POLSE<<2);");
                content.AppendLine("\t\t\tDIV_24_BY_8();                    //Data/Div_P, 商數 = Data, 餘數 = Res");
                content.AppendLine("\t\t\tpushw\tData_w0;");
                content.AppendLine("\t\t\tpopw\tFG_CN_SPD;");
                content.AppendLine("\t\t\t//開始做軟體fg換相");
                content.AppendLine("\t\t\tGetSWFGCycleBit = 1;");
                content.AppendLine("\t\t}");
            }

            string value = "";
            if (MotorParas.UserCtrlMode == "Key")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/KEY/FPPA5.c";
            }
            else if (MotorParas.UserCtrlMode == "PWM")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/PWM/FPPA5.c";
            }
            else if (MotorParas.UserCtrlMode == "ADC")
            {
                value = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/FPPA5.c";
            }
            byte[] data;
            using (MemoryStream ms = new MemoryStream())
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(ms);
                data = ms.ToArray();
            }
            ContentTmp = Encoding.UTF8.GetString(data).Replace("{FgConfig}", content.ToString());
            File.WriteAllText(outputFile, ContentTmp);
        }

        /// <summary>
        /// Assembles the main C file in stages. First a mode template gets its key or curve table;
        /// then {AdcConfig}, {FgConfig}, {UartConfig} and {PrtFlagConfig} are replaced in turn on
        /// the same ContentTmp string, which is written once at the end.
        /// </summary>
        private void create_project_c_file(string outputFile)
        {
            StringBuilder content = new StringBuilder();
            string ContentTmp = "";

            if (MotorParas.UserCtrlMode == "Key")
            {
                // Long-key mode switches on KeyMode without incrementing it, and the last gear
                // also resets KeyMode to 0.
                if (MotorParas.IsLongKey)
                {
                    content.AppendLine();
                    content.AppendLine("\t\t\tswitch(KeyMode)");
                    content.AppendLine("\t\t\t{");

                    for (int i = 0; i < MotorParas.GearSpeed.Count; i++)
                    {
                        content.AppendLine(string.Format("\t\t\tcase {0}:", (i + 1).ToString()));

                        // Open loop emits a duty-percentage macro. Closed loop emits the rpm,
                        // divided by MultipleSpeed when scaling is on; for example, 40000 with a
                        // factor of 2 gives 20000.
                        if (MotorParas.SpdCtrlMode == "OPENLOOP")
                            content.AppendLine(string.Format("\t\t\t\tSB_RPM_Set = PWM_DUTY_PERCENT({0});", MotorParas.GearSpeed[i].Speed));
                        else
                        {
                            if (!SpeedOverCntBit)
                                content.AppendLine("\t\t\t\tSB_RPM_Set = " + MotorParas.GearSpeed[i].Speed + ";");
                            else
                                content.AppendLine("\t\t\t\tSB_RPM_Set = " + (Convert.ToInt32(MotorParas.GearSpeed[i].Speed) / MultipleSpeed).ToString() + ";");
                        }
                        if (i == MotorParas.GearSpeed.Count - 1)
                            content.AppendLine("\t\t\t\tKeyMode = 0;");
                        content.AppendLine("\t\t\t\tbreak;");
                    }
                    content.AppendLine("\t\t\tdefault:");
                    content.AppendLine("\t\t\t\tKeyMode = 0;");
                    content.AppendLine("\t\t\t}");

                    string value = "pack://application:,,,/BLDC_CTRL2.Module;component/KEY/MF324_Fan.C";
                    byte[] data;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(ms);
                        data = ms.ToArray();
                    }

                    
                    ContentTmp = Encoding.UTF8.GetString(data).Replace("{KeyConfig}", content.ToString());
                }
                else
                {
                    // Short-key mode increments KeyMode on each press. The first gear also starts
                    // the motor and the default case stops it, so a press after the last gear
                    // turns the motor off.
                    content.AppendLine();
                    content.AppendLine("\t\t\t\t\tGetKeyBit = 0;");
                    content.AppendLine("\t\t\t\t\tKeyLessBit = 0;");
                    content.AppendLine("\t\t\t\t\tKeyMode++;");
                    content.AppendLine("\t\t\t\t\tswitch(KeyMode)");
                    content.AppendLine("\t\t\t\t\t{");
                    for (int i = 0; i < MotorParas.GearSpeed.Count; i++)
                    {
                        content.AppendLine(string.Format("\t\t\t\t\tcase {0}:", (i + 1).ToString()));

                        if (i == 0)
                        {
                            content.AppendLine("\t\t\t\t\t\tStartBLDCBit = 1;");
                        }

                        if (MotorParas.SpdCtrlMode == "OPENLOOP")
                            content.AppendLine(string.Format("\t\t\t\t\t\tSB_RPM_Set = PWM_DUTY_PERCENT({0});", MotorParas.GearSpeed[i].Speed));
                        else
                        {
                            if (!SpeedOverCntBit)
                                content.AppendLine("\t\t\t\tSB_RPM_Set = " + MotorParas.GearSpeed[i].Speed + ";");
                            else
                                content.AppendLine("\t\t\t\tSB_RPM_Set = " + (Convert.ToInt32(MotorParas.GearSpeed[i].Speed) / MultipleSpeed).ToString() + ";");
                        }
                        content.AppendLine("\t\t\t\t\t\tbreak;");
                    }

                    content.AppendLine("\t\t\t\t\tdefault:");
                    content.AppendLine("\t\t\t\t\t\tStartBLDCBit = 0;");
                    content.AppendLine("\t\t\t\t\t\tSB_RPM_Set = 0;");
                    content.AppendLine("\t\t\t\t\t\tKeyMode = 0;");
                    content.AppendLine("\t\t\t\t\t\tbreak;");
                    content.AppendLine("\t\t\t\t\t}");

                    string value = "pack://application:,,,/BLDC_CTRL2.Module;component/KEY/MF324_Fan_1.C";
                    byte[] data;
                    using (MemoryStream ms = new MemoryStream())
                    {
                        System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(ms);
                        data = ms.ToArray();
                    }

                    ContentTmp = Encoding.UTF8.GetString(data).Replace("{KeyConfig}", content.ToString());
                }
            }
            else if (MotorParas.UserCtrlMode == "PWM" || MotorParas.UserCtrlMode == "ADC")
            {
                // Joins the X values of all plotted points with commas; for example, points at 0,
                // 500 and 1000 give {0,500,1000}.
                string InSeries = "";
                for (int k = 0; k < SeriesValues.Count; k++)
                {
                    if (k != SeriesValues.Count - 1)
                    {
                        InSeries += SeriesValues[k].X.ToString() + ",";
                    }
                    else
                    {
                        InSeries += SeriesValues[k].X.ToString();
                    }
                }
                content.AppendLine("const uint16_t PWM_in_curve[CURVELENGTHDEF]={" + InSeries + "};");

                if (MotorParas.SpdCtrlMode == "OPENLOOP")
                {
                    content.AppendLine("const uint16_t PWM_out_curve[CURVELENGTHDEF]={");
                    string curveLine = "";
                    // Open-loop outputs are written three per line. Each third index flushes the
                    // pending line, and the last item goes out without a trailing comma before the
                    // closing brace; with five points, the lines hold items 0 to 2 and then items
                    // 3 and 4.
                    for (int i = 0; i < SeriesValues.Count; i++)
                    {
                        if (i % 3 == 0)
                        {
                            if (curveLine != "")
                                content.AppendLine(curveLine);

                            curveLine = "";
                        }

                        if (MotorParas.ResolutionList.IndexOf(MotorParas.Resolution) == 0)
                        {
                            if (i != SeriesValues.Count - 1)
                            {
                                curveLine += "\tPWM_DUTY_0PERCENT(" + SeriesValues[i].Y + "),";
                            }
                            else
                            {
                                curveLine += "\tPWM_DUTY_0PERCENT(" + SeriesValues[i].Y + ")";
                                content.Append(curveLine);
                            }
                        }
                        else
                        {
                            if (i != SeriesValues.Count - 1)
                            {
                                curveLine += "\tPWM_DUTY_0PERCENT(" + SeriesValues[i].Y + "),";
                            }
                            else
                            {
                                curveLine += "\tPWM_DUTY_0PERCENT(" + SeriesValues[i].Y + ")";
                                content.Append(curveLine);
                            }
                        }
                    }
                    content.Append("};");
                }
                else
                {
                    // Closed-loop outputs go on one line. Each Y is cast to int and divided by
                    // MultipleSpeed when scaling is on.
                    string OutSeries = "";
                    for (int j = 0; j < SeriesValues.Count; j++)
                    {
                        if (j != SeriesValues.Count - 1)
                        {
                            if (!SpeedOverCntBit)
                                OutSeries += SeriesValues[j].Y.ToString() + ",";
                            else
                                OutSeries += ((int)SeriesValues[j].Y / MultipleSpeed).ToString() + ",";
                        }
                        else
                        {
                            if (!SpeedOverCntBit)
                                OutSeries += SeriesValues[j].Y.ToString();
                            else
                                OutSeries += ((int)SeriesValues[j].Y / MultipleSpeed).ToString();
                        }
                    }
                    content.AppendLine("//输入曲线\t最大32767");
                    content.AppendLine("const uint16_t PWM_out_curve[CURVELENGTHDEF]={" + OutSeries + "};");
                }

                // The template folder is the mode name itself, so UserCtrlMode must read exactly
                // "PWM" or "ADC" here.
                string value = "pack://application:,,,/BLDC_CTRL2.Module;component/" + MotorParas.UserCtrlMode + "/MF324_Fan.C";
                byte[] data;
                using (MemoryStream ms = new MemoryStream())
                {
                    System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(ms);
                    data = ms.ToArray();
                }
                ContentTmp = Encoding.UTF8.GetString(data).Replace("{CurveConfig}", content.ToString());
            }
            content.Clear();

            content.AppendLine();
            // Chooses one of eight ADC snippets by which of voltage, current and temperature
            // sensing are on. 1.c to 3.c cover one sense each, 4.c to 6.c the pairs, 7.c all three
            // and 0.c none; for example, voltage plus temperature gives 5.c.
            string value2 = "";
            if (MotorParas.IsVSense && !MotorParas.IsISense && !MotorParas.IsTSense)
            {
                value2 = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/1.c";
            }
            else if (!MotorParas.IsVSense && MotorParas.IsISense && !MotorParas.IsTSense)
            {
                value2 = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/2.c";
            }
            else if (!MotorParas.IsVSense && !MotorParas.IsISense && MotorParas.IsTSense)
            {
                value2 = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/3.c";
            }
            else if (MotorParas.IsVSense && MotorParas.IsISense && !MotorParas.IsTSense)
            {
                value2 = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/4.c";
            }
            else if (MotorParas.IsVSense && !MotorParas.IsISense && MotorParas.IsTSense)
            {
                value2 = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/5.c";
            }
            else if (!MotorParas.IsVSense && MotorParas.IsISense && MotorParas.IsTSense)
            {
                value2 = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/6.c";
            }
            else if (MotorParas.IsVSense && MotorParas.IsISense && MotorParas.IsTSense)
            {
                value2 = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/7.c";
            }
            else
            {
                value2 = "pack://application:,,,/BLDC_CTRL2.Module;component/ADC/0.c";
            }
            byte[] data2;
            using (MemoryStream ms = new MemoryStream())
            {
                System.Windows.Application.GetResourceStream(new Uri(value2, UriKind.Absolute)).Stream.CopyTo(ms);
                data2 = ms.ToArray();
            }
            // Replace leaves the text unchanged when a template lacks the placeholder, so a
            // missing placeholder does not raise an error.
            ContentTmp = ContentTmp.Replace("{AdcConfig}", Encoding.UTF8.GetString(data2));
            content.Clear();


            
            // With FG output on, the FPPA body waits for GetSWFGCycleBit, then counts down from a
            // copy of FG_CN_SPD and toggles FG_OUT_PIN. Otherwise the body is a jump to itself.
            if (MotorParas.IsFgOut)
            {
                content.AppendLine("uint16_t\t\tFG_CN_SPD_temp1,FG_CN_SPD_temp2;");
                content.AppendLine("\textern uint16_t FG_CN_SPD;");
                content.AppendLine("\textern bit \t\tGetSWFGCycleBit;");
                content.AppendLine("\t$ FG_OUT_PIN out,low;");
                content.AppendLine("\twhile(1){");
                content.AppendLine("\t\tif(!GetSWFGCycleBit){");
                content.AppendLine("\t\t\tcontinue;");
                content.AppendLine("\t\t}");
                content.AppendLine("\t\tpushw\tFG_CN_SPD;");
                content.AppendLine("\t\tpopw\tFG_CN_SPD_temp2;");
                content.AppendLine("\t\tFG_CN_SPD_temp2-=5;");
                content.AppendLine("\t\twhile(1){");
                content.AppendLine("\t\t\tpushw\tFG_CN_SPD_temp2;");
                content.AppendLine("\t\t\tpopw\tFG_CN_SPD_temp1;");
                content.AppendLine("\t\t\tdo{");
                content.AppendLine("\t\t\t\tFG_CN_SPD_temp1--;");
                content.AppendLine("\t\t\t}while(!C);");
                content.AppendLine("\t\t\t.delay\t1;");
                content.AppendLine("\t\t\t.tog\t\tFG_OUT_PIN;");
                content.AppendLine("\t\t\tif(!FG_OUT_PIN){");
                content.AppendLine("\t\t\t\tbreak;");
                content.AppendLine("\t\t\t}");
                content.AppendLine("\t\t\t//針對前面的運算做延遲處理");
                content.AppendLine("\t\t\t.delay\t8;");
                content.AppendLine("\t\t}");
                content.AppendLine("\t}");
            }
            else
            {
                content.Append("\tgoto\t$;");
            }
            ContentTmp = ContentTmp.Replace("{FgConfig}", content.ToString());
            content.Clear();

            // Debug builds include Uart.C and give FPPA6 a loop that sends two marker bytes,
            // SPD_CTRL_MODE, MOTOR_POLES, and two bytes each of the target and measured rpm.
            // Otherwise FPPA6 just loops in place.
            if (MotorParas.IsDebug)
            {
                content.AppendLine(".include \"Uart.C\"");
                content.AppendLine("void FPPA6(void){");
                content.AppendLine("\textern uint16_t SB_rpm;");
                content.AppendLine("\textern uint16_t CN_SPD;");
                content.AppendLine("\tword TarRpm,ReaRpm;");
                content.AppendLine("\t$ UART_Out\tOUT,HIGH;");
                content.AppendLine("\twhile(1)");
                content.AppendLine("\t{");
                content.AppendLine("\t\tpushw\tSB_rpm;");
                content.AppendLine("\t\tpopw\tTarRpm;");
                content.AppendLine("\t\tpushw\tCN_SPD;");
                content.AppendLine("\t\tpopw\tReaRpm;");
                content.AppendLine("\t\tA = 0xAA; UART_Send();");
                content.AppendLine("\t\tA = 0x55; UART_Send();");
                content.AppendLine("\t\tA = SPD_CTRL_MODE; UART_Send();");
                content.AppendLine("\t\tA = MOTOR_POLES;UART_Send();");
                content.AppendLine("\t\tA = TarRpm$1; UART_Send();");
                content.AppendLine("\t\tA = TarRpm$0; UART_Send();");
                content.AppendLine("\t\tA = ReaRpm$1; UART_Send();");
                content.AppendLine("\t\tA = ReaRpm$0; UART_Send();");
                content.AppendLine("\t\t.delay(100*500);");
                content.AppendLine("\t}");
                content.AppendLine("}");
            }
            else
            {
                content.AppendLine("void FPPA6(void){");
                content.AppendLine("\tgoto\t$;");
                content.AppendLine("}");
            }

            ContentTmp = ContentTmp.Replace("{UartConfig}", content.ToString());
            content.Clear();

            // Sets the protection flags for each enabled sense: one for current, two for voltage
            // and one for temperature.
            if (MotorParas.IsISense)
                content.AppendLine("\tOCSubDutyBit = 1;");

            if (MotorParas.IsVSense)
            {
                content.AppendLine("\tOverVoltBit = 1;");
                content.AppendLine("\tUnderVoltBit = 1;");
            }
            if (MotorParas.IsTSense)
                content.AppendLine("\tOverTempBit = 1;");

            ContentTmp = ContentTmp.Replace("{PrtFlagConfig}", content.ToString());
            File.WriteAllText(outputFile, ContentTmp);
        }

        /// <summary>
        /// The sensorless macro, type header and test source are fixed files copied unchanged,
        /// whatever the settings.
        /// </summary>
        private void create_sensorlessmacro_srt_file(string outputFile)
        {
            string value = "pack://application:,,,/BLDC_CTRL2.Module;component/PUBLIC/SensorlessMarco.srt";
            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(fs);
            }
        }

        private void create_type_h_file(string outputFile)
        {
            string value = "pack://application:,,,/BLDC_CTRL2.Module;component/PUBLIC/type.h";
            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(fs);
            }
        }

        private void create_fan_test_c_file(string outputFile)
        {
            string value = "pack://application:,,,/BLDC_CTRL2.Module;component/PUBLIC/FAN_Test.C";
            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(fs);
            }
        }

        /// <summary>
        /// Called only when IsDebug is on, so the Uart.C included by FPPA6 exists.
        /// </summary>
        private void create_uart_c_file(string outputFile)
        {
            string value = "pack://application:,,,/BLDC_CTRL2.Module;component/PUBLIC/Uart.C";
            using (FileStream fs = new FileStream(outputFile, FileMode.Create))
            {
                System.Windows.Application.GetResourceStream(new Uri(value, UriKind.Absolute)).Stream.CopyTo(fs);
            }
        }

        /// <summary>
        /// Writes value into the character for the pin's bit in the matching port string. The
        /// positions skip the underscore at index 6: bit 0 is index 10, bit 3 index 7, bit 4 index
        /// 5 and bit 7 index 2. Pins that are not listed, including an empty pin, leave both
        /// strings unchanged.
        /// </summary>
        private void PA_PB_DIER_RegSet(string pin, string value)
        {
            switch (pin)
            {
                case "PA0":
                    Reg_PADIER = Reg_PADIER.Remove(10, 1).Insert(10, value);
                    break;
                case "PA1":
                    Reg_PADIER = Reg_PADIER.Remove(9, 1).Insert(9, value);
                    break;
                case "PA2":
                    Reg_PADIER = Reg_PADIER.Remove(8, 1).Insert(8, value);
                    break;
                case "PA3":
                    Reg_PADIER = Reg_PADIER.Remove(7, 1).Insert(7, value);
                    break;
                case "PA4":
                    Reg_PADIER = Reg_PADIER.Remove(5, 1).Insert(5, value);
                    break;
                case "PA5":
                    Reg_PADIER = Reg_PADIER.Remove(4, 1).Insert(4, value);
                    break;
                case "PA6":
                    Reg_PADIER = Reg_PADIER.Remove(3, 1).Insert(3, value);
                    break;
                case "PA7":
                    Reg_PADIER = Reg_PADIER.Remove(2, 1).Insert(2, value);
                    break;
                case "PB0":
                    Reg_PBDIER = Reg_PBDIER.Remove(10, 1).Insert(10, value);
                    break;
                case "PB1":
                    Reg_PBDIER = Reg_PBDIER.Remove(9, 1).Insert(9, value);
                    break;
                case "PB2":
                    Reg_PBDIER = Reg_PBDIER.Remove(8, 1).Insert(8, value);
                    break;
                case "PB3":
                    Reg_PBDIER = Reg_PBDIER.Remove(7, 1).Insert(7, value);
                    break;
                case "PB4":
                    Reg_PBDIER = Reg_PBDIER.Remove(5, 1).Insert(5, value);
                    break;
                case "PB5":
                    Reg_PBDIER = Reg_PBDIER.Remove(4, 1).Insert(4, value);
                    break;
                case "PB6":
                    Reg_PBDIER = Reg_PBDIER.Remove(3, 1).Insert(3, value);
                    break;
                case "PB7":
                    Reg_PBDIER = Reg_PBDIER.Remove(2, 1).Insert(2, value);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resets both strings to their defaults so earlier runs leave no bits behind. For each
        /// PinTable entry it then writes 1 for Direction, Key and Curve pins and 0 for sense pins;
        /// Debug and FG keep the default. For example, Curve on PA5 and VSense on PA4 turn
        /// "0b1111_1000" into "0b1110_1000".
        /// </summary>
        private void SetWorkRegister()
        {
            Reg_PADIER = "0b1111_1000";
            Reg_PBDIER = "0b1111_1111";
            foreach (KeyValuePair<string, string> kv in PinTable)
            {
                switch (kv.Key)
                {
                    case "Direction":
                        PA_PB_DIER_RegSet(kv.Value, "1");
                        break;
                    case "VSense":
                        PA_PB_DIER_RegSet(kv.Value, "0");
                        break;
                    case "ISense":
                        PA_PB_DIER_RegSet(kv.Value, "0");
                        break;
                    case "TSense":
                        PA_PB_DIER_RegSet(kv.Value, "0");
                        break;
                    case "Key":
                        PA_PB_DIER_RegSet(kv.Value, "1");
                        break;
                    case "Curve":
                        PA_PB_DIER_RegSet(kv.Value, "1");
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Uses the same position mapping as PA_PB_DIER_RegSet but returns an edited copy instead
        /// of changing a field; PA and PB pins map to the same positions. For example,
        /// "0b0000_0000" with PA5 and "1" returns "0b0010_0000". An unknown pin returns the input
        /// unchanged.
        /// </summary>
        private string SetWakeRegister(string register, string pin, string value)
        {
            switch (pin)
            {
                case "PA0":
                    register = register.Remove(10, 1).Insert(10, value);
                    break;
                case "PA1":
                    register = register.Remove(9, 1).Insert(9, value);
                    break;
                case "PA2":
                    register = register.Remove(8, 1).Insert(8, value);
                    break;
                case "PA3":
                    register = register.Remove(7, 1).Insert(7, value);
                    break;
                case "PA4":
                    register = register.Remove(5, 1).Insert(5, value);
                    break;
                case "PA5":
                    register = register.Remove(4, 1).Insert(4, value);
                    break;
                case "PA6":
                    register = register.Remove(3, 1).Insert(3, value);
                    break;
                case "PA7":
                    register = register.Remove(2, 1).Insert(2, value);
                    break;
                case "PB0":
                    register = register.Remove(10, 1).Insert(10, value);
                    break;
                case "PB1":
                    register = register.Remove(9, 1).Insert(9, value);
                    break;
                case "PB2":
                    register = register.Remove(8, 1).Insert(8, value);
                    break;
                case "PB3":
                    register = register.Remove(7, 1).Insert(7, value);
                    break;
                case "PB4":
                    register = register.Remove(5, 1).Insert(5, value);
                    break;
                case "PB5":
                    register = register.Remove(4, 1).Insert(4, value);
                    break;
                case "PB6":
                    register = register.Remove(3, 1).Insert(3, value);
                    break;
                case "PB7":
                    register = register.Remove(2, 1).Insert(2, value);
                    break;
                default:
                    break;
            }

            return register;
        }

        /// <summary>
        /// Validates fields in order and stops at the first failure with a warning. On success it
        /// also computes SpeedOverCntBit and MultipleSpeed. Several fields are only tested for
        /// emptiness before Convert or int.Parse, so non-numeric text throws and the command's
        /// catch reports it instead of a warning.
        /// </summary>
        private bool CheckParameters()
        {
            if (MotorParas.IsDebug)
            {
                if (string.IsNullOrEmpty(MotorParas.DebugIO))
                {
                    System.Windows.MessageBox.Show("请选择Debug通讯IO！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(MotorParas.PwmFreq))
            {
                System.Windows.MessageBox.Show("PWM驱动频率不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (!int.TryParse(MotorParas.PwmFreq, out _))
            {
                System.Windows.MessageBox.Show("PWM驱动频率设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                int PwmFreq = int.Parse(MotorParas.PwmFreq);
                // 10000 and 40000 themselves are accepted.
                if (PwmFreq < 10000 || PwmFreq > 40000)
                {
                    System.Windows.MessageBox.Show("PWM驱动频率范围10000Hz ~ 40000Hz！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(MotorParas.MaxVbemfTime))
            {
                System.Windows.MessageBox.Show("最大换相时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                // Only values above 65535 are refused here; the minimum time below is checked the
                // same way.
                if (Convert.ToInt32(MotorParas.MaxVbemfTime) > 65535)
                {
                    System.Windows.MessageBox.Show("最大换相时间超过范围 0~65535 ！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(MotorParas.MinVbemfTime))
            {
                System.Windows.MessageBox.Show("最小换相时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                if (Convert.ToInt32(MotorParas.MinVbemfTime) > 65535)
                {
                    System.Windows.MessageBox.Show("最小换相时间超过范围 0~65535 ！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            // The maximum must be strictly greater than the minimum, so equal values are refused.
            if (Convert.ToInt32(MotorParas.MaxVbemfTime) <= Convert.ToInt32(MotorParas.MinVbemfTime))
            {
                System.Windows.MessageBox.Show("最大换相时间与最小换相时间数值不匹配！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            
            if (string.IsNullOrEmpty(MotorParas.SoftStartDuty))
            {
                System.Windows.MessageBox.Show("软起动初始PWM占空比不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                if (Convert.ToInt32(MotorParas.SoftStartDuty) > 100)
                {
                    System.Windows.MessageBox.Show("软起动初始PWM占空比设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(MotorParas.SoftEndDuty))
            {
                System.Windows.MessageBox.Show("软起动结束PWM占空比不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                if (Convert.ToInt32(MotorParas.SoftEndDuty) > 100)
                {
                    System.Windows.MessageBox.Show("软起动结束PWM占空比设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(MotorParas.SoftStartDelay))
            {
                System.Windows.MessageBox.Show("软起动调速响应时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(MotorParas.SpdCtrlDelay))
            {
                System.Windows.MessageBox.Show("正常调速响应时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(MotorParas.LockTime))
            {
                System.Windows.MessageBox.Show("堵转判断时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(MotorParas.FanResetTime))
            {
                System.Windows.MessageBox.Show("进保护后休息时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(MotorParas.FanResetNum))
            {
                System.Windows.MessageBox.Show("进保护后尝试重启次数不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            else
            {
                // Upper bound 255. int.Parse throws on non-numeric text.
                if (int.Parse(MotorParas.FanResetNum) > 255)
                {
                    System.Windows.MessageBox.Show("进保护后尝试重启次数范围：0~255！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            
            if (MotorParas.IsBrake)
            {
                if (string.IsNullOrEmpty(MotorParas.BrakeTime))
                {
                    System.Windows.MessageBox.Show("刹车时间不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (MotorParas.Direction == "BIDIRECT")
            {
                if (string.IsNullOrEmpty(MotorParas.DirectionIO))
                {
                    System.Windows.MessageBox.Show("请选择转向控制IO！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (MotorParas.IsFgOut)
            {
                if (string.IsNullOrEmpty(MotorParas.FgOutIO))
                {
                    System.Windows.MessageBox.Show("请选择FG输出IO！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (string.IsNullOrEmpty(MotorParas.FgPolse))
                {
                    System.Windows.MessageBox.Show("请设置FG输出极性！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (MotorParas.SpdCtrlMode != "OPENLOOP")
            {
                if (string.IsNullOrEmpty(MotorParas.MotorPoles))
                {
                    System.Windows.MessageBox.Show("电机磁极数不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (MotorParas.LcProtect)
            {
                if (string.IsNullOrEmpty(MotorParas.LcThreshold))
                {
                    System.Windows.MessageBox.Show("LC触发电压值不能为空！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                else
                {
                    if (!int.TryParse(MotorParas.LcThreshold, out _))
                    {
                        System.Windows.MessageBox.Show("LC触发电压值设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    else
                    {
                        int LcThreshold = int.Parse(MotorParas.LcThreshold);
                        if (LcThreshold < 50 || LcThreshold > 200 || LcThreshold % 10 != 0)
                        {
                            System.Windows.MessageBox.Show("LC触发电压值范围：50mV~200mV，10mV一阶！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }
            }
            if (string.IsNullOrEmpty(MotorParas.VddVol))
            {
                System.Windows.MessageBox.Show("VDD不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            // double.Parse follows the current culture, as do the other double and decimal parses
            // here. Both 2.2 and 5 are inside the accepted range.
            double vddVol = double.Parse(MotorParas.VddVol);
            if (vddVol < 2.2 || vddVol > 5)
            {
                System.Windows.MessageBox.Show("VDD设置有误，范围：2.2V~5V！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }

            if (MotorParas.IsVSense)
            {
                if (string.IsNullOrEmpty(MotorParas.VSenseIO))
                {
                    System.Windows.MessageBox.Show("请选择电压侦测IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (string.IsNullOrEmpty(MotorParas.WorkVolMax))
                {
                    System.Windows.MessageBox.Show("请设置最大工作电压！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (string.IsNullOrEmpty(MotorParas.WorkVolMin))
                {
                    System.Windows.MessageBox.Show("请设置最小工作电压！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (!decimal.TryParse(MotorParas.WorkVolMax, out _))
                {
                    System.Windows.MessageBox.Show("最大工作电压设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (!decimal.TryParse(MotorParas.WorkVolMin, out _))
                {
                    System.Windows.MessageBox.Show("最小工作电压设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                decimal WorkVolMax = decimal.Parse(MotorParas.WorkVolMax);
                decimal WorkVolMin = decimal.Parse(MotorParas.WorkVolMin);
                if (WorkVolMax <= WorkVolMin)
                {
                    System.Windows.MessageBox.Show("工作电压区间设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                if (string.IsNullOrEmpty(MotorParas.HighVRes))
                {
                    System.Windows.MessageBox.Show("分压电阻R1不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (!decimal.TryParse(MotorParas.HighVRes, out _))
                {
                    System.Windows.MessageBox.Show("分压电阻R1设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                decimal HighVRes = decimal.Parse(MotorParas.HighVRes);
                if (string.IsNullOrEmpty(MotorParas.LowVRes))
                {
                    System.Windows.MessageBox.Show("分压电阻R2不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (!decimal.TryParse(MotorParas.LowVRes, out _))
                {
                    System.Windows.MessageBox.Show("分压电阻R2设置有误！", "提示：", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                decimal LowVRes = decimal.Parse(MotorParas.LowVRes);

                // The reference in millivolts is VDD rounded (3.3 V gives 3300) or the fixed 1200.
                int Adc_Vref = 0;
                if (MotorParas.RefVolList.IndexOf(MotorParas.RefVol) == 0)
                {
                    Adc_Vref = (int)Math.Round(vddVol * 1000);
                }
                else
                {
                    Adc_Vref = 1200;
                }

                // Mirrors OVERVOLTAGEADCVAL, with OVERVOLTAGEDEF as maximum plus 100 mV and 0xFFF0
                // as 65520. For example, R2 10, R1 100, 24 V and a 5000 mV reference give
                // 10*24100*65520*1000/5000/110/1000, about 28710, which fits within 65535.
                if (LowVRes * (WorkVolMax * 1000 + 100) * 65520 * 1000 / Adc_Vref / (HighVRes + LowVRes) / 1000 > 65535)
                {
                    System.Windows.MessageBox.Show("最大工作电压的值过大，已超出计算范围，请检查参考电压或调整分压电阻阻值！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                // Same bound applied to the minimum voltage, again with 100 mV added.
                if (LowVRes * (WorkVolMin * 1000 + 100) * 65520 * 1000 / Adc_Vref / (HighVRes + LowVRes) / 1000 > 65535)
                {
                    System.Windows.MessageBox.Show("最小工作电压的值过大，已超出计算范围，请检查参考电压或调整分压电阻阻值！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (MotorParas.IsISense)
            {
                if (string.IsNullOrEmpty(MotorParas.ISenseIO))
                {
                    System.Windows.MessageBox.Show("请选择电流侦测IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (string.IsNullOrEmpty(MotorParas.OverCurrent))
                {
                    System.Windows.MessageBox.Show("保护电流不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (string.IsNullOrEmpty(MotorParas.SapIRes))
                {
                    System.Windows.MessageBox.Show("电流采样电阻阻值不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                double OverCurrent = double.Parse(MotorParas.OverCurrent);
                double SapIRes = double.Parse(MotorParas.SapIRes);
                int Adc_Vref = 0;
                if (MotorParas.RefVolList.IndexOf(MotorParas.RefVol) == 0)
                {
                    Adc_Vref = (int)Math.Round(vddVol * 1000);
                }
                else
                {
                    Adc_Vref = 1200;
                }
                // OverCurrent in amps times SapIRes in milliohms gives the sense voltage in
                // millivolts, which must not exceed the reference. For example, 2 A through 100 mΩ
                // gives 200 mV.
                if (OverCurrent * SapIRes > Adc_Vref)
                {
                    System.Windows.MessageBox.Show("电流采样电阻阻值和参考电压不匹配！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                // LC protection uses the fixed pin PA7, so with current sensing on, ISenseIO must
                // also be PA7.
                if (MotorParas.LcProtect && MotorParas.ISenseIO != "PA7")
                {
                    System.Windows.MessageBox.Show("注意LC保护使用固定脚位PA7，请确保电流侦测脚位与之相同！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            if (MotorParas.IsTSense)
            {
                if (string.IsNullOrEmpty(MotorParas.TSenseIO))
                {
                    System.Windows.MessageBox.Show("请选择温度侦测IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (string.IsNullOrEmpty(MotorParas.HighTRes))
                {
                    System.Windows.MessageBox.Show("温度侦测分压电阻不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                if (string.IsNullOrEmpty(MotorParas.NtcTRes))
                {
                    System.Windows.MessageBox.Show("NTC电阻不能为空！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            if (MotorParas.UserCtrlMode == "Key")
            {
                if (string.IsNullOrEmpty(MotorParas.KeyIO))
                {
                    System.Windows.MessageBox.Show("请选择按键控制IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            else if (MotorParas.UserCtrlMode == "PWM")
            {
                if (string.IsNullOrEmpty(MotorParas.CurveIO))
                {
                    System.Windows.MessageBox.Show("请选择PWM控制IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }
            else if (MotorParas.UserCtrlMode == "ADC")
            {
                if (string.IsNullOrEmpty(MotorParas.CurveIO))
                {
                    System.Windows.MessageBox.Show("请选择ADC控制IO！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            // Scaling is recomputed from scratch on every check, so a factor from an earlier run
            // cannot carry over.
            SpeedOverCntBit = false;
            MultipleSpeed = 1;
            int temp = 1;
            if (MotorParas.UserCtrlMode == "Key")
            {
                if (MotorParas.SpdCtrlMode == "OPENLOOP")
                {
                    for (int i = 0; i < MotorParas.GearSpeed.Count; i++)
                    {
                        if (Convert.ToInt32(MotorParas.GearSpeed[i].Speed) > 100)
                        {
                            System.Windows.MessageBox.Show("按键对应的输出占空比有误！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < MotorParas.GearSpeed.Count; i++)
                    {
                        // The factor is speed / 32767 + 1 with integer division, and the largest
                        // factor over all gears wins. For example, 40000 gives 2, 32767 also gives
                        // 2, and 32766 gives 1, which leaves scaling off.
                        temp = Convert.ToInt32(MotorParas.GearSpeed[i].Speed) / 32767 + 1;
                        if (temp > MultipleSpeed)
                        {
                            SpeedOverCntBit = true;
                            MultipleSpeed = temp;
                        }
                    }
                }
            }
            else
            {
                // PWM and ADC curves need at least two points.
                if (Convert.ToInt32(MotorParas.CurveNum) < 2)
                {
                    System.Windows.MessageBox.Show("曲线点阶数应大于等于2！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }

                int nums = Convert.ToInt32(MotorParas.CurveNum);
                for (int i = 0; i < nums; i++)
                {
                    // Indexes SeriesValues up to CurveNum, so it relies on SelectCurveFunction or
                    // DrawCurveGraph having sized the points to match. An input of exactly 1000
                    // passes, and outputs are only range-checked in open loop.
                    if (SeriesValues[i].X > 1000)
                    {
                        System.Windows.MessageBox.Show("曲线点输入值应小于1000！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    else
                    {
                        if (MotorParas.SpdCtrlMode == "OPENLOOP" && SeriesValues[i].Y > 1000)
                        {
                            System.Windows.MessageBox.Show("曲线点输出值应小于1000！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }

                    // Applies the same factor rule as for gears to each point's Y; Convert.ToInt32
                    // rounds the double first.
                    temp = Convert.ToInt32(SeriesValues[i].Y) / 32767 + 1;
                    if (temp > MultipleSpeed)
                    {
                        SpeedOverCntBit = true;
                        MultipleSpeed = temp;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the current settings to an ini through InitializeConfig in three sections;
        /// optional values are written only when their feature is on. Key names must stay in step
        /// with getting_parameters; for example, WorkVolMax is stored as VolMax and FanResetNum as
        /// FanResetCount.
        /// </summary>
        private void setting_parameters(string outputFile)
        {
            InitializeConfig ini = new InitializeConfig(outputFile);
            ini.IniWriteValue("Summary", "Version", VersionNum);
            // DateTime.Now.ToString() formats the date with the current culture.
            ini.IniWriteValue("Summary", "Date", DateTime.Now.ToString());
            ini.IniWriteValue("Summary", "ProgramType", "Fan");

            ini.IniWriteValue("Project", "Name", ProjectName);
            // Uses the backing field, which holds the same value as ProjectPath.
            ini.IniWriteValue("Project", "Path", projectPath);
            ini.IniWriteValue("Project", "Chip", SelectChip);
            ini.IniWriteValue("Project", "Package", SelectPack);
            ini.IniWriteValue("Project", "AppType", ApplicationType);
            ini.IniWriteValue("Project", "IDE", SelectIde);

            if (IsOnBoard)
                ini.IniWriteValue("Project", "IsOnBoard", "True");
            else
                ini.IniWriteValue("Project", "IsOnBoard", "False");

            ini.IniWriteValue("Config", "SystemFrequency", MotorParas.SysFreq);
            ini.IniWriteValue("Config", "PWMFrequency", MotorParas.PwmFreq);
            ini.IniWriteValue("Config", "MaxVbemfTime", MotorParas.MaxVbemfTime);
            ini.IniWriteValue("Config", "MinVbemfTime", MotorParas.MinVbemfTime);
            ini.IniWriteValue("Config", "MosCtrl", MotorParas.MosCtrl);
            ini.IniWriteValue("Config", "PwmHighSideOutput", MotorParas.PwmHighSideOutput);
            ini.IniWriteValue("Config", "PwmLowSideOutput", MotorParas.PwmLowSideOutput);
            ini.IniWriteValue("Config", "BemfDetcMode", MotorParas.BemfDetcMode);
            ini.IniWriteValue("Config", "BemfDetcGlitch", MotorParas.BemfDetcGlitch);
            ini.IniWriteValue("Config", "DelayComAngle", MotorParas.DelayComAngle);
            ini.IniWriteValue("Config", "DemagnetizationTime", MotorParas.DemagnetizationTime);
            if (MotorParas.CptPwm)
            {
                ini.IniWriteValue("Config", "CptPwm", "True");
                ini.IniWriteValue("Config", "DeadTime", MotorParas.DeadTime);
            }
            else
            {
                ini.IniWriteValue("Config", "CptPwm", "False");
            }
            ini.IniWriteValue("Config", "SpdCtrlMode", MotorParas.SpdCtrlMode);
            ini.IniWriteValue("Config", "SoftStartDuty", MotorParas.SoftStartDuty);
            ini.IniWriteValue("Config", "SoftEndDuty", MotorParas.SoftEndDuty);
            ini.IniWriteValue("Config", "SoftStartDelay", MotorParas.SoftStartDelay);
            ini.IniWriteValue("Config", "SpdCtrlDelay", MotorParas.SpdCtrlDelay);
            ini.IniWriteValue("Config", "FanResetTime", MotorParas.FanResetTime);
            ini.IniWriteValue("Config", "FanResetCount", MotorParas.FanResetNum);
            ini.IniWriteValue("Config", "Direction", MotorParas.Direction);
            // DirectionIO is stored only for the third DirectionList entry, the same test
            // getting_parameters uses when reading it back.
            if (MotorParas.DirectionList.IndexOf(MotorParas.Direction) == 2)
                ini.IniWriteValue("Config", "DirectionIO", MotorParas.DirectionIO);

            ini.IniWriteValue("Config", "DirectionTime", MotorParas.DirectionTime);
            ini.IniWriteValue("Config", "MotorPoles", MotorParas.MotorPoles);
            if (MotorParas.FanTestEnable)
            {
                ini.IniWriteValue("Config", "FanTestEnable", "True");
                ini.IniWriteValue("Config", "FanTestResetTime", MotorParas.FanTestResetTime);
            }
            else
            {
                ini.IniWriteValue("Config", "FanTestEnable", "False");
            }
            if (MotorParas.StartAgainstWind)
                ini.IniWriteValue("Config", "StartAgainstWind", "True");
            else
                ini.IniWriteValue("Config", "StartAgainstWind", "False");

            if (MotorParas.StartPowerPreventRecoil)
                ini.IniWriteValue("Config", "StartPowerPreventRecoil", "True");
            else
                ini.IniWriteValue("Config", "StartPowerPreventRecoil", "False");

            if (MotorParas.IsFgOut)
            {
                ini.IniWriteValue("Config", "IsFgOut", "True");
                ini.IniWriteValue("Config", "FgOutIO", MotorParas.FgOutIO);
            }
            else
                ini.IniWriteValue("Config", "IsFgOut", "False");

            if (MotorParas.LcProtect)
            {
                ini.IniWriteValue("Config", "LcProtect", "True");
                ini.IniWriteValue("Config", "LcThreshold", MotorParas.LcThreshold);
                ini.IniWriteValue("Config", "LcDeGlitch", MotorParas.LcDeGlitch);
            }
            else
                ini.IniWriteValue("Config", "LcProtect", "False");
            if (MotorParas.IsBrake)
            {
                ini.IniWriteValue("Config", "IsBrake", "True");
                ini.IniWriteValue("Config", "BrakeTime", MotorParas.BrakeTime);
            }
            else
                ini.IniWriteValue("Config", "IsBrake", "False");

            ini.IniWriteValue("Config", "AdcVref", MotorParas.RefVol);
            ini.IniWriteValue("Config", "VddVol", MotorParas.VddVol);

            if (MotorParas.IsVSense)
            {
                ini.IniWriteValue("Config", "IsVSense", "True");
                ini.IniWriteValue("Config", "VSenseIO", MotorParas.VSenseIO);
                ini.IniWriteValue("Config", "VolMax", MotorParas.WorkVolMax);
                ini.IniWriteValue("Config", "VolMin", MotorParas.WorkVolMin);
                ini.IniWriteValue("Config", "HighVRes", MotorParas.HighVRes);
                ini.IniWriteValue("Config", "LowVRes", MotorParas.LowVRes);
            }
            else
                ini.IniWriteValue("Config", "IsVSense", "False");
            if (MotorParas.IsISense)
            {
                ini.IniWriteValue("Config", "IsISense", "True");
                ini.IniWriteValue("Config", "ISenseIO", MotorParas.ISenseIO);
                ini.IniWriteValue("Config", "OverCurrent", MotorParas.OverCurrent);
                ini.IniWriteValue("Config", "SapIRes", MotorParas.SapIRes);
            }
            else
                ini.IniWriteValue("Config", "IsISense", "False");

            if (MotorParas.IsTSense)
            {
                ini.IniWriteValue("Config", "IsTSense", "True");
                ini.IniWriteValue("Config", "TSenseIO", MotorParas.TSenseIO);
                ini.IniWriteValue("Config", "HighTRes", MotorParas.HighTRes);
                ini.IniWriteValue("Config", "NtcNRes", MotorParas.NtcNRes);
                ini.IniWriteValue("Config", "NtcTRes", MotorParas.NtcTRes);
            }
            else
                ini.IniWriteValue("Config", "IsTSense", "False");

            ini.IniWriteValue("Config", "UserCtrlMode", MotorParas.UserCtrlMode);
            if (MotorParas.UserCtrlMode == "Key")
            {
                ini.IniWriteValue("Config", "KeyIO", MotorParas.KeyIO);
                if (MotorParas.IsLongKey)
                {
                    ini.IniWriteValue("Config", "IsLongkey", "True");
                    ini.IniWriteValue("Config", "LongKeyTime", MotorParas.LongKeyTime);
                }
                else
                    ini.IniWriteValue("Config", "IsLongkey", "False");

                ini.IniWriteValue("Config", "GearNum", MotorParas.GearNum.ToString());
                // Writes GearNum entries from GearSpeed, relying on SelectKeyGearFunction having
                // kept the list at least that long.
                for (int i = 0; i < MotorParas.GearNum; i++)
                {
                    ini.IniWriteValue("Config", "GearSpeed" + (i + 1).ToString(), MotorParas.GearSpeed[i].Speed);
                }
            }
            else if (MotorParas.UserCtrlMode == "PWM" || MotorParas.UserCtrlMode == "ADC")
            {
                // PWM and ADC both store their input pin under the PWMIO key.
                ini.IniWriteValue("Config", "PWMIO", MotorParas.CurveIO);
                ini.IniWriteValue("Config", "PWMIOType", MotorParas.CurveIOType);
                ini.IniWriteValue("Config", "CurveNum", MotorParas.CurveNum);
                for (int i = 0; i < Convert.ToInt32(MotorParas.CurveNum); i++)
                {
                    ini.IniWriteValue("Config", "Curve_IN" + (i + 1).ToString(), SeriesValues[i].X.ToString());
                    ini.IniWriteValue("Config", "Curve_Out" + (i + 1).ToString(), SeriesValues[i].Y.ToString());
                }
            }
        }

        /// <summary>
        /// Reads an ini written by setting_parameters back into the view model and MotorParas. It
        /// returns false without changing anything when ProgramType is not Fan. Otherwise text
        /// fields are overwritten only when the stored value is not empty, flags become false
        /// unless stored as "True", and PinTable is rebuilt at the end.
        /// </summary>
        private bool getting_parameters(string inputFile)
        {
            InitializeConfig ini = new InitializeConfig(inputFile);
            //获取基本信息
            string stringTmp = ini.IniReadValue("Summary", "ProgramType");
            if (stringTmp != "Fan")
                return false;

            // Only the package, application type and on-board flag are read from the Project
            // section; project name, path, chip and IDE keep their current values.
            SelectPack = ini.IniReadValue("Project", "Package");
            ApplicationType = ini.IniReadValue("Project", "AppType");
            if (ini.IniReadValue("Project", "IsOnBoard") == "True")
                IsOnBoard = true;
            else
                IsOnBoard = false;

            stringTmp = ini.IniReadValue("Config", "SystemFrequency");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.SysFreq = stringTmp;

            stringTmp = ini.IniReadValue("Config", "PWMFrequency");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.PwmFreq = stringTmp;

            stringTmp = ini.IniReadValue("Config", "MaxVbemfTime");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.MaxVbemfTime = stringTmp;

            stringTmp = ini.IniReadValue("Config", "MinVbemfTime");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.MinVbemfTime = stringTmp;

            stringTmp = ini.IniReadValue("Config", "MosCtrl");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.MosCtrl = stringTmp;

            stringTmp = ini.IniReadValue("Config", "PwmHighSideOutput");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.PwmHighSideOutput = stringTmp;

            stringTmp = ini.IniReadValue("Config", "PwmLowSideOutput");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.PwmLowSideOutput = stringTmp;

            stringTmp = ini.IniReadValue("Config", "BemfDetcMode");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.BemfDetcMode = stringTmp;

            stringTmp = ini.IniReadValue("Config", "BemfDetcGlitch");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.BemfDetcGlitch = stringTmp;

            stringTmp = ini.IniReadValue("Config", "DelayComAngle");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.DelayComAngle = stringTmp;

            stringTmp = ini.IniReadValue("Config", "DemagnetizationTime");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.DemagnetizationTime = stringTmp;

            if (ini.IniReadValue("Config", "CptPwm") == "True")
            {
                MotorParas.CptPwm = true;
                stringTmp = ini.IniReadValue("Config", "DeadTime");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.DeadTime = stringTmp;
            }
            else
            {
                MotorParas.CptPwm = false;
            }

            stringTmp = ini.IniReadValue("Config", "SpdCtrlMode");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.SpdCtrlMode = stringTmp;

            stringTmp = ini.IniReadValue("Config", "SoftStartDuty");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.SoftStartDuty = stringTmp;

            stringTmp = ini.IniReadValue("Config", "SoftEndDuty");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.SoftEndDuty = stringTmp;

            stringTmp = ini.IniReadValue("Config", "SoftStartDelay");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.SoftStartDelay = stringTmp;

            stringTmp = ini.IniReadValue("Config", "SpdCtrlDelay");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.SpdCtrlDelay = stringTmp;

            stringTmp = ini.IniReadValue("Config", "FanResetTime");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.FanResetTime = stringTmp;

            stringTmp = ini.IniReadValue("Config", "FanResetCount");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.FanResetNum = stringTmp;

            stringTmp = ini.IniReadValue("Config", "Direction");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.Direction = stringTmp;

            // Direction is read first because it decides whether DirectionIO is read at all.
            if (MotorParas.DirectionList.IndexOf(MotorParas.Direction) == 2)
            {
                stringTmp = ini.IniReadValue("Config", "DirectionIO");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.DirectionIO = stringTmp;
            }

            stringTmp = ini.IniReadValue("Config", "DirectionTime");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.DirectionTime = stringTmp;

            stringTmp = ini.IniReadValue("Config", "MotorPoles");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.MotorPoles = stringTmp;

            if (ini.IniReadValue("Config", "FanTestEnable") == "True")
            {
                MotorParas.FanTestEnable = true;
                stringTmp = ini.IniReadValue("Config", "FanTestResetTime");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.FanTestResetTime = stringTmp;
            }
            else
            {
                MotorParas.FanTestEnable = false;
            }


            if (ini.IniReadValue("Config", "StartAgainstWind") == "True")
                MotorParas.StartAgainstWind = true;
            else
                MotorParas.StartAgainstWind = false;

            if (ini.IniReadValue("Config", "StartPowerPreventRecoil") == "True")
                MotorParas.StartPowerPreventRecoil = true;
            else
                MotorParas.StartPowerPreventRecoil = false;

            if (ini.IniReadValue("Config", "IsFgOut") == "True")
            {
                MotorParas.IsFgOut = true;
                stringTmp = ini.IniReadValue("Config", "FgOutIO");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.FgOutIO = stringTmp;
            }
            else
                MotorParas.IsFgOut = false;

            if (ini.IniReadValue("Config", "LcProtect") == "True")
            {
                MotorParas.LcProtect = true;
                stringTmp = ini.IniReadValue("Config", "LcThreshold");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.LcThreshold = stringTmp;
                stringTmp = ini.IniReadValue("Config", "LcDeGlitch");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.LcDeGlitch = stringTmp;
            }
            else
                MotorParas.LcProtect = false;

            if (ini.IniReadValue("Config", "IsBrake") == "True")
            {
                MotorParas.IsBrake = true;
                stringTmp = ini.IniReadValue("Config", "BrakeTime");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.BrakeTime = stringTmp;
            }
            else
                MotorParas.IsBrake = false;

            stringTmp = ini.IniReadValue("Config", "AdcVref");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.RefVol = stringTmp;
            stringTmp = ini.IniReadValue("Config", "VddVol");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.VddVol = stringTmp;

            if (ini.IniReadValue("Config", "IsVSense") == "True")
            {
                MotorParas.IsVSense = true;
                stringTmp = ini.IniReadValue("Config", "VSenseIO");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.VSenseIO = stringTmp;
                stringTmp = ini.IniReadValue("Config", "VolMax");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.WorkVolMax = stringTmp;
                stringTmp = ini.IniReadValue("Config", "VolMin");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.WorkVolMin = stringTmp;

                stringTmp = ini.IniReadValue("Config", "HighVRes");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.HighVRes = stringTmp;
                stringTmp = ini.IniReadValue("Config", "LowVRes");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.LowVRes = stringTmp;
            }
            else
                MotorParas.IsVSense = false;

            if (ini.IniReadValue("Config", "IsISense") == "True")
            {
                MotorParas.IsISense = true;
                stringTmp = ini.IniReadValue("Config", "ISenseIO");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.ISenseIO = stringTmp;
                stringTmp = ini.IniReadValue("Config", "OverCurrent");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.OverCurrent = stringTmp;
                stringTmp = ini.IniReadValue("Config", "SapIRes");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.SapIRes = stringTmp;
            }
            else
                MotorParas.IsISense = false;

            if (ini.IniReadValue("Config", "IsTSense") == "True")
            {
                MotorParas.IsTSense = true;
                stringTmp = ini.IniReadValue("Config", "TSenseIO");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.TSenseIO = stringTmp;
                stringTmp = ini.IniReadValue("Config", "HighTRes");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.HighTRes = stringTmp;
                stringTmp = ini.IniReadValue("Config", "NtcNRes");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.NtcNRes = stringTmp;
                stringTmp = ini.IniReadValue("Config", "NtcTRes");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.NtcTRes = stringTmp;
            }
            else
                MotorParas.IsTSense = false;

            // UserCtrlMode is read before the mode-specific keys because it decides which of them
            // apply.
            stringTmp = ini.IniReadValue("Config", "UserCtrlMode");
            if (!string.IsNullOrEmpty(stringTmp))
                MotorParas.UserCtrlMode = stringTmp;
            if (MotorParas.UserCtrlMode == "Key")
            {
                stringTmp = ini.IniReadValue("Config", "KeyIO");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.KeyIO = stringTmp;
                if (ini.IniReadValue("Config", "IsLongkey") == "True")
                {
                    MotorParas.IsLongKey = true;
                    stringTmp = ini.IniReadValue("Config", "LongKeyTime");
                    if (!string.IsNullOrEmpty(stringTmp))
                        MotorParas.LongKeyTime = stringTmp;
                }
                else
                    MotorParas.IsLongKey = false;

                // GearSpeed is resized to GearNum before the loop indexes it, so the loop stays
                // within the list.
                MotorParas.GearNum = Convert.ToInt32(ini.IniReadValue("Config", "GearNum"));
                SelectKeyGearFunction(null);
                for (int i = 0; i < MotorParas.GearNum; i++)
                {
                    MotorParas.GearSpeed[i].Speed = ini.IniReadValue("Config", "GearSpeed" + (i + 1).ToString());
                }
            }
            else if (MotorParas.UserCtrlMode == "PWM" || MotorParas.UserCtrlMode == "ADC")
            {
                // Reloads the curve pin candidates for the stored mode before CurveIO is set, as
                // SelectUserCtrlModeFunction does.
                MotorParas.CurveIOList = mf324BldcHelper.GetCurveIOCtrlArgs(SelectChip, SelectPack, MotorParas.UserCtrlMode);
                stringTmp = ini.IniReadValue("Config", "PWMIO");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.CurveIO = stringTmp;
                stringTmp = ini.IniReadValue("Config", "PWMIOType");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.CurveIOType = stringTmp;
                stringTmp = ini.IniReadValue("Config", "CurveNum");
                if (!string.IsNullOrEmpty(stringTmp))
                    MotorParas.CurveNum = stringTmp;

                // The points are resized to CurveNum first; then each X and Y is overwritten in
                // place from the numbered Curve_IN and Curve_Out keys.
                SelectCurveFunction(null);
                for (int i = 0; i < Convert.ToInt32(MotorParas.CurveNum); i++)
                {
                    SeriesValues[i].X = Convert.ToDouble(ini.IniReadValue("Config", "Curve_IN" + (i + 1).ToString()));
                    SeriesValues[i].Y = Convert.ToDouble(ini.IniReadValue("Config", "Curve_Out" + (i + 1).ToString()));
                }
            }

            //引脚使用列表改为导入后已开启功能的引脚
            PinTable.Clear();
            // Adds a pin only when its feature is on and the pin is set. The keys are distinct, so
            // Add never meets a duplicate. Unlike SelectPinEnableFunction, two features with the
            // same stored pin are both accepted.
            Action<bool, string, string> usePin = (isOn, key, pin) => { if (isOn && !string.IsNullOrEmpty(pin)) PinTable.Add(key, pin); };
            usePin(MotorParas.DirectionList.IndexOf(MotorParas.Direction) == 2, "Direction", MotorParas.DirectionIO);
            usePin(MotorParas.IsFgOut, "FG", MotorParas.FgOutIO);
            usePin(MotorParas.IsVSense, "VSense", MotorParas.VSenseIO);
            usePin(MotorParas.IsISense, "ISense", MotorParas.ISenseIO);
            usePin(MotorParas.IsTSense, "TSense", MotorParas.TSenseIO);
            usePin(MotorParas.UserCtrlMode == "Key", "Key", MotorParas.KeyIO);
            usePin(MotorParas.UserCtrlMode != "Key", "Curve", MotorParas.CurveIO);
            // DebugIO and IsDebug are not written to the ini, so this entry reflects whatever is
            // already in memory.
            usePin(MotorParas.IsDebug, "Debug", MotorParas.DebugIO);
            return true;
        }

        public BLDC_CTRL2.Common.CommandBase CheckUpdateCommand { get; set; }
        private void CheckUpdateFunction(object obj)
        {
            GetSoftwareVersion(true);
        }
        /// <summary>
        /// Declared async void, so callers cannot await it, and the empty catch swallows every
        /// exception. It compares the server version with the executing assembly. When the server
        /// version is newer and enabled, it clears the download folder and then forces an update if
        /// the gap exceeds VerGap, or prompts if the check is manual or the server asks for a
        /// popup.
        /// </summary>
        private async void GetSoftwareVersion(bool IsManual)
        {
            try
            {
                var apiResult = await updateManagement.GetSoftwareVersionAsync("BLDC_TOOL");
                if (apiResult.Status)
                {
                    //获取最新软件版本，如果需要升级则弹出窗口进行升级提示，否则提示为最新版本
                    var newVersion = new Version(apiResult.Result.Version);
                    var vcurrent = Assembly.GetExecutingAssembly().GetName().Version;

                    if (apiResult.Result.Enable && newVersion > vcurrent)
                    {
                        HasNewVersion = true;
                        NewVersionNum = newVersion.ToString();

                        //更新下载路径存储
                        string downloadPath = @"C://SyledexDownload";
                        // An existing download folder is deleted with its contents and recreated
                        // only on the paths that go on to download. A missing folder is created
                        // now.
                        if (Directory.Exists(downloadPath))  //删除旧文件
                        {
                            DirectoryInfo startupDirectory = new DirectoryInfo(downloadPath);
                            if (startupDirectory.Exists)
                            {
                                foreach (DirectoryInfo di in startupDirectory.GetDirectories())
                                {
                                    di.Delete(true);
                                }
                                startupDirectory.Delete(true);
                            }
                        }
                        else
                        {
                            Directory.CreateDirectory(downloadPath);
                        }

                        //检测是否触发强制更新阈值
                        int newVersionDigits = int.Parse(Convert.ToString(newVersion).Replace(".", ""));
                        int currentVersionDigits = int.Parse(Convert.ToString(vcurrent).Replace(".", ""));
                        if ((newVersionDigits - currentVersionDigits) > apiResult.Result.VerGap)
                        {
                            // OK-only prompt. With a download URI the update is fetched; otherwise
                            // IsClose is set. Either way the method returns here.
                            if (System.Windows.MessageBox.Show("有新版本：" + apiResult.Result.Version + "，" + apiResult.Result.Messages, "提示：", MessageBoxButton.OK, MessageBoxImage.Question) == MessageBoxResult.OK)
                            {
                                if (!Directory.Exists(downloadPath))
                                {
                                    Directory.CreateDirectory(downloadPath);
                                }
                                if (!string.IsNullOrEmpty(apiResult.Result.DownLoadUri))
                                {
                                    DownLoadFile(apiResult.Result.Version, apiResult.Result.DownLoadUri,
                                        Path.GetFileName(apiResult.Result.DownLoadUri), downloadPath);
                                    return;
                                }
                                IsClose = true;
                                return;
                            }
                            IsClose = true;
                            return;
                        }

                        //Force update or manual update trigger
                        if (IsManual || apiResult.Result.IsPopup)
                        {
                            // A forced update offers only OK and sets IsClose unless a download
                            // starts. An optional update offers Cancel and leaves the application
                            // running when the user declines or there is no URI.
                            if (apiResult.Result.IsForce)
                            {
                                if (System.Windows.MessageBox.Show("有新版本：" + apiResult.Result.Version + "，" + apiResult.Result.Messages, "提示：", MessageBoxButton.OK, MessageBoxImage.Question) == MessageBoxResult.OK)
                                {
                                    if (!Directory.Exists(downloadPath))
                                    {
                                        Directory.CreateDirectory(downloadPath);
                                    }
                                    if (!string.IsNullOrEmpty(apiResult.Result.DownLoadUri))
                                    {
                                        DownLoadFile(apiResult.Result.Version, apiResult.Result.DownLoadUri,
                                            Path.GetFileName(apiResult.Result.DownLoadUri), downloadPath);
                                        return;
                                    }
                                    IsClose = true;
                                    return;
                                }
                                IsClose = true;
                                return;
                            }
                            else
                            {
                                if (System.Windows.MessageBox.Show("有新版本：" + apiResult.Result.Version + "，" + apiResult.Result.Messages, "提示：", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                                {
                                    if (!Directory.Exists(downloadPath))
                                    {
                                        Directory.CreateDirectory(downloadPath);
                                    }
                                    if (!string.IsNullOrEmpty(apiResult.Result.DownLoadUri))
                                    {
                                        DownLoadFile(apiResult.Result.Version, apiResult.Result.DownLoadUri,
                                            Path.GetFileName(apiResult.Result.DownLoadUri), downloadPath);
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Also reached when the server marks the version as disabled; the
                        // up-to-date notice appears only on a manual check.
                        HasNewVersion = false;
                        if (IsManual)
                            System.Windows.MessageBox.Show("当前已是最新版本！", "提示：", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Starts an asynchronous download into filePath and shows UpgradeFrm modally while it
        /// runs. The progress and completion handlers update the form, and closing it with a false
        /// result cancels the download. Only WebException is caught here.
        /// </summary>
        private void DownLoadFile(string newVersion, string url, string fileName, string filePath)
        {
            UpgradeFrm upgradeFrm;
            try
            {
                upgradeFrm = new UpgradeFrm();
                upgradeFrm.FileName = fileName;
                upgradeFrm.NewVersion = "V " + newVersion;

                using (WebClient client = new WebClient())
                {
                    // The progress text pads the received size to ten characters; for example,
                    // 1536 bytes of 5242880 reads "     1.5KB / 5.00MB".
                    client.DownloadProgressChanged += (s, e) => { upgradeFrm.Size = "正在下载中... " + FormatBytes(e.BytesReceived).PadLeft(10, ' ') + " / " + FormatBytes(e.TotalBytesToReceive); upgradeFrm.ProgressValue = e.ProgressPercentage; };
                    client.DownloadFileCompleted += (s, e) =>
                    {
                        if (e.Error == null)
                        {
                            upgradeFrm.Size = "下载完成！";
                            if (System.Windows.MessageBox.Show("下载完成！是否安装？", "提示：", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                            {
                                //如果是ZIP文件需解压缩
                                string fullName = filePath + "\\" + fileName;
                                // Install step: deletes any folder named after the archive and any
                                // exe with the same base name, because ExtractToDirectory fails
                                // when a target file already exists. It then extracts into the
                                // download folder, runs the extracted exe through cmd, and sets
                                // IsClose.
                                if (System.IO.File.Exists(fullName))
                                {
                                    string newPath = System.IO.Path.GetDirectoryName(fullName) +
                                        "\\" + System.IO.Path.GetFileNameWithoutExtension(fullName);
                                    if (System.IO.Directory.Exists(newPath))
                                        System.IO.Directory.Delete(newPath, true);

                                    // Replaces every occurrence of "zip" in the full path, so a
                                    // file named Tool.zip becomes Tool.exe in the same folder.
                                    string newExe = fullName.Replace("zip", "exe");
                                    if (System.IO.File.Exists(newExe))
                                        System.IO.File.Delete(newExe);

                                    ZipFile.ExtractToDirectory(fullName, filePath);
                                    if (System.IO.File.Exists(newExe))
                                    {
                                        Process pProcess = new Process()
                                        {
                                            StartInfo =
                                            {
                                                FileName = "cmd.exe",
                                                UseShellExecute = false,
                                                RedirectStandardInput = true,
                                                RedirectStandardOutput = true,
                                                RedirectStandardError = true,
                                                CreateNoWindow = true
                                            }
                                        };
                                        pProcess.Start();
                                        pProcess.StandardInput.WriteLine("\"" + newExe + "\"" + "&exit");
                                        pProcess.WaitForExit();
                                        pProcess.Close();
                                    }
                                    IsClose = true;
                                }
                            }
                        }
                        else
                        {
                            upgradeFrm.Size = "Download error !";
                        }
                    };

                    string value = filePath + "\\" + fileName;
                    // Completion is reported by the DownloadFileCompleted handler above, not by
                    // this call.
                    client.DownloadFileAsync(new Uri(url), value);

                    // ShowDialog blocks here until the form closes, and the using block keeps the
                    // WebClient alive for that whole time.
                    if (upgradeFrm.ShowDialog() == false)
                    {
                        client.CancelAsync();
                    }

                }
            }
            catch (WebException ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "提示：");
            }
        }


        /// <summary>
        /// Divides by 1024 until the next division would reach 0, counting the steps to pick the
        /// suffix. 1536 gives "1.5KB" with up to two decimals below MB, and 5242880 gives "5.00MB"
        /// with exactly two decimals. 1024 and below stay in bytes, for example "1024Byte".
        /// </summary>
        public static string FormatBytes(long bytes)
        {
            string[] Suffix = { "Byte", "KB", "MB", "GB", "TB" };
            int i = 0;
            double dblSByte = bytes;
            if (bytes > 1024)
            {
                i = 0;
                for (; bytes / 1024L > 0; bytes /= 1024L)
                {
                    dblSByte = bytes / 1024.0;
                    i++;
                }
            }
            if (i < 2)
            {
                return $"{dblSByte:0.##}" + Suffix[i];
            }
            return $"{dblSByte:0.00}" + Suffix[i];
        }

        public BLDC_CTRL2.Common.CommandBase GetParametersCommand { get; set; }
        /// <summary>
        /// Lets the user pick one ini file in a WinForms dialog and imports it through
        /// getting_parameters. A false result means the ProgramType check failed, and any exception
        /// during the import is reported as a format error.
        /// </summary>
        private void GetParametersFunction(object obj)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                Multiselect = false,
                Title = "Please select the folder...",
                Filter = "stemp file(*.ini)|*.ini",
            };

            if (System.Windows.Forms.DialogResult.OK == openFileDialog.ShowDialog())
            {
                try
                {
                    if (getting_parameters(openFileDialog.FileName))
                    {
                        AyMessage.Success("导入配置成功！", null, 3);
                    }
                    else
                    {
                        AyMessage.Error("配置文件导入失败！", null, 3);
                    }
                }
                catch (Exception)
                {
                    AyMessage.Error("配置文件格式错误！", null, 3);
                }
            }
        }
    }
}
