/*
 * A WinForms page for the client options dialog that exposes two timing values and three checkbox
 * flags as properties. The timing getters parse their text boxes on every read and fall back to a
 * default when the text isn't an integer or lies outside a fixed range. The setters write the
 * number as text without checking it. Init and Close are empty, so values are loaded and read only
 * through these properties by outside code.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;


namespace DoorStation.Client
{
    public class DoorStationOptionsDialogUserControl : OptionsDialogUserControl
    {
        private Label OpenTimeLabel;
        private TextBox textBoxOpenTime;
        private Label LongOpenTimeLable;
        private TextBox textBoxLongOpenTime;
        private CheckBox LongOpenCheckBox;
        private CheckBox AutoCloseWindowCheckbox;
        private CheckBox checkBoxEnable;
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public DoorStationOptionsDialogUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes user control with options from options dialog
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// Optionally wait for asynchronous operations to finish
        /// </summary>
        public override void Close()
        {
        }

        public int OpenTime
        {
            get 
            { 
                // Int32.Parse throws on empty, non-numeric or overflowing text, and the catch
                // turns every such case into the default 7.
                try
                {
                    int value = Int32.Parse(textBoxOpenTime.Text);
                    // Values from 2 through 20 inclusive are accepted; anything else returns 7
                    // rather than the nearest bound, so "25" reads as 7, not 20.
                    if (value < 2 || value > 20)
                        return 7;
                    return value;
                }
                catch 
                {
                    return 7;
                }
            }
            // Nothing is checked here, so setting 50 shows "50" while the getter still returns 7.
            set { textBoxOpenTime.Text = value.ToString(); }
        }

        public int LongOpenTime
        {
            get
            {
                try
                {
                    int value = Int32.Parse(textBoxLongOpenTime.Text);
                    // The accepted range is 15 through 300 inclusive; "10" reads as 30, the same
                    // value the designer puts in the box at start.
                    if (value < 15 || value > 300)
                        return 30;
                    return value;
                }
                catch
                {
                    return 30;
                }
            }
            set { textBoxLongOpenTime.Text = value.ToString(); }
        }

        public bool LongOpenTimeEnable
        {
            get 
            {
                return LongOpenCheckBox.Checked;
            }
            set 
            {
                LongOpenCheckBox.Checked = value;
            }
        }

        public bool AutoCloseEnable
        {
            get
            {
                return AutoCloseWindowCheckbox.Checked;
            }
            set 
            {
                AutoCloseWindowCheckbox.Checked = value;
            }
        }

        public bool EnablePopUP
        {
            get
            {
                return checkBoxEnable.Checked;
            }
            set 
            {
                checkBoxEnable.Checked = value;
            }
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.OpenTimeLabel = new System.Windows.Forms.Label();
            this.textBoxOpenTime = new System.Windows.Forms.TextBox();
            this.LongOpenTimeLable = new System.Windows.Forms.Label();
            this.textBoxLongOpenTime = new System.Windows.Forms.TextBox();
            this.LongOpenCheckBox = new System.Windows.Forms.CheckBox();
            this.AutoCloseWindowCheckbox = new System.Windows.Forms.CheckBox();
            this.checkBoxEnable = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // OpenTimeLabel
            // 
            this.OpenTimeLabel.AutoSize = true;
            this.OpenTimeLabel.Location = new System.Drawing.Point(0, 0);
            this.OpenTimeLabel.Name = "OpenTimeLabel";
            this.OpenTimeLabel.Size = new System.Drawing.Size(84, 18);
            this.OpenTimeLabel.TabIndex = 5;
            this.OpenTimeLabel.Text = "Open Time";
            // 
            // textBoxOpenTime
            // 
            this.textBoxOpenTime.Location = new System.Drawing.Point(3, 21);
            this.textBoxOpenTime.Name = "textBoxOpenTime";
            this.textBoxOpenTime.Size = new System.Drawing.Size(158, 25);
            this.textBoxOpenTime.TabIndex = 6;
            this.textBoxOpenTime.Text = "7";
            // 
            // LongOpenTimeLable
            // 
            this.LongOpenTimeLable.AutoSize = true;
            this.LongOpenTimeLable.Location = new System.Drawing.Point(3, 49);
            this.LongOpenTimeLable.Name = "LongOpenTimeLable";
            this.LongOpenTimeLable.Size = new System.Drawing.Size(123, 18);
            this.LongOpenTimeLable.TabIndex = 7;
            this.LongOpenTimeLable.Text = "Long Open Time";
            // 
            // textBoxLongOpenTime
            // 
            this.textBoxLongOpenTime.Location = new System.Drawing.Point(3, 70);
            this.textBoxLongOpenTime.Name = "textBoxLongOpenTime";
            this.textBoxLongOpenTime.Size = new System.Drawing.Size(161, 25);
            this.textBoxLongOpenTime.TabIndex = 8;
            this.textBoxLongOpenTime.Text = "30";
            // 
            // LongOpenCheckBox
            // 
            this.LongOpenCheckBox.AutoSize = true;
            this.LongOpenCheckBox.Location = new System.Drawing.Point(3, 101);
            this.LongOpenCheckBox.Name = "LongOpenCheckBox";
            this.LongOpenCheckBox.Size = new System.Drawing.Size(107, 22);
            this.LongOpenCheckBox.TabIndex = 9;
            this.LongOpenCheckBox.Text = "Long Open";
            this.LongOpenCheckBox.UseVisualStyleBackColor = true;
            // 
            // AutoCloseWindowCheckbox
            // 
            this.AutoCloseWindowCheckbox.AutoSize = true;
            this.AutoCloseWindowCheckbox.Location = new System.Drawing.Point(3, 129);
            this.AutoCloseWindowCheckbox.Name = "AutoCloseWindowCheckbox";
            this.AutoCloseWindowCheckbox.Size = new System.Drawing.Size(167, 22);
            this.AutoCloseWindowCheckbox.TabIndex = 10;
            this.AutoCloseWindowCheckbox.Text = "Auto Close Window";
            this.AutoCloseWindowCheckbox.UseVisualStyleBackColor = true;
            // 
            // checkBoxEnable
            // 
            this.checkBoxEnable.AutoSize = true;
            this.checkBoxEnable.Location = new System.Drawing.Point(3, 157);
            this.checkBoxEnable.Name = "checkBoxEnable";
            this.checkBoxEnable.Size = new System.Drawing.Size(189, 22);
            this.checkBoxEnable.TabIndex = 11;
            this.checkBoxEnable.Text = "Enable Popup Window";
            this.checkBoxEnable.UseVisualStyleBackColor = true;
            // 
            // DoorStationOptionsDialogUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.checkBoxEnable);
            this.Controls.Add(this.AutoCloseWindowCheckbox);
            this.Controls.Add(this.LongOpenCheckBox);
            this.Controls.Add(this.textBoxLongOpenTime);
            this.Controls.Add(this.LongOpenTimeLable);
            this.Controls.Add(this.textBoxOpenTime);
            this.Controls.Add(this.OpenTimeLabel);
            this.Font = new System.Drawing.Font("Arial", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "DoorStationOptionsDialogUserControl";
            this.Size = new System.Drawing.Size(269, 287);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }    
}
