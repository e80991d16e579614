using System;
using System.Collections.Generic;
using System.Drawing;
using VideoOS.Platform.Client;
using VideoOS.Platform;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Background;


namespace DoorStation.Client
{
    /// <summary>
    /// Define a camera view item toolbar plugin.
    /// Plugin is used as a prototype to initiate Instances that will be associated with ViewItems
    /// </summary>
    internal class OpenPluginImplementation : ViewItemToolbarPlugin
    {
        /// <summary>
        /// The ID of the plugin. 
        /// </summary>
        static readonly Guid PluginId = new Guid("09420334-2F00-4F51-9A24-B47D130C8E4B");

        /// <summary>
        /// Specifies the ID of the plugin. 
        /// </summary>
        public override Guid Id
        {
            get { return PluginId; }
        }

        /// <summary>
        /// Specifies the name of the plugin. 
        /// </summary>
        public override string Name {
            get { return "Open Implementation"; }
        }

        private Image _icon = null;

        public OpenPluginImplementation()
        {
        }

        /// <summary>
        /// This method is called when the plugin is initialized.
        /// </summary>
        public override void Init()
        {

            // Options are loaded here so that OpenTime is set before any instance's button can be
            // clicked.
            if (DoorStationDefinition.Options_Loaded == false)
            {
                DoorStationDefinition.LoadOptions();
            }
            //Visible and Enabled status can be set from the Instance Init() method
            ViewItemToolbarPlaceDefinition.ViewItemIds = new List<Guid>(){ ViewAndLayoutItem.CameraBuiltinId };
            ViewItemToolbarPlaceDefinition.WorkSpaceIds = new List<Guid>() { VideoOS.Platform.ClientControl.LiveBuildInWorkSpaceId };
            ViewItemToolbarPlaceDefinition.WorkSpaceStates = new List<WorkSpaceState>() { WorkSpaceState.Normal };
        }

        
        /// <summary>
        /// Called when the plugin is closed.
        /// </summary>
        public override void Close()
        {}
        
        /// <summary>
        /// Creates the toolbar instance for a camera view item.
        /// </summary>
        /// <returns></returns>
        public override ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance()
        {
            // _icon is never assigned, so every instance receives null and keeps the default icon.
            return new OpenPluginImplementationInstance(_icon); 
        }

        /// <summary>
        /// The button always stays on the toolbar and is never moved into the overflow menu.
        /// </summary>
        public override VideoOS.Platform.Client.ToolbarPluginOverflowMode ToolbarPluginOverflowMode
        {
            get
            {
                return VideoOS.Platform.Client.ToolbarPluginOverflowMode.NeverInOverflow;
            }
        }
    }
}
