using System;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SDK;


using VideoOS.ConfigurationAPI;
using VideoOS.Platform.Background;
using VideoOS.Platform.Login;
using System.Xml.Xsl;


namespace DoorStation.Client
{
    /// <summary>
    /// Define an option plugin.
    /// </summary>
    public class DoorStationOptionsDialogPlugin : OptionsDialogPlugin
    {
        private DoorStationOptionsDialogUserControl _myUserControl;

        /// <summary>
        /// Called when the plugin is loaded.
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Called when the plugin is closed.
        /// </summary>
        public override void Close()
        {
            if (_myUserControl != null)
                _myUserControl.Dispose();
            _myUserControl = null;
        }

        /// <summary>
        /// Called when the options dialog is opened.
        /// Return a new instance of a UserControl, which will be put into the OptionsDialog.
        /// </summary>
        public override OptionsDialogUserControl GenerateUserControl()
        {
            // Loads this plugin's stored properties before the control is built.
            LoadProperties(true);
            _myUserControl = new DoorStationOptionsDialogUserControl();

            // The values are loaded here only if no other plugin has loaded them yet, so the
            // dialog shows the same values that the running plugins use.
            if (DoorStationDefinition.Options_Loaded == false)
            {
                DoorStationDefinition.LoadOptions();
            }
            _myUserControl.OpenTime = DoorStationDefinition.OpenTime;
            _myUserControl.LongOpenTime = DoorStationDefinition.LongOpenTime;
            _myUserControl.LongOpenTimeEnable = DoorStationDefinition.LongOpenTimeEnable;
            _myUserControl.AutoCloseEnable = DoorStationDefinition.AutoCloseEnable;
            _myUserControl.EnablePopUP = DoorStationDefinition.EnablePopUP;

            return _myUserControl;
        }

        /// <summary>
        /// Specifies the ID of the plugin. 
        /// </summary>
        public override Guid Id
        {
            get { return DoorStationDefinition.DoorStationOptionsDialog; }
        }

        /// <summary>
        /// Specifies the name of the plugin. 
        /// </summary>
        public override string Name
        {
            get { return "DoorStation Options"; }
        }

        /// <summary>
        /// Called when the options dialog is (accepted) closed.
        /// Resolve the choices in the UserControl and save them.
        /// </summary>
        public override bool SaveChanges()
        {
            // If the dialog control was never generated, there is nothing to save, and the save
            // reports success.
            if (_myUserControl == null)
                return true;
            SaveProperties(true);

            // The second argument is false for the open-time settings and true for auto-close and
            // pop-up. These flags are passed to SaveOptionsConfiguration unchanged.
            Configuration.Instance.SaveOptionsConfiguration(DoorStationDefinition.MyOpenTimePropertyId, false, Utility.ToXml("OpenTime", _myUserControl.OpenTime.ToString()));
            Configuration.Instance.SaveOptionsConfiguration(DoorStationDefinition.MyLongOpenTimePropertyId, false, Utility.ToXml("LongOpenTime", _myUserControl.LongOpenTime.ToString()));
            Configuration.Instance.SaveOptionsConfiguration(DoorStationDefinition.MyLongOpenTimeEnablePropertyId, false, Utility.ToXml("LongOpenTimeEnable", _myUserControl.LongOpenTimeEnable.ToString()));
            Configuration.Instance.SaveOptionsConfiguration(DoorStationDefinition.MyAutoCloseEnablePropertyId, true, Utility.ToXml("AutoCloseEnable", _myUserControl.AutoCloseEnable.ToString()));
            Configuration.Instance.SaveOptionsConfiguration(DoorStationDefinition.MyEnablePopUpPropertyId, true, Utility.ToXml("EnablePopUp", _myUserControl.EnablePopUP.ToString()));

            // The in-memory values are updated as well, so the toolbar button and the alarm pop-up
            // use the new settings at once without a reload.
            DoorStationDefinition.OpenTime = _myUserControl.OpenTime ;
            DoorStationDefinition.LongOpenTime = _myUserControl.LongOpenTime ;
            DoorStationDefinition.LongOpenTimeEnable = _myUserControl.LongOpenTimeEnable ;
            DoorStationDefinition.AutoCloseEnable = _myUserControl.AutoCloseEnable;
            DoorStationDefinition.EnablePopUP = _myUserControl.EnablePopUP ;

            return true;
        }

        /// <summary>
        /// SaveChanges always returns true, so there is never an error text to report.
        /// </summary>
        public override string GetLastSaveError()
        {
            return "";
        }
        
    }
}
