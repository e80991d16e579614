/*
 * Listens in the Smart Client for new-alarm messages and, for alarms named "DoorStation", opens a
 * DoorPop window for the door camera and its door output. The receiver loads the options on first
 * use and stops when pop-ups are disabled. It then resolves the alarm's input event to its
 * hardware through the configuration client shared in DoorStationDefinition, which is built once
 * from the input event's login settings. The hardware's model name decides which output channel is
 * the door. The camera comes from the alarm, or else from the hardware's channel 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms ;

using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Messaging;
using VideoOS.ConfigurationAPI;
using VideoOS.Platform.Login;

using DoorStation.Client;

namespace DoorStation.Background
{
    /// <summary>
    /// Define a background plugin.
    /// </summary>
    public class DoorStationBackgroundPlugin : BackgroundPlugin
    {
        /// <summary>
        /// Registration handle returned in Init; Close hands it back to unregister the alarm
        /// receiver.
        /// </summary>
        private object _newAlarmReceiver;
        /// <summary>
        /// Filled by NewAlarmReceiver just before SetupClient may run, because SetupClient reads
        /// every connection value from it.
        /// </summary>
        private LoginSettings loginSettings;
        private System.Guid speaker = Guid.Empty;
        private System.Guid microphone = Guid.Empty;
        /// <summary>
        /// Door output chosen for the latest alarm; each accepted model branch assigns it before it
        /// is checked or passed to DoorPop.
        /// </summary>
        private System.Guid output = Guid.Empty;
    
        /// <summary>
        /// Specifies the ID of the plugin. 
        /// </summary>
        public override Guid Id {
            get { return DoorStationDefinition.DoorStationBackgroundPlugin; }
        }

        /// <summary>
        /// Specifies the name of the plugin. 
        /// </summary>
        public override string Name {
            get { return "DynamicView BackgroundPlugin"; }
        }

        /// <summary>
        /// Called when the plugin is loaded.
        /// </summary>
        public override void Init()
        {
            // Only messages with this id reach NewAlarmReceiver.
            _newAlarmReceiver = EnvironmentManager.Instance.RegisterReceiver(new MessageReceiver(NewAlarmReceiver), new MessageIdFilter("Server.NewAlarmIndication"));
        }

        /// <summary>
        /// Called when the plugin is closed.
        /// </summary>
        public override void Close()
        {
            EnvironmentManager.Instance.UnRegisterReceiver(_newAlarmReceiver);
        }


        /// <summary>
        /// Specifies the environment the plugin runs in.
        /// </summary>
        public override List<EnvironmentType> TargetEnvironments {
            get { return new List<EnvironmentType> { EnvironmentType.SmartClient }; }
        }

        /// <summary>
        /// Needs loginSettings to be set first; if it is null or Initialize throws, the shared
        /// client keeps its previous value.
        /// </summary>
        public void SetupClient()
        {
            // Built aside and stored only once set up, so a failure leaves no half-built client.
            DoorStation.Client.ConfigAPIClient client = new DoorStation.Client.ConfigAPIClient();
            client.BasicUser = loginSettings.IsBasicUser;
            client.Username = loginSettings.NetworkCredential.UserName;
            client.ServerAddress = loginSettings.Uri.DnsSafeHost;
            client.Password = loginSettings.NetworkCredential.Password;
            client.Serverport = loginSettings.Uri.Port;
            client.Initialize();
            DoorStationDefinition.client = client;
        }

        /// <summary>
        /// Returns the GUID inside the brackets of the first child item whose "Channel" property
        /// equals channel. A path shaped like "Output[id]" splits into "Output", the id and "", so
        /// words[1] is the id. Returns Guid.Empty if nothing matches or if that first match is
        /// disabled; later matches are not tried.
        /// </summary>
        public Guid GetChannel(string path, string channel )
        {
            char[] delimiterChars = { '[', ']' };
            ConfigurationItem[] output_lst = DoorStationDefinition.client.GetChildItems(path);
            foreach (ConfigurationItem output in output_lst)
            {
                foreach (Property p in output.Properties)
                {
                    if (p.DisplayName == "Channel")
                    {
                        if (p.Value == channel)
                        {
                            string[] words = output.Path.Split(delimiterChars);
                            if (output.EnableProperty.Enabled)
                            {
                                return new Guid(words[1]);
                            }
                            else
                            {
                                return System.Guid.Empty;
                            }
                        }
                    }
                }
            }
            return System.Guid.Empty;
        }

        /// <summary>
        /// Only the first child's properties are searched; returns null when none is named "Model
        /// name".
        /// </summary>
        public string GetModelName(ConfigurationItem hardwareDriver)
        {

            foreach (Property p in hardwareDriver.Children[0].Properties)
            {
                if (p.DisplayName == "Model name")
                {
                    return p.Value;
                }
            }
            return null;

        }

        /// <summary>
        /// pattern is a regular expression found anywhere in modelname, so "A8004" also matches a
        /// longer name that contains it. A null modelname makes Regex.Match throw, which ends in
        /// the receiver's catch.
        /// </summary>
        public Boolean Match(string modelname, string pattern)
        {
            Regex r = new Regex(pattern);
            Match m = r.Match(modelname);
            if (m.Success)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns null on every path; the result only tells the message system nothing is sent
        /// back.
        /// </summary>
        private object NewAlarmReceiver(VideoOS.Platform.Messaging.Message message, FQID destination, FQID source)
        {
            Item item = null;
            System.Guid cameraId = System.Guid.Empty;
            System.Guid itemId = System.Guid.Empty;
            Item inputItem = null;
            DoorPop dp;
            // Options load lazily once, so EnablePopUP holds the saved value before it is tested.
            if (DoorStationDefinition.Options_Loaded == false)
            {
                DoorStationDefinition.LoadOptions();
            }
            if (DoorStationDefinition.EnablePopUP == false)
            {
                return null;
            }
            try
            {
                if (message != null)
                {
                          // Message data that is not an AlarmLine gives null here, and the Name
                          // read below then lands in the catch.
                          VideoOS.Platform.Proxy.Alarm.AlarmLine  al = message.Data as VideoOS.Platform.Proxy.Alarm.AlarmLine;
                        
                          if (al.Name != "DoorStation")
                              return null;

                           itemId = al.SourceId;
                           inputItem = Configuration.Instance.GetItem(itemId, Kind.InputEvent);
                           // These settings build the shared client when it is missing and are
                           // also what DoorPop receives.
                           this.loginSettings = LoginSettingsCache.GetLoginSettings(inputItem.FQID);

                           if (DoorStationDefinition.client == null) SetupClient();

                           char[] delimiterChars = { '[', ']' };
                           // The text in the first brackets of the input event's parent path is
                           // taken as the hardware id, which is reused for the driver settings,
                           // camera folder and output folder paths.
                           ConfigurationItem ie = DoorStationDefinition.client.GetItem(string.Format("InputEvent[{0}]", inputItem.FQID.ObjectId.ToString()));
                           string[] words = ie.ParentPath.Split(delimiterChars);
                           string hardwarePath = words[1];
                           ConfigurationItem hardwareDriver = DoorStationDefinition.client.GetItem(string.Format("HardwareDriverSettings[{0}]", hardwarePath));
                           string modelname;

                           // The alarm's own camera is preferred; otherwise the hardware camera on
                           // channel "0" is used, and its Guid.Empty result is still looked up.
                           if (al.CameraId != System.Guid.Empty)
                           {
                               item = Configuration.Instance.GetItem(al.CameraId, Kind.Camera);
                           }
                           else
                           {
                               string camera_path = string.Format("Hardware[{0}]/CameraFolder", hardwarePath);
                               cameraId = GetChannel(camera_path, "0");
                               item = Configuration.Instance.GetItem(cameraId, Kind.Camera);
                           }

                           modelname = GetModelName(hardwareDriver);
                           string OutputPath = string.Format("Hardware[{0}]/OutputFolder", hardwarePath);

                           // For an A8004, channel 1 is tried first and channel 2 only when
                           // channel 1 is missing or disabled. An A8105 uses channel 1 only, and
                           // any other model opens no pop-up.
                           if (Match(modelname, "A8004"))
                           {
                               output = GetChannel(OutputPath, "1");
                               if (output == System.Guid.Empty)
                               {
                                   output = GetChannel(OutputPath, "2");
                               }
                           }
                           else if (Match(modelname, "A8105"))
                           {
                               output = GetChannel(OutputPath, "1");
                           }
                           else
                           {
                               return null;
                           }
                           
                           // Reached only for a matched model whose chosen channel was missing or
                           // disabled.
                           if (output == System.Guid.Empty)
                           {
                               MessageBox.Show("Door Output not Enabled, Cannot Start Plugin");
                               return null;
                           }


                           // DoorPop gets the camera item, the same login settings and the door
                           // output.
                           dp = new DoorPop(item, this.loginSettings, output);
                           dp.Show();

                           return null;
                    }
                }
            catch (Exception ex)
            {
                // Failures are only written to the console, and the message still gets null.
                Console.WriteLine("{0} Exception caught.", ex);          
            }

        return null;
        }
    }
}
