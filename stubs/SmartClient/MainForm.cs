// Stand-in for the operator client's main window: a live view with a pane for each camera of the
// site and its toolbar plug-in buttons, an Options… menu and an Alarms menu.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.Client;

namespace SmartClient
{
    public class MainForm : Form
    {
        private readonly PluginDefinition _definition;
        private readonly List<ViewItemToolbarPluginInstance> _instances = new List<ViewItemToolbarPluginInstance>();
        private readonly ToolTip _toolTip = new ToolTip();

        public MainForm(Site site, PluginDefinition definition)
        {
            _definition = definition;
            Text = "Operator client (stand-in)";
            ClientSize = new Size(1000, 340);

            FlowLayoutPanel view = new FlowLayoutPanel { Dock = DockStyle.Fill };
            Controls.Add(view);
            Item window = CreateWindow(site.Cameras);
            foreach (Item viewItem in window.GetChildren()[0].GetChildren())
                view.Controls.Add(CreatePane(viewItem, window));

            MenuStrip menu = new MenuStrip();
            menu.Items.Add("Options…", null, (sender, e) => ShowOptions());
            ToolStripMenuItem alarms = new ToolStripMenuItem("Alarms");
            foreach (KeyValuePair<string, VideoOS.Platform.Proxy.Alarm.AlarmLine> alarm in site.Alarms)
            {
                object line = alarm.Value;
                alarms.DropDownItems.Add(alarm.Key, null, (sender, e) => EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Server.NewAlarmIndication", line)));
            }
            menu.Items.Add(alarms);
            Controls.Add(menu);
            MainMenuStrip = menu;
            FormClosed += (sender, e) => _instances.ForEach(i => i.Close());
        }

        /// <summary>
        /// A window whose first child is a view holding a view item for each camera, with the
        /// properties the toolbar plug-ins read.
        /// </summary>
        public static Item CreateWindow(List<Item> cameras)
        {
            Item window = new Item(null, "Live");
            ViewAndLayoutItem view = new ViewAndLayoutItem(null, "View");
            window.GetChildren().Add(view);
            foreach (Item camera in cameras)
            {
                Item viewItem = new Item(null, camera.Name);
                viewItem.Properties["Index"] = view.GetChildren().Count.ToString(CultureInfo.InvariantCulture);
                viewItem.Properties["CurrentCameraId"] = camera.FQID.ObjectId.ToString();
                view.GetChildren().Add(viewItem);
            }
            return window;
        }

        private Control CreatePane(Item viewItem, Item window)
        {
            Panel pane = new Panel { Size = new Size(320, 300), BorderStyle = BorderStyle.FixedSingle };
            ImageViewerControl viewer = ClientControl.Instance.GenerateImageViewerControl();
            viewer.Dock = DockStyle.Fill;
            pane.Controls.Add(viewer);
            FlowLayoutPanel toolbar = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            pane.Controls.Add(toolbar);
            pane.Controls.Add(new Label { Text = viewItem.Name, Dock = DockStyle.Top });

            foreach (ViewItemToolbarPlugin plugin in _definition.ViewItemToolbarPlugins)
            {
                ViewItemToolbarPluginInstance instance = plugin.GenerateViewItemToolbarPluginInstance();
                instance.Init(viewItem, window);
                _instances.Add(instance);
                Button button = new Button { Text = instance.Title, Image = instance.Icon, Visible = instance.Visible };
                _toolTip.SetToolTip(button, instance.Tooltip);
                button.Click += (sender, e) => instance.Activate();
                toolbar.Controls.Add(button);
            }
            return pane;
        }

        /// <summary>
        /// Shows each options plug-in's control; OK saves the changes.
        /// </summary>
        private void ShowOptions()
        {
            using (Form dialog = new Form { Text = "Options", ClientSize = new Size(300, 380) })
            {
                FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false };
                foreach (OptionsDialogPlugin plugin in _definition.OptionsDialogPlugins)
                {
                    OptionsDialogUserControl control = plugin.GenerateUserControl();
                    control.Init();
                    panel.Controls.Add(control);
                }
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                panel.Controls.Add(ok);
                panel.Controls.Add(cancel);
                dialog.Controls.Add(panel);
                dialog.AcceptButton = ok;
                dialog.CancelButton = cancel;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (OptionsDialogPlugin plugin in _definition.OptionsDialogPlugins)
                        plugin.SaveChanges();
                }
            }
        }
    }
}
