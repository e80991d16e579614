using System;
using System.Collections.Generic;
using System.Xml;

using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;

using DoorStation.Background;
using DoorStation.Client;

namespace DoorStation
{
    /// <summary>
    /// The plug-in definition: the host creates it, calls Init() and takes the plug-ins it hands out.
    /// It also holds the option values and the configuration API client that the plug-ins share.
    /// </summary>
    public class DoorStationDefinition : PluginDefinition
    {
        internal static Guid DoorStationPluginId = new Guid("7a0997d4-ba02-4bb4-8597-7437f4379ecc");
        internal static Guid DoorStationBackgroundPlugin = new Guid("cd97d689-c68e-4ea3-8905-dffb09eaec2a");
        internal static Guid DoorStationOptionsDialog = new Guid("a67c1da8-41ed-4a69-abfb-0992e3a6f313");
        internal static Guid MyOpenTimePropertyId = new Guid("2e3b0164-9004-4556-a381-5fb8c026a247");
        internal static Guid MyLongOpenTimePropertyId = new Guid("63fda0f4-45cb-4d0e-a4a5-a43b89a8a3c4");
        internal static Guid MyLongOpenTimeEnablePropertyId = new Guid("78a06a6b-21db-4d94-ae1d-b11fa21e4f4a");
        internal static Guid MyAutoCloseEnablePropertyId = new Guid("608b076d-038e-4724-b293-21eb24a27af8");
        internal static Guid MyEnablePopUpPropertyId = new Guid("fcc3eb4d-ae7f-426f-bd15-1bd78ba8d755");

        public static ConfigAPIClient client;
        public static bool Options_Loaded = false;
        public static int OpenTime = 7;
        public static int LongOpenTime = 30;
        public static bool LongOpenTimeEnable = false;
        public static bool AutoCloseEnable = false;
        public static bool EnablePopUP = false;

        private List<BackgroundPlugin> _backgroundPlugins = new List<BackgroundPlugin>();
        private List<OptionsDialogPlugin> _optionsDialogPlugins = new List<OptionsDialogPlugin>();
        private List<ViewItemToolbarPlugin> _viewItemToolbarPlugins = new List<ViewItemToolbarPlugin>();

        /// <summary>
        /// Specifies the ID of the plugin.
        /// </summary>
        public override Guid Id
        {
            get { return DoorStationPluginId; }
        }

        /// <summary>
        /// Specifies the name of the plugin.
        /// </summary>
        public override string Name
        {
            get { return "DoorStation"; }
        }

        /// <summary>
        /// Called when the plugin is loaded; creates the plug-ins it hands out.
        /// </summary>
        public override void Init()
        {
            _backgroundPlugins.Add(new DoorStationBackgroundPlugin());
            _optionsDialogPlugins.Add(new DoorStationOptionsDialogPlugin());
            _viewItemToolbarPlugins.Add(new OpenPluginImplementation());
        }

        /// <summary>
        /// Called when the plugin is closed.
        /// </summary>
        public override void Close()
        {
            _backgroundPlugins.Clear();
            _optionsDialogPlugins.Clear();
            _viewItemToolbarPlugins.Clear();
        }

        public override List<BackgroundPlugin> BackgroundPlugins
        {
            get { return _backgroundPlugins; }
        }

        public override List<OptionsDialogPlugin> OptionsDialogPlugins
        {
            get { return _optionsDialogPlugins; }
        }

        public override List<ViewItemToolbarPlugin> ViewItemToolbarPlugins
        {
            get { return _viewItemToolbarPlugins; }
        }

        /// <summary>
        /// Reads the options back with the flag and element name that SaveChanges stores them under.
        /// A value that was never stored keeps its current one.
        /// </summary>
        public static void LoadOptions()
        {
            OpenTime = Int32.Parse(ReadOption(MyOpenTimePropertyId, false, "OpenTime", OpenTime.ToString()));
            LongOpenTime = Int32.Parse(ReadOption(MyLongOpenTimePropertyId, false, "LongOpenTime", LongOpenTime.ToString()));
            LongOpenTimeEnable = Boolean.Parse(ReadOption(MyLongOpenTimeEnablePropertyId, false, "LongOpenTimeEnable", LongOpenTimeEnable.ToString()));
            AutoCloseEnable = Boolean.Parse(ReadOption(MyAutoCloseEnablePropertyId, true, "AutoCloseEnable", AutoCloseEnable.ToString()));
            EnablePopUP = Boolean.Parse(ReadOption(MyEnablePopUpPropertyId, true, "EnablePopUp", EnablePopUP.ToString()));
            Options_Loaded = true;
        }

        private static string ReadOption(Guid id, bool userSetting, string name, string current)
        {
            XmlNode node = Configuration.Instance.GetOptionsConfiguration(id, userSetting);
            return node != null && node.Name == name ? node.InnerText : current;
        }
    }
}
