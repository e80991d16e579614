// Stand-in for the operator client's plug-in SDK (VideoOS.Platform.Client): the options dialog,
// view item toolbar and image viewer types that the plug-in and the host call, and no others.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.Platform.Client
{
    public abstract class OptionsDialogPlugin
    {
        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public abstract void Init();

        public abstract void Close();

        public abstract OptionsDialogUserControl GenerateUserControl();

        public abstract bool SaveChanges();

        public abstract string GetLastSaveError();

        /// <summary>
        /// The stand-in keeps no plug-in properties of its own, so there is nothing to load.
        /// </summary>
        protected void LoadProperties(bool userSetting)
        {
        }

        /// <summary>
        /// The stand-in keeps no plug-in properties of its own, so there is nothing to save.
        /// </summary>
        protected void SaveProperties(bool userSetting)
        {
        }
    }

    public abstract class OptionsDialogUserControl : UserControl
    {
        public abstract void Init();

        public abstract void Close();
    }

    public enum ToolbarPluginOverflowMode
    {
        NeverInOverflow
    }

    /// <summary>
    /// Where a toolbar plug-in's buttons are placed.
    /// </summary>
    public class ViewItemToolbarPlaceDefinition
    {
        public List<Guid> ViewItemIds { get; set; }

        public List<Guid> WorkSpaceIds { get; set; }

        public List<WorkSpaceState> WorkSpaceStates { get; set; }
    }

    public abstract class ViewItemToolbarPlugin
    {
        protected ViewItemToolbarPlugin()
        {
            ViewItemToolbarPlaceDefinition = new ViewItemToolbarPlaceDefinition();
        }

        public abstract Guid Id { get; }

        public abstract string Name { get; }

        public ViewItemToolbarPlaceDefinition ViewItemToolbarPlaceDefinition { get; private set; }

        public virtual ToolbarPluginOverflowMode ToolbarPluginOverflowMode
        {
            get { return ToolbarPluginOverflowMode.NeverInOverflow; }
        }

        public abstract void Init();

        public abstract void Close();

        public abstract ViewItemToolbarPluginInstance GenerateViewItemToolbarPluginInstance();
    }

    /// <summary>
    /// One toolbar button on one view item.
    /// </summary>
    public abstract class ViewItemToolbarPluginInstance
    {
        public string Title { get; set; }

        public string Tooltip { get; set; }

        public bool Visible { get; set; }

        public Image Icon { get; set; }

        public abstract void Init(Item viewItemInstance, Item window);

        public abstract void Activate();

        public abstract void Close();
    }

    /// <summary>
    /// Stands in for the video viewer: a blank black pane, as no recorder sends video here.
    /// </summary>
    public class ImageViewerControl : UserControl
    {
        public ImageViewerControl()
        {
            BackColor = Color.Black;
        }

        public FQID CameraFQID { get; set; }

        public void Initialize()
        {
        }

        public void Connect()
        {
        }

        public void Close()
        {
        }
    }
}
