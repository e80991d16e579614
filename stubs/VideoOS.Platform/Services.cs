// Stand-in for the operator client's plug-in SDK: the configuration API contract, the alarm line
// and the recorder command service client that the plug-in calls, and no others.
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.ConfigurationAPI
{
    [ServiceContract]
    public interface IConfigurationService
    {
        [OperationContract]
        ConfigurationItem GetItem(string path);

        [OperationContract]
        ConfigurationItem[] GetChildItems(string path);
    }

    [DataContract]
    public class ConfigurationItem
    {
        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public string ParentPath { get; set; }

        [DataMember]
        public Property[] Properties { get; set; }

        [DataMember]
        public ConfigurationItem[] Children { get; set; }

        [DataMember]
        public EnableProperty EnableProperty { get; set; }
    }

    [DataContract]
    public class Property
    {
        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string Value { get; set; }
    }

    [DataContract]
    public class EnableProperty
    {
        [DataMember]
        public bool Enabled { get; set; }
    }
}

namespace VideoOS.Platform.Proxy.Alarm
{
    public class AlarmLine
    {
        public string Name { get; set; }

        public Guid SourceId { get; set; }

        public Guid CameraId { get; set; }
    }
}

namespace VideoOS.Platform.SDK.Proxy.RecorderServices
{
    [ServiceContract]
    public interface IRecorderCommandService
    {
        [OperationContract]
        void OutputTrigger(string token, Guid output, TimeDuration duration);
    }

    [DataContract]
    public class TimeDuration
    {
        [DataMember]
        public long MicroSeconds { get; set; }
    }

    /// <summary>
    /// Client of the recorder command service at Url.
    /// </summary>
    public class RecorderCommandService : IDisposable
    {
        private ChannelFactory<IRecorderCommandService> _factory;

        public string Url { get; set; }

        public void OutputTrigger(string token, Guid output, TimeDuration duration)
        {
            _factory = new ChannelFactory<IRecorderCommandService>(new BasicHttpBinding(), Url);
            _factory.CreateChannel().OutputTrigger(token, output, duration);
        }

        public void Dispose()
        {
            if (_factory != null)
                _factory.Abort();
        }
    }
}
