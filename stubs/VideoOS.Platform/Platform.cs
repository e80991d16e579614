// Stand-in for the operator client's plug-in SDK (VideoOS.Platform): the plug-in definition,
// messaging, configuration and login members that the plug-in and the host call, and no others.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml;

using VideoOS.Platform.Background;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform
{
    /// <summary>
    /// The entry point of a plug-in: the host creates it, calls Init() and takes its plug-in lists.
    /// </summary>
    public abstract class PluginDefinition
    {
        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public virtual void Init()
        {
        }

        public virtual void Close()
        {
        }

        public virtual List<BackgroundPlugin> BackgroundPlugins
        {
            get { return new List<BackgroundPlugin>(); }
        }

        public virtual List<OptionsDialogPlugin> OptionsDialogPlugins
        {
            get { return new List<OptionsDialogPlugin>(); }
        }

        public virtual List<ViewItemToolbarPlugin> ViewItemToolbarPlugins
        {
            get { return new List<ViewItemToolbarPlugin>(); }
        }
    }

    public enum EnvironmentType
    {
        SmartClient
    }

    public enum WorkSpaceState
    {
        Normal
    }

    /// <summary>
    /// Hands messages to the receivers registered for their message id.
    /// </summary>
    public class EnvironmentManager
    {
        public static readonly EnvironmentManager Instance = new EnvironmentManager();

        private readonly List<KeyValuePair<MessageReceiver, MessageIdFilter>> _receivers = new List<KeyValuePair<MessageReceiver, MessageIdFilter>>();

        public object RegisterReceiver(MessageReceiver receiver, MessageIdFilter filter)
        {
            var registration = new KeyValuePair<MessageReceiver, MessageIdFilter>(receiver, filter);
            _receivers.Add(registration);
            return registration;
        }

        public void UnRegisterReceiver(object registration)
        {
            _receivers.Remove((KeyValuePair<MessageReceiver, MessageIdFilter>)registration);
        }

        public void SendMessage(Message message)
        {
            foreach (var registration in _receivers.ToList())
            {
                if (registration.Value.MessageId == message.MessageId)
                    registration.Key(message, null, null);
            }
        }
    }

    /// <summary>
    /// The kinds of items the plug-in looks up.
    /// </summary>
    public static class Kind
    {
        public static readonly Guid Camera = new Guid("5f8e2a41-93c7-4d0b-8a6e-1c2b3d4e5f60");
        public static readonly Guid InputEvent = new Guid("a1c4e7f2-6b3d-4e58-9f01-7d2c8b4a6e13");
    }

    /// <summary>
    /// The host's configuration: its items, and the options that plug-ins store, one entry per
    /// id and flag.
    /// </summary>
    public class Configuration
    {
        public static readonly Configuration Instance = new Configuration();

        private readonly List<Item> _items = new List<Item>();
        private readonly Dictionary<Tuple<Guid, bool>, XmlNode> _options = new Dictionary<Tuple<Guid, bool>, XmlNode>();

        /// <summary>
        /// Used by the host to make an item known.
        /// </summary>
        public void AddItem(Item item)
        {
            _items.Add(item);
        }

        public Item GetItem(Guid id, Guid kind)
        {
            return _items.FirstOrDefault(i => i.FQID.ObjectId == id && i.FQID.Kind == kind);
        }

        public void SaveOptionsConfiguration(Guid id, bool userSetting, XmlNode node)
        {
            _options[Tuple.Create(id, userSetting)] = node;
        }

        public XmlNode GetOptionsConfiguration(Guid id, bool userSetting)
        {
            XmlNode node;
            return _options.TryGetValue(Tuple.Create(id, userSetting), out node) ? node : null;
        }
    }

    /// <summary>
    /// A configuration item: a camera, an input event, a window or a view item.
    /// </summary>
    public class Item
    {
        private readonly List<Item> _children = new List<Item>();

        public Item(FQID fqid, string name)
        {
            FQID = fqid;
            Name = name;
            Properties = new Dictionary<string, string>();
        }

        public FQID FQID { get; set; }

        public string Name { get; set; }

        public Dictionary<string, string> Properties { get; set; }

        /// <summary>
        /// The same list every time, so the host fills it.
        /// </summary>
        public virtual List<Item> GetChildren()
        {
            return _children;
        }
    }

    public class ViewAndLayoutItem : Item
    {
        public static readonly Guid CameraBuiltinId = new Guid("0c1d2e3f-4a5b-4c6d-8e7f-90a1b2c3d4e5");

        public ViewAndLayoutItem(FQID fqid, string name) : base(fqid, name)
        {
        }
    }

    public class FQID
    {
        public FQID(ServerId serverId, Guid objectId, Guid kind)
        {
            ServerId = serverId;
            ObjectId = objectId;
            Kind = kind;
        }

        public ServerId ServerId { get; set; }

        public Guid ObjectId { get; set; }

        public Guid Kind { get; set; }
    }

    public class ServerId
    {
        public ServerId(string serverHostname, int serverport)
        {
            ServerHostname = serverHostname;
            Serverport = serverport;
        }

        public string ServerHostname { get; set; }

        public int Serverport { get; set; }
    }

    public class ClientControl
    {
        public static readonly Guid LiveBuildInWorkSpaceId = new Guid("7e6d5c4b-3a29-4180-9f8e-7d6c5b4a3921");

        public static readonly ClientControl Instance = new ClientControl();

        public ImageViewerControl GenerateImageViewerControl()
        {
            return new ImageViewerControl();
        }
    }

    public static class Utility
    {
        /// <summary>
        /// Returns the element &lt;name&gt;value&lt;/name&gt;.
        /// </summary>
        public static XmlNode ToXml(string name, string value)
        {
            XmlElement element = new XmlDocument().CreateElement(name);
            element.InnerText = value;
            return element;
        }
    }
}

