using System;
using System.Net;
using System.ServiceModel;

using VideoOS.ConfigurationAPI;

namespace DoorStation.Client
{
    /// <summary>
    /// Client of the management server's configuration API, used to look up hardware, cameras and
    /// outputs. Set the login fields, then call Initialize() before the first lookup.
    /// </summary>
    public class ConfigAPIClient
    {
        private IConfigurationService _client;

        public bool BasicUser { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public string ServerAddress { get; set; }

        public int Serverport { get; set; }

        /// <summary>
        /// Opens the channel to the configuration API with the user's credentials: Basic for a
        /// basic user, else Windows.
        /// </summary>
        public void Initialize()
        {
            BasicHttpBinding binding = new BasicHttpBinding(BasicHttpSecurityMode.TransportCredentialOnly);
            binding.Security.Transport.ClientCredentialType = BasicUser ? HttpClientCredentialType.Basic : HttpClientCredentialType.Windows;
            string url = string.Format("http://{0}:{1}/ManagementServer/ConfigurationApiService.svc", ServerAddress, Serverport);
            ChannelFactory<IConfigurationService> factory = new ChannelFactory<IConfigurationService>(binding, url);
            if (BasicUser)
            {
                factory.Credentials.UserName.UserName = Username;
                factory.Credentials.UserName.Password = Password;
            }
            else
            {
                factory.Credentials.Windows.ClientCredential = new NetworkCredential(Username, Password);
            }
            _client = factory.CreateChannel();
        }

        public ConfigurationItem GetItem(string path)
        {
            return _client.GetItem(path);
        }

        public ConfigurationItem[] GetChildItems(string path)
        {
            return _client.GetChildItems(path);
        }
    }
}
