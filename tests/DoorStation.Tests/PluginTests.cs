using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Login;

using DoorStation;
using DoorStation.Client;
using SmartClient;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DoorStation.Tests
{
    /// <summary>
    /// The plug-in's options, toolbar button and alarm pop-up, each through the plug-in as the
    /// operator client stand-in loads it, against the server stand-ins serving
    /// stubs/SmartClient/site.xml.
    /// </summary>
    public class PluginTests : IDisposable
    {
        /// <summary>
        /// Static, so it is started once per test run and Triggers keeps growing across tests.
        /// </summary>
        private static readonly Site site = StartSite();
        private static readonly Guid A8004Channel1 = new Guid("72f73faa-e603-407f-b746-1ddaeca0f79b");
        private static readonly Guid A8105Channel1 = new Guid("1309ee15-f765-407d-8c2a-88238829ce70");
        /// <summary>
        /// xUnit builds a new instance per test, so every test loads the plug-ins afresh and
        /// Dispose closes them.
        /// </summary>
        private readonly PluginDefinition definition = Program.LoadPlugins();

        private static Site StartSite()
        {
            // As in the start program: the plug-in's synchronous service calls must not wait on
            // a WinForms synchronization context.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            // site.xml is resolved next to the Site assembly, so it must be copied to that output
            // folder.
            return Site.Start(Path.Combine(Path.GetDirectoryName(typeof(Site).Assembly.Location), "site.xml"));
        }

        public void Dispose()
        {
            Program.ClosePlugins(definition);
        }

        /// <summary>
        /// Types the values into the options control and saves them, as the options dialog's OK does.
        /// </summary>
        private OptionsDialogUserControl SaveOptions(string openTime, string longOpenTime, bool longOpen, bool autoClose, bool popUp)
        {
            // Single throws unless exactly one options dialog plug-in is registered.
            OptionsDialogPlugin options = definition.OptionsDialogPlugins.Single();
            OptionsDialogUserControl control = options.GenerateUserControl();
            // The WinForms Controls indexer returns null for an unknown name, so a renamed control
            // fails here with a NullReferenceException.
            control.Controls["textBoxOpenTime"].Text = openTime;
            control.Controls["textBoxLongOpenTime"].Text = longOpenTime;
            ((CheckBox)control.Controls["LongOpenCheckBox"]).Checked = longOpen;
            ((CheckBox)control.Controls["AutoCloseWindowCheckbox"]).Checked = autoClose;
            ((CheckBox)control.Controls["checkBoxEnable"]).Checked = popUp;
            // A false result means the values were rejected, and the test fails at this point.
            Assert.True(options.SaveChanges());
            return control;
        }

        private static void Click(Form form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }

        [Fact]
        public void OptionsAreSavedAndLoadedBack()
        {
            SaveOptions("12", "45", true, true, true);
            // Clearing the statics after saving proves that the values below come back from the
            // saved configuration.
            DoorStationDefinition.Options_Loaded = false;
            DoorStationDefinition.OpenTime = 0;
            DoorStationDefinition.LongOpenTime = 0;
            DoorStationDefinition.LongOpenTimeEnable = DoorStationDefinition.AutoCloseEnable = DoorStationDefinition.EnablePopUP = false;

            OptionsDialogUserControl control = definition.OptionsDialogPlugins.Single().GenerateUserControl();
            Assert.True(DoorStationDefinition.Options_Loaded);
            Assert.Equal(new[] { "12", "45" }, new[] { control.Controls["textBoxOpenTime"].Text, control.Controls["textBoxLongOpenTime"].Text });
            // Covers every check box on the control, not only the three that were set.
            Assert.All(control.Controls.OfType<CheckBox>(), c => Assert.True(c.Checked));

            // 1 and 301 are saved but read back as 7 and 30, as the assertion below expects, so
            // both are out of range and give way to those values on load.
            SaveOptions("1", "301", false, false, false);
            DoorStationDefinition.OpenTime = 0;
            DoorStationDefinition.LongOpenTime = 0;
            DoorStationDefinition.LongOpenTimeEnable = DoorStationDefinition.AutoCloseEnable = DoorStationDefinition.EnablePopUP = true;
            DoorStationDefinition.LoadOptions();
            Assert.Equal(new object[] { 7, 30, false, false, false }, new object[] { DoorStationDefinition.OpenTime, DoorStationDefinition.LongOpenTime, DoorStationDefinition.LongOpenTimeEnable, DoorStationDefinition.AutoCloseEnable, DoorStationDefinition.EnablePopUP });
        }

        [Fact]
        public void OpenButtonShowsOnDoorStationCamerasAndTriggersChannelOne()
        {
            // An open time of 9 seconds is expected as 9 × 1,000,000 = 9000000 microseconds at the
            // first trigger.
            SaveOptions("9", "30", false, false, false);
            Item window = MainForm.CreateWindow(site.Cameras);
            // The window's first child holds the view items: index 0 is expected to be a door
            // station camera and index 2 another model.
            List<Item> viewItems = window.GetChildren()[0].GetChildren();
            ViewItemToolbarPlugin toolbar = definition.ViewItemToolbarPlugins.Single();

            // The first instance sits on a slot with no camera: it must leave no half-built
            // shared client behind for the others.
            DoorStationDefinition.client = null;
            Item emptySlot = new Item(null, "Empty");
            // The slot is indexed after the existing items, and its camera id is Guid.Empty.
            emptySlot.Properties["Index"] = viewItems.Count.ToString();
            emptySlot.Properties["CurrentCameraId"] = Guid.Empty.ToString();
            viewItems.Add(emptySlot);
            toolbar.GenerateViewItemToolbarPluginInstance().Init(emptySlot, window);

            ViewItemToolbarPluginInstance a8004 = toolbar.GenerateViewItemToolbarPluginInstance();
            a8004.Init(viewItems[0], window);
            Assert.True(a8004.Visible);
            a8004.Activate();
            Assert.Equal(new KeyValuePair<Guid, long>(A8004Channel1, 9000000), site.Triggers.Last());

            ViewItemToolbarPluginInstance otherModel = toolbar.GenerateViewItemToolbarPluginInstance();
            otherModel.Init(viewItems[2], window);
            // The button is hidden on a camera that is not a door station.
            Assert.False(otherModel.Visible);
        }

        /// <summary>
        /// Each row gives the alarm index, the pop-up option and the output expected from Open, or
        /// null when no pop-up may appear.
        /// </summary>
        [Theory]
        [InlineData(0, true, "b6ff6370-2814-479c-803b-a393256bf1a4")]
        [InlineData(1, true, "1309ee15-f765-407d-8c2a-88238829ce70")]
        [InlineData(2, true, null)]
        [InlineData(3, true, null)]
        [InlineData(0, false, null)]
        public void DoorStationAlarmOpensDoorPopForTheDoorOutput(int alarm, bool popUp, string output)
        {
            SaveOptions("7", "30", false, false, popUp);
            // The new alarm indication carries the alarm's Value, just as the operator client
            // would deliver it to the plug-in.
            EnvironmentManager.Instance.SendMessage(new VideoOS.Platform.Messaging.Message("Server.NewAlarmIndication", site.Alarms[alarm].Value));
            // Reads every open DoorPop, so a pop-up left open by an earlier failure would break
            // Single here.
            DoorPop[] pops = Application.OpenForms.OfType<DoorPop>().ToArray();
            if (output == null)
            {
                Assert.Empty(pops);
                return;
            }
            DoorPop pop = Assert.Single(pops);
            // Alarms and cameras in the site data are paired by index, and the pop-up is titled
            // with the camera's name.
            Assert.Equal(site.Cameras[alarm].Name, pop.Text);
            Click(pop, "buttonOpen");
            pop.Close();
            // 7 seconds gives 7000000 microseconds.
            Assert.Equal(new KeyValuePair<Guid, long>(new Guid(output), 7000000), site.Triggers.Last());
        }

        [Fact]
        public void DoorPopLongOpenNeedsItsOptionAndAutoCloseClosesAfterOpen()
        {
            Item camera = site.Cameras[1];
            LoginSettings login = LoginSettingsCache.GetLoginSettings(camera.FQID);
            SaveOptions("7", "40", false, false, false);
            using (DoorPop pop = new DoorPop(camera, login, A8105Channel1))
            {
                // Long open stays disabled while its option is off.
                Assert.False(pop.Controls["buttonLongOpen"].Enabled);
            }

            // With the option on, long open triggers 40 seconds, and the pop-up stays visible
            // because auto close is off.
            SaveOptions("7", "40", true, false, false);
            using (DoorPop pop = new DoorPop(camera, login, A8105Channel1))
            {
                pop.Show();
                Click(pop, "buttonLongOpen");
                Assert.Equal(new KeyValuePair<Guid, long>(A8105Channel1, 40000000), site.Triggers.Last());
                Assert.True(pop.Visible);
            }

            SaveOptions("7", "40", true, true, false);
            // This pop-up is not in a using block, because a plain open with auto close on is
            // expected to dispose it.
            DoorPop closing = new DoorPop(camera, login, A8105Channel1);
            closing.Show();
            Click(closing, "buttonOpen");
            Assert.Equal(new KeyValuePair<Guid, long>(A8105Channel1, 7000000), site.Triggers.Last());
            Assert.True(closing.IsDisposed);
        }
    }
}