namespace VideoOS.Platform.Background
{
    public abstract class BackgroundPlugin
    {
        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public abstract void Init();

        public abstract void Close();

        public abstract List<EnvironmentType> TargetEnvironments { get; }
    }
}

namespace VideoOS.Platform.Messaging
{
    public delegate object MessageReceiver(Message message, FQID destination, FQID source);

    public class Message
    {
        public Message(string messageId, object data)
        {
            MessageId = messageId;
            Data = data;
        }

        public string MessageId { get; set; }

        public object Data { get; set; }
    }

    public class MessageIdFilter
    {
        public MessageIdFilter(string messageId)
        {
            MessageId = messageId;
        }

        public string MessageId { get; private set; }
    }
}

namespace VideoOS.Platform.Login
{
    public class LoginSettings
    {
        public LoginSettings(Uri uri, NetworkCredential networkCredential, bool isBasicUser, string token)
        {
            Uri = uri;
            NetworkCredential = networkCredential;
            IsBasicUser = isBasicUser;
            Token = token;
        }

        public Uri Uri { get; set; }

        public NetworkCredential NetworkCredential { get; set; }

        public bool IsBasicUser { get; set; }

        public string Token { get; set; }
    }

    /// <summary>
    /// The logins of the servers the host is logged in to.
    /// </summary>
    public static class LoginSettingsCache
    {
        private static readonly List<LoginSettings> _loginSettings = new List<LoginSettings>();

        /// <summary>
        /// Used by the host after it logged in.
        /// </summary>
        public static void AddLoginSettings(LoginSettings loginSettings)
        {
            _loginSettings.Add(loginSettings);
        }

        /// <summary>
        /// The login of the site that holds the item: one site a host.
        /// </summary>
        public static LoginSettings GetLoginSettings(FQID fqid)
        {
            return _loginSettings.FirstOrDefault(l => l.Uri.Host == fqid.ServerId.ServerHostname);
        }
    }
}
