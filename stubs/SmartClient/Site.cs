// Stand-in for the servers the operator client logs in to: from the site file it serves the
// configuration API and the recorder command service on loopback, and fills the SDK stand-in's
// Configuration and LoginSettingsCache as the client does after its login.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml.Linq;

using VideoOS.ConfigurationAPI;
using VideoOS.Platform;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.SDK.Proxy.RecorderServices;

namespace SmartClient
{
    /// <summary>
    /// The site: its cameras and alarms for the window, and the two services it answers.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
    public class Site : IConfigurationService, IRecorderCommandService
    {
        private readonly Dictionary<string, ConfigurationItem> _items = new Dictionary<string, ConfigurationItem>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, List<ConfigurationItem>> _folders = new Dictionary<string, List<ConfigurationItem>>(StringComparer.OrdinalIgnoreCase);
        private string _token;
        private ServiceHost[] _hosts;

        public readonly List<Item> Cameras = new List<Item>();

        /// <summary>
        /// Each alarm of the site file with its menu text.
        /// </summary>
        public readonly List<KeyValuePair<string, AlarmLine>> Alarms = new List<KeyValuePair<string, AlarmLine>>();

        /// <summary>
        /// Each output trigger the recorder took: the output id and the microseconds.
        /// </summary>
        public readonly List<KeyValuePair<Guid, long>> Triggers = new List<KeyValuePair<Guid, long>>();

        /// <summary>
        /// Reads the site file, opens both services at its address and makes its items and login
        /// known to the SDK.
        /// </summary>
        public static Site Start(string path)
        {
            Site site = new Site();
            XElement root = XElement.Load(path);
            string address = (string)root.Attribute("address");
            // The items are held by the recording server; the login is the management server's.
            ServerId server = new ServerId(address, (int)root.Attribute("recorderPort"));
            Uri uri = new Uri(string.Format("http://{0}:{1}/", address, (int)root.Attribute("port")));
            site._token = (string)root.Attribute("token");
            Dictionary<Guid, string> names = new Dictionary<Guid, string>();

            foreach (XElement hardware in root.Elements("hardware"))
            {
                string hardwareId = (string)hardware.Attribute("id");
                ConfigurationItem model = new ConfigurationItem { Properties = new[] { new Property { DisplayName = "Model name", Value = (string)hardware.Attribute("model") } } };
                site._items.Add(string.Format("HardwareDriverSettings[{0}]", hardwareId), new ConfigurationItem { Children = new[] { model } });
                foreach (XElement element in hardware.Elements())
                {
                    string kind = element.Name.LocalName;
                    Guid id = (Guid)element.Attribute("id");
                    ConfigurationItem item = new ConfigurationItem
                    {
                        Path = string.Format("{0}[{1}]", kind, id),
                        ParentPath = string.Format("Hardware[{0}]/{1}Folder", hardwareId, kind),
                        Properties = new[] { new Property { DisplayName = "Channel", Value = (string)element.Attribute("channel") } },
                        EnableProperty = new EnableProperty { Enabled = (bool?)element.Attribute("enabled") ?? true }
                    };
                    site._items.Add(item.Path, item);
                    if (!site._folders.ContainsKey(item.ParentPath))
                        site._folders.Add(item.ParentPath, new List<ConfigurationItem>());
                    site._folders[item.ParentPath].Add(item);

                    if (kind == "Output")
                        continue;
                    Item known = new Item(new FQID(server, id, kind == "Camera" ? Kind.Camera : Kind.InputEvent), (string)element.Attribute("name"));
                    Configuration.Instance.AddItem(known);
                    names.Add(id, known.Name);
                    if (kind == "Camera")
                        site.Cameras.Add(known);
                }
            }

            foreach (XElement alarm in root.Elements("alarm"))
            {
                AlarmLine line = new AlarmLine { Name = (string)alarm.Attribute("name"), SourceId = (Guid)alarm.Attribute("input"), CameraId = (Guid?)alarm.Attribute("camera") ?? Guid.Empty };
                site.Alarms.Add(new KeyValuePair<string, AlarmLine>(string.Format("{0} on {1}", line.Name, names[line.SourceId]), line));
            }

            LoginSettingsCache.AddLoginSettings(new LoginSettings(uri, new NetworkCredential((string)root.Attribute("user"), (string)root.Attribute("password")), true, site._token));
            site._hosts = new[]
            {
                site.Open(uri, typeof(IConfigurationService), "ManagementServer/ConfigurationApiService.svc"),
                site.Open(new Uri(string.Format("http://{0}:{1}/", address, server.Serverport)), typeof(IRecorderCommandService), "RecorderCommandService/RecorderCommandService.asmx")
            };
            return site;
        }

        /// <summary>
        /// Serves the contract at the address only: Exact, and no help page at the base address,
        /// so that it listens on the site's own address, not on every interface.
        /// </summary>
        private ServiceHost Open(Uri baseAddress, Type contract, string address)
        {
            ServiceHost host = new ServiceHost(this, baseAddress);
            host.AddServiceEndpoint(contract, new BasicHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact }, address);
            host.Description.Behaviors.Find<ServiceDebugBehavior>().HttpHelpPageEnabled = false;
            host.Open();
            return host;
        }

        public void Stop()
        {
            foreach (ServiceHost host in _hosts)
                host.Close();
        }

        public ConfigurationItem GetItem(string path)
        {
            ConfigurationItem item;
            if (!_items.TryGetValue(path, out item))
                throw new FaultException("No item at " + path);
            return item;
        }

        public ConfigurationItem[] GetChildItems(string path)
        {
            List<ConfigurationItem> children;
            if (!_folders.TryGetValue(path, out children))
                throw new FaultException("No folder at " + path);
            return children.ToArray();
        }

        /// <summary>
        /// Takes a trigger made with the login's token on one of the site's outputs, and prints it.
        /// </summary>
        public void OutputTrigger(string token, Guid output, TimeDuration duration)
        {
            if (token != _token || !_items.ContainsKey(string.Format("Output[{0}]", output)))
                throw new FaultException("Output trigger refused");
            Console.WriteLine("OutputTrigger {0} {1}", output, duration.MicroSeconds);
            Triggers.Add(new KeyValuePair<Guid, long>(output, duration.MicroSeconds));
        }
    }
}
