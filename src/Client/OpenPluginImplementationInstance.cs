using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.SDK.Proxy.RecorderServices;

using VideoOS.Platform.Login;

using VideoOS.ConfigurationAPI;


namespace DoorStation.Client
{
    /// <summary>
    /// Toolbar button instance shown on a camera view item.
    /// It becomes visible when the camera belongs to a door station with a door output,
    /// and triggers that output when activated.
    /// </summary>
    internal class OpenPluginImplementationInstance : ViewItemToolbarPluginInstance
    {
        private Item _viewItemInstance;
        private Item _window;
        private VideoOS.Platform.Login.LoginSettings loginSettings;
        private System.Guid output = Guid.Empty;

        /// <summary>
        /// A button image is passed as a constructor argument.
        /// </summary>
        /// <param name="icon"></param>

        public OpenPluginImplementationInstance(Image icon)
        {
            _icon = icon;
        }

        private Image _icon;
        private Item currentCameraItem = null;
        private Guid currentCameraId = Guid.Empty;
        /// <summary>
        /// Called when the instance is created, define details from viewItemInstance, which is also passed in.
        /// </summary>
        /// <param name="viewItemInstance"></param>
        /// <param name="window"></param>
        public override void Init(Item viewItemInstance, Item window)
        {
            _viewItemInstance = viewItemInstance;
            _window = window;
            Title = "Open";
            Tooltip = "Open";
            // The button stays hidden unless the checks below find an A8-series model with an
            // output on channel 1.
            Visible = false;

            if (_icon != null)
                    Icon = _icon;

            // Every failure in this block, including when no camera is in the view slot, leaves
            // the button hidden because the exception is swallowed.
            try
            {
                // Get current camera Item from the view layout
                ViewAndLayoutItem vali = _window.GetChildren()[0] as ViewAndLayoutItem;
                List<Item> viewitems = vali.GetChildren();
                int index;
                // If "Index" does not parse, index stays 0 and the first view item is used.
                int.TryParse(_viewItemInstance.Properties["Index"], NumberStyles.Number, CultureInfo.InvariantCulture, out index);
                Item currentViewItemItem = viewitems[index];
                Guid.TryParse(currentViewItemItem.Properties["CurrentCameraId"], out currentCameraId);               

                if (currentCameraId != Guid.Empty)
                {
                    currentCameraItem = Configuration.Instance.GetItem(currentCameraId, Kind.Camera);
                    // When currentCameraId is empty, loginSettings stays null. Client setup and
                    // the camera lookup below then throw and are swallowed.
                    this.loginSettings = LoginSettingsCache.GetLoginSettings(currentCameraItem.FQID);
                }
                // This is the same shared-client setup as SetupClient in the background plugin.
                // The first caller's server and credentials win.
                if (DoorStationDefinition.client == null)
                {
                    // Built aside and stored only once set up, so a failure leaves no half-built client.
                    DoorStation.Client.ConfigAPIClient client = new DoorStation.Client.ConfigAPIClient();
                    client.BasicUser = this.loginSettings.IsBasicUser;
                    client.Username = this.loginSettings.NetworkCredential.UserName;
                    client.ServerAddress = this.loginSettings.Uri.DnsSafeHost;
                    client.Password = this.loginSettings.NetworkCredential.Password;
                    client.Serverport = this.loginSettings.Uri.Port;
                    client.Initialize();
                    DoorStationDefinition.client = client;
                }

                char[] delimiterChars = { '[', ']' };
                VideoOS.ConfigurationAPI.ConfigurationItem cam = DoorStationDefinition.client.GetItem(string.Format("Camera[{0}]", currentCameraItem.FQID.ObjectId.ToString()));
                string[] words = cam.ParentPath.Split(delimiterChars);
                VideoOS.ConfigurationAPI.ConfigurationItem hardwareDriver = DoorStationDefinition.client.GetItem(string.Format("HardwareDriverSettings[{0}]", words[1]));
   
                
                foreach (Property p in hardwareDriver.Children[0].Properties)
                {
                    if (p.DisplayName == "Model name")
                    {
                        string modelname = p.Value;
                        // This is an unanchored regular expression, so any model name that
                        // contains "A8" qualifies.
                        string pattern = @"A8";
                        Regex r = new Regex(pattern);
                        Match m = r.Match(modelname);

                        if (m.Success)
                        {

                            // Only output channel 1 is used. Unlike the alarm path, the Enabled
                            // state is not checked here.
                            ConfigurationItem[] output_lst = DoorStationDefinition.client.GetChildItems(string.Format("Hardware[{0}]/OutputFolder", words[1]));
                            foreach (ConfigurationItem output in output_lst)
                            {
                                foreach (Property o in output.Properties)
                                {
                                    if (o.DisplayName == "Channel")
                                    {
                                        if (o.Value == "1")
                                        {
                                            string[] words2 = output.Path.Split(delimiterChars);
                                            this.output = new Guid(words2[1]);
                                            Visible = true;
                                            return;
                                        }
                                    }
                                }
                            }
                            Visible = false;
                            return;
                        }
                        Visible = false;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Called when the toolbar button is clicked; triggers the door output.
        /// </summary>
        public override void Activate()
        {
            // currentCameraItem is null only when Init found no camera.
            if (currentCameraItem != null)
            {
                TriggerOutput(currentCameraItem, loginSettings, output, DoorStationDefinition.OpenTime);
            }
            else
            {
                MessageBox.Show("Failed to look up current camera.");
            }
        }

        /// <summary>
        /// Triggers the output on the camera's recording server for the given seconds; also used
        /// by DoorPop. Returns false when the trigger failed.
        /// </summary>
        internal static bool TriggerOutput(Item currentCameraItem, LoginSettings loginSettings, Guid output, int seconds)
        {
            RecorderCommandService oService = new RecorderCommandService();
            oService.Url = string.Format("http://{0}:{1}/RecorderCommandService/RecorderCommandService.asmx", currentCameraItem.FQID.ServerId.ServerHostname, currentCameraItem.FQID.ServerId.Serverport.ToString());
            TimeDuration opentime = new TimeDuration();

            // The time is in seconds. For example, 5 becomes 5,000,000 microseconds. This is
            // int arithmetic, so values above about 2147 seconds overflow.
            opentime.MicroSeconds = seconds * 1000000;
            bool triggered = false;

            try
            {
                // From the toolbar, output is still Guid.Empty here if Init found no output
                // channel 1. Every exception is reported as a permission error.
                oService.OutputTrigger(loginSettings.Token, output, opentime);
                triggered = true;
            }
            catch
            {
                MessageBox.Show("Permission Denied, Send AUX Command not allowed");
            }
            oService.Dispose();
            return triggered;
        }
       
        /// <summary>
        /// Called when the instance is closed.
        /// </summary>
        public override void Close()
        {}
    }
}
