// Stand-in for the operator client: starts the server stand-ins from the site file, loads the
// plug-in as the client does, and shows the main window.
using System;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Client;

using DoorStation;

namespace SmartClient
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Site site = Site.Start(args.Length > 0 ? args[0] : "site.xml");
            PluginDefinition definition = LoadPlugins();
            // The plug-in calls the services synchronously from the UI thread; under Mono a
            // WinForms synchronization context there deadlocks those calls.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Application.EnableVisualStyles();
            Application.Run(new MainForm(site, definition));
            ClosePlugins(definition);
            site.Stop();
        }

        /// <summary>
        /// Creates the plug-in definition and initializes it and each plug-in it hands out; a
        /// background plug-in only where it targets this client.
        /// </summary>
        public static PluginDefinition LoadPlugins()
        {
            PluginDefinition definition = new DoorStationDefinition();
            definition.Init();
            foreach (BackgroundPlugin plugin in definition.BackgroundPlugins)
            {
                if (plugin.TargetEnvironments.Contains(EnvironmentType.SmartClient))
                    plugin.Init();
            }
            foreach (OptionsDialogPlugin plugin in definition.OptionsDialogPlugins)
                plugin.Init();
            foreach (ViewItemToolbarPlugin plugin in definition.ViewItemToolbarPlugins)
                plugin.Init();
            return definition;
        }

        public static void ClosePlugins(PluginDefinition definition)
        {
            foreach (BackgroundPlugin plugin in definition.BackgroundPlugins)
            {
                if (plugin.TargetEnvironments.Contains(EnvironmentType.SmartClient))
                    plugin.Close();
            }
            foreach (OptionsDialogPlugin plugin in definition.OptionsDialogPlugins)
                plugin.Close();
            foreach (ViewItemToolbarPlugin plugin in definition.ViewItemToolbarPlugins)
                plugin.Close();
            definition.Close();
        }
    }
}
