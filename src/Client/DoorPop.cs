/*
 * Shows a pop-up window with a camera's video and buttons that open a door through an output. The
 * constructor builds the buttons, then docks an image viewer for the camera above them. Each
 * button passes its configured seconds to OpenDoor, which triggers the output through
 * OpenPluginImplementationInstance.TriggerOutput and may close the window. Closing the window
 * closes the viewer.
 */
using System;
using System.Windows.Forms;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Login;

namespace DoorStation.Client
{
    /// <summary>
    /// Pop-up window for a door station alarm: the camera's video, and buttons that open the door
    /// for OpenTime or LongOpenTime seconds.
    /// </summary>
    public class DoorPop : Form
    {
        private Item _camera;
        private LoginSettings _loginSettings;
        private Guid _output;
        private ImageViewerControl _imageViewerControl;
        private Button buttonOpen;
        private Button buttonLongOpen;
        private System.ComponentModel.IContainer components = null;

        public DoorPop(Item camera, LoginSettings loginSettings, Guid output)
        {
            // This must run first, because it creates buttonLongOpen, which the lines below set.
            InitializeComponent();
            _camera = camera;
            _loginSettings = loginSettings;
            _output = output;
            Text = camera.Name;
            // The option is read only here, so a later change to it does not reach a window that
            // is already open.
            buttonLongOpen.Enabled = DoorStationDefinition.LongOpenTimeEnable;

            _imageViewerControl = ClientControl.Instance.GenerateImageViewerControl();
            _imageViewerControl.Dock = DockStyle.Fill;
            Controls.Add(_imageViewerControl);
            // Docking works from the back of the z-order to the front, so bringing the Fill viewer
            // to the front lets the bottom buttons take their strips first and gives the viewer
            // the rest.
            _imageViewerControl.BringToFront();
            _imageViewerControl.CameraFQID = camera.FQID;
            _imageViewerControl.Initialize();
            _imageViewerControl.Connect();
        }

        /// <summary>
        /// Opens the door for the given seconds, and closes the window afterwards when
        /// AutoCloseEnable is set.
        /// </summary>
        private void OpenDoor(int seconds)
        {
            // A trigger that reports failure leaves the window open, whatever AutoCloseEnable
            // says.
            if (OpenPluginImplementationInstance.TriggerOutput(_camera, _loginSettings, _output, seconds) && DoorStationDefinition.AutoCloseEnable)
            {
                Close();
            }
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            OpenDoor(DoorStationDefinition.OpenTime);
        }

        private void buttonLongOpen_Click(object sender, EventArgs e)
        {
            OpenDoor(DoorStationDefinition.LongOpenTime);
        }

        private void DoorPop_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This also runs when OpenDoor closes the window after a successful trigger.
            _imageViewerControl.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOpen = new System.Windows.Forms.Button();
            this.buttonLongOpen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // buttonOpen
            //
            this.buttonOpen.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(480, 40);
            this.buttonOpen.TabIndex = 0;
            this.buttonOpen.Text = "Open";
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
            //
            // buttonLongOpen
            //
            this.buttonLongOpen.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonLongOpen.Name = "buttonLongOpen";
            this.buttonLongOpen.Size = new System.Drawing.Size(480, 40);
            this.buttonLongOpen.TabIndex = 1;
            this.buttonLongOpen.Text = "Long Open";
            this.buttonLongOpen.UseVisualStyleBackColor = true;
            this.buttonLongOpen.Click += new System.EventHandler(this.buttonLongOpen_Click);
            //
            // DoorPop
            //
            this.ClientSize = new System.Drawing.Size(480, 400);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.buttonLongOpen);
            this.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DoorPop";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DoorPop_FormClosed);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
