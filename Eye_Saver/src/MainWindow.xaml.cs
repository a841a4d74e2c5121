/*
 * Runs the main window of a tray program that adjusts the screen and reminds the user to take
 * breaks. On load it fills the screen mode list, restores saved settings and starts two
 * DispatcherTimers. The first ticks every 5 seconds, reapplies the gamma ramp and counts down to
 * update checks. The second ticks every second and drives the break cycle held in
 * myTimer2_breakReminder_counter and breakReminderMode: OnBreakTimerTick advances the cycle, and
 * BreakTimerStart, TakeaBreakNow, DelayBreak and PauseBreaksForaWhile move it forward, back or
 * into a pause. A tray icon menu mirrors the window's controls, and its screen mode entries are
 * rebuilt each time the menu opens. Settings controls write straight into
 * Properties.Settings.Default, and the timing boxes restart the break timer.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

using System.Windows.Forms;
using System.Windows.Interop;
using System.Management;
using System.Security;
using Microsoft.Win32;
using System.Security.Cryptography;
using System.Net.Http;

using Localization;



namespace Eye_Saver
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set by ShowBreakPopupWindow to the latest popup; btnPreviewNtf_Click closes it through
        /// this field when flag_isBreakPopupWindowShown is true.
        /// </summary>
        public BreakPopup breakPopupWindow = null;

        /// <summary>
        /// Return value of the SetThreadExecutionState call made in the constructor; here it is
        /// only tested for zero.
        /// </summary>
        private uint fPreviousExecutionState;

        /// <summary>
        /// Ticks every 5 seconds (interval set in Window_Loaded) to reapply the gamma ramp and to
        /// count down to update checks.
        /// </summary>
        DispatcherTimer myTimer1_keepGammaRamp = new DispatcherTimer();
        /// <summary>
        /// Ticks once a second after BreakTimerStart starts it; each tick runs OnBreakTimerTick.
        /// </summary>
        DispatcherTimer myTimer2_breakReminder = new DispatcherTimer();
        /// <summary>
        /// Seconds spent in the current phase of the break cycle, incremented at the end of each
        /// tick. A negative value means breaks are paused, and it counts up toward zero; for
        /// example, -2400 leaves 40 minutes of pause.
        /// </summary>
        public int myTimer2_breakReminder_counter = 0;

        /// <summary>
        /// Current phase of the break cycle, compared against the values of
        /// StringTable.DecodedText127, DecodedText164 and DecodedText166; it starts as the same
        /// value BreakTimerStart assigns.
        /// </summary>
        string breakReminderMode = StringTable.DecodedText127();
        /// <summary>
        /// True between a session lock and the next unlock; while it is set,
        /// ShowBreakNotification_Start shows nothing.
        /// </summary>
        bool flag_SessionLock = false;

        /// <summary>
        /// The tray icon exists from construction onward; Window_Closing hides it once the user
        /// confirms exit.
        /// </summary>
        System.Windows.Forms.NotifyIcon notifyIcon1 = new System.Windows.Forms.NotifyIcon();
        System.Windows.Forms.ContextMenuStrip trayIconContextMenu1 = new System.Windows.Forms.ContextMenuStrip();
        System.Windows.Forms.ToolStripMenuItem menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
        System.Windows.Forms.ToolStripMenuItem menuItemShow = new System.Windows.Forms.ToolStripMenuItem();
        System.Windows.Forms.ToolStripMenuItem menuItemTakeaBreak = new System.Windows.Forms.ToolStripMenuItem();

        System.Windows.Forms.ToolStripMenuItem menuItemPauseBreaks = new System.Windows.Forms.ToolStripMenuItem();
        /// <summary>
        /// The seven sub-items share PauseBreaksFor_Click, which reads the pause length in minutes
        /// from each item's Name, not from the field that holds it.
        /// </summary>
        System.Windows.Forms.ToolStripMenuItem menuItemPauseBreaks_subItem30 = new System.Windows.Forms.ToolStripMenuItem();
        System.Windows.Forms.ToolStripMenuItem menuItemPauseBreaks_subItem45 = new System.Windows.Forms.ToolStripMenuItem();
        System.Windows.Forms.ToolStripMenuItem menuItemPauseBreaks_subItem60 = new System.Windows.Forms.ToolStripMenuItem();
        System.Windows.Forms.ToolStripMenuItem menuItemPauseBreaks_subItem90 = new System.Windows.Forms.ToolStripMenuItem();
        System.Windows.Forms.ToolStripMenuItem menuItemPauseBreaks_subItem120 = new System.Windows.Forms.ToolStripMenuItem();
        System.Windows.Forms.ToolStripMenuItem menuItemPauseBreaks_subItem150 = new System.Windows.Forms.ToolStripMenuItem();
        System.Windows.Forms.ToolStripMenuItem menuItemPauseBreaks_subItem180 = new System.Windows.Forms.ToolStripMenuItem();


        bool flag_isStartedAutomatically = false;
        /// <summary>
        /// When true, the next minimize hides the window without the tray balloon and clears the
        /// flag; ShowMainWindow and an automatic start set it.
        /// </summary>
        bool flag_skipNotifyIconBalloon = false;
        /// <summary>
        /// ShowBreakPopupWindow and OnBreakTimerTick both read it: while it is true, no second
        /// popup opens and the break phase cannot end.
        /// </summary>
        public bool flag_isBreakPopupWindowShown = false;
        int checkForUpdates_counter = 30; //30 = ~2.5 min

        public MainWindow()
        {
            // Assigned before InitializeComponent, so Common.MainWindow refers to this instance
            // from the start of construction.
            Common.MainWindow = this;

            InitializeComponent();

            // Prevents Windows from going to standby mode (ES_CONTINUOUS | ES_SYSTEM_REQUIRED)
            fPreviousExecutionState = WinApi.SetThreadExecutionState(0x80000001u);
            // A zero return is treated as failure and is only logged; construction carries on.
            if (fPreviousExecutionState == 0)
                Server.LogIt(StringTable.DecodedText128());

            // InitSetup runs before the window is shown, so its autostart question appears as a
            // plain message box ahead of the main window.
            InitSetup();

            // This also hooks StateChanged, so the minimize that Window_Loaded performs on an
            // automatic start already hides the window into the tray.
            LoadTrayIconMenu();
        }

        

        /// <summary>
        /// The combo box gets its items before LoadSavedSettings runs. The slider handlers are
        /// attached afterwards, so slider changes made while loading do not reach
        /// Screen.CustomizeCurrentMode.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Screen.LoadScreenModeList();
            comboBox_ScreenMode.ItemsSource = Screen.screenModeListView;

            LoadSavedSettings();

            //Timer that will be keeping gamma ramp
            myTimer1_keepGammaRamp.Tick += new EventHandler(keepGammaRamp);
            myTimer1_keepGammaRamp.Interval = new TimeSpan(0, 0, 5); // 5 secs period
            // A DispatcherTimer's first tick comes one interval after Start, so the first reapply
            // happens 5 seconds after load.
            myTimer1_keepGammaRamp.Start();

            // Event for the changes in the sliders
            sliderBrightness.ValueChanged += new RoutedPropertyChangedEventHandler<Double>(sliderBrightness_ValueChanged);
            sliderBlueFilter.ValueChanged += new RoutedPropertyChangedEventHandler<Double>(sliderBluefilter_ValueChanged);

            //Check if the program was started with autorun
            string[] args = Environment.GetCommandLineArgs();
            // Every argument, including args[0], is compared with three StringTable values; an
            // argument matching none of them is ignored.
            if (args.Length >= 2)
            {
                foreach (string arg in args)
                {
                    if (arg == StringTable.DecodedText129())
                    {
                        // On an automatic start the window minimizes at once, and because
                        // flag_skipNotifyIconBalloon is set, Window_SizeChanged hides it without a
                        // balloon.
                        flag_isStartedAutomatically = true;
                        flag_skipNotifyIconBalloon = true;
                        WindowState = WindowState.Minimized;
                    }
                    else if (arg == StringTable.DecodedText130())
                    {
                        // This argument is recognized but needs no action here.
                        continue;
                    }
                    else if (arg == StringTable.DecodedText131())
                    {
                        // On Yes, an external process is started whose file and arguments both
                        // come from StringTable.
                        MessageBoxResult dialogResult = System.Windows.MessageBox.Show(StringTable.DecodedText132(), StringTable.DecodedText46(), MessageBoxButton.YesNo);
                        if (dialogResult == MessageBoxResult.Yes)
                            System.Diagnostics.Process.Start(StringTable.DecodedText133(), StringTable.DecodedText134());
                    }
                }
            }

            //setting title of this window
            this.Title = Common.appName + StringTable.DecodedText135() + Common.versionMajor + StringTable.DecodedText136() + Common.versionMinor;

            // LoadSavedSettings may already have started this timer through BreakTimerStart. Ticks
            // are dispatched on this UI thread, so none can run before the handler and the
            // 1-second interval are set here.
            myTimer2_breakReminder.Tick += new EventHandler(OnBreakTimerTick);
            myTimer2_breakReminder.Interval = new TimeSpan(0, 0, 1); // 1 secs period

            // Lock and unlock events update flag_SessionLock and may restart the break cycle.
            SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
        }



        /// <summary>
        /// Pushes stored settings into the controls and the screen, then starts the break timer; it
        /// needs the controls to exist, so it is called from Window_Loaded rather than from the
        /// constructor.
        /// </summary>
        private void LoadSavedSettings()
        {
            //loading (non-default) screen mode
            Screen.Set(Eye_Saver.Properties.Settings.Default.screenMode);

            //loading if program if should start automatically
            if (AutoStart.isAutoStartEnabled())
            {
                CheckBox_Autostart.IsChecked = true;
            }

            //loading break reminder duration
            textbox_BreakDuration.Text = Convert.ToString(Eye_Saver.Properties.Settings.Default.breakDuration);

            //loading break reminder interval between breaks
            textbox_IntervalBtwBreaks.Text = Convert.ToString(Eye_Saver.Properties.Settings.Default.intervalBtwBreaks);

            //loading notification type
            System.Windows.Controls.RadioButton rb = (System.Windows.Controls.RadioButton)this.FindName(Eye_Saver.Properties.Settings.Default.notificationType);
            // notificationType holds a radio button's Name, as written by the radio handlers
            // below, so FindName returns that button.
            rb.IsChecked = true;

            //loading autoupdate settings
            CheckBox_AutoUpdate.IsChecked = Eye_Saver.Properties.Settings.Default.autoUpdate;

            //Starting Break Reminder Timer
            BreakTimerStart();
        }


        /// <summary>
        /// Builds the fixed part of the tray menu: a leading separator, the pause submenu,
        /// take-a-break, show and exit. LoadScreenModesToTrayMenu inserts the screen mode items
        /// ahead of the leading separator each time the menu opens.
        /// </summary>
        private void LoadTrayIconMenu()
        {
            // visible
            notifyIcon1.Visible = true;

            // Set the Icon for the NotifyIcon.
            notifyIcon1.Icon = Eye_Saver.Properties.Resources.greenCross;

            // notifyIcon mouse-over text
            notifyIcon1.Text = StringTable.DecodedText46();

            // event which stops minimizing the window
            this.StateChanged += new EventHandler(Window_SizeChanged);

            // event which shows main form on Double Click
            notifyIcon1.DoubleClick += new EventHandler(notifyIcon1_DoubleClick);

            // The first separator is the boundary where LoadScreenModesToTrayMenu stops removing
            // old mode entries; its exact-type check means separators are never removed.
            trayIconContextMenu1.Items.AddRange(new ToolStripItem[] { new ToolStripSeparator(), menuItemPauseBreaks, menuItemTakeaBreak, new ToolStripSeparator(), menuItemShow, new ToolStripSeparator(), menuItemExit });

            // event which closes the program on exit menu click and icon from resources
            menuItemExit.Text = StringTable.DecodedText137();
            menuItemExit.Image = Eye_Saver.Properties.Resources.ntf_ico_close;
            menuItemExit.Click += new EventHandler(this.ExitMenuItem_Click);


            // event which calls MainForm on click on the 'Show' menu item. Icon, text and font stylization from resources
            menuItemShow.Text = StringTable.DecodedText138();
            menuItemShow.Font = new System.Drawing.Font(menuItemShow.Font, System.Drawing.FontStyle.Bold);
            menuItemShow.Click += new EventHandler(ShowMenuItem_Click);


            menuItemPauseBreaks.Text = StringTable.DecodedText139();
            menuItemPauseBreaks.Image = Eye_Saver.Properties.Resources.pause;
            // Clicking the parent item itself resumes breaks if a pause is active; the sub-items
            // choose a pause length.
            menuItemPauseBreaks.Click += new EventHandler(UnPauseBreaks_Click);

            menuItemTakeaBreak.Text = StringTable.DecodedText140();
            menuItemTakeaBreak.Image = Eye_Saver.Properties.Resources.break_emoticon;
            menuItemTakeaBreak.Click += new EventHandler(TakeaBreakNow_Click);




            // PauseBreaksFor_Click parses the minutes from this Name starting at index 14, so
            // every sub-item Name must keep that layout.
            menuItemPauseBreaks_subItem30.Name = StringTable.DecodedText141();
            menuItemPauseBreaks_subItem30.Text = StringTable.DecodedText142();
            menuItemPauseBreaks_subItem30.Click += new EventHandler(this.PauseBreaksFor_Click);

            menuItemPauseBreaks_subItem45.Name = StringTable.DecodedText143();
            menuItemPauseBreaks_subItem45.Text = StringTable.DecodedText144();
            menuItemPauseBreaks_subItem45.Click += new EventHandler(this.PauseBreaksFor_Click);

            menuItemPauseBreaks_subItem60.Name = StringTable.DecodedText145() ;
            menuItemPauseBreaks_subItem60.Text = StringTable.DecodedText146();
            menuItemPauseBreaks_subItem60.Click += new EventHandler(this.PauseBreaksFor_Click);

            menuItemPauseBreaks_subItem90.Name = StringTable.DecodedText147();
            menuItemPauseBreaks_subItem90.Text = StringTable.DecodedText148();
            menuItemPauseBreaks_subItem90.Click += new EventHandler(this.PauseBreaksFor_Click);

            menuItemPauseBreaks_subItem120.Name = StringTable.DecodedText149();
            menuItemPauseBreaks_subItem120.Text = StringTable.DecodedText150();
            menuItemPauseBreaks_subItem120.Click += new EventHandler(this.PauseBreaksFor_Click);

            menuItemPauseBreaks_subItem150.Name = StringTable.DecodedText151();
            menuItemPauseBreaks_subItem150.Text = StringTable.DecodedText152();
            menuItemPauseBreaks_subItem150.Click += new EventHandler(this.PauseBreaksFor_Click);

            menuItemPauseBreaks_subItem180.Name = StringTable.DecodedText153();
            menuItemPauseBreaks_subItem180.Text = StringTable.DecodedText154();
            menuItemPauseBreaks_subItem180.Click += new EventHandler(this.PauseBreaksFor_Click);

            menuItemPauseBreaks.DropDownItems.AddRange(new ToolStripItem[] {
                menuItemPauseBreaks_subItem30,
                menuItemPauseBreaks_subItem45,
                menuItemPauseBreaks_subItem60,
                menuItemPauseBreaks_subItem90,
                menuItemPauseBreaks_subItem120,
                menuItemPauseBreaks_subItem150,
                menuItemPauseBreaks_subItem180
            });


            // attach the System.Windows.Forms.ContextMenuStrip to the NotifyIcon.
            notifyIcon1.ContextMenuStrip = trayIconContextMenu1;

            // Each opening rebuilds the screen mode entries and refreshes the pause submenu state
            // before the menu appears.
            trayIconContextMenu1.Opening += new CancelEventHandler(this.trayIconContextMenu1_Opening);
        }


        /// <summary>
        /// Removes the leading run of ToolStripMenuItem entries left by the previous opening,
        /// stopping at the first item of another type. It then inserts one item per entry of
        /// Screen.screenModeList at the top, checked when the entry's name equals the saved
        /// screenMode. Each new item gets a fresh Click handler, and because the old items were
        /// removed, no item ends up with two.
        /// </summary>
        private void LoadScreenModesToTrayMenu()
        {
            while (trayIconContextMenu1.Items.Count > 0)
            {
                ToolStripItem t = trayIconContextMenu1.Items[0];
                if (t.GetType() == typeof(ToolStripMenuItem))
                {
                    trayIconContextMenu1.Items.RemoveAt(0);
                }
                else break;
            }

            //start
            int i1 = 0;
            // Inserting at increasing indexes keeps the dictionary's enumeration order in the
            // menu.
            foreach (KeyValuePair<string, ScreenMode> kvp in Screen.screenModeList)
            {
                bool m_flagChecked = false;
                if(kvp.Value.name == Eye_Saver.Properties.Settings.Default.screenMode)
                {
                    m_flagChecked = true;
                }
                this.trayIconContextMenu1.Items.Insert(i1, new ToolStripMenuItem()
                {
                    Name = kvp.Value.name,
                    Text = kvp.Value.displayName,
                    Checked = m_flagChecked
                });
                i1++;
            }

            // Only the leading ToolStripMenuItem run, which is the mode items just inserted, gets
            // the handler; the loop ends at the first separator.
            for (int i2 = 0; i2 < trayIconContextMenu1.Items.Count; i2++)
            {
                ToolStripItem t = trayIconContextMenu1.Items[i2];
                if (t.GetType() == typeof(ToolStripMenuItem))
                {
                    t.Click += new EventHandler(SwitchScreenMode_Click);
                }
                else break;
            }
        }


        /// <summary>
        /// The break counter keeps running while the session is locked. On unlock, if the cycle is
        /// in the DecodedText127 phase, BreakTimerRestart resets the counter to 0, so the next
        /// break is a full interval away. During a break or a DecodedText164 pause, the cycle is
        /// left alone.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            switch (e.Reason)
            {
                case SessionSwitchReason.SessionLock:
                    flag_SessionLock = true;
                    break;
                case SessionSwitchReason.SessionUnlock:
                    flag_SessionLock = false;
                    if(breakReminderMode == StringTable.DecodedText127())
                        BreakTimerRestart();
                    break;
            }
        }


        /// <summary>
        /// Writes one line per running process, with the name and Id joined by StringTable text, to
        /// the file named by StringTable.DecodedText155. StreamWriter's default mode replaces any
        /// existing content.
        /// </summary>
        private void ProcessList()
        {
            System.Diagnostics.Process[] processlist = System.Diagnostics.Process.GetProcesses();
            string filename = StringTable.DecodedText155();
            using (System.IO.StreamWriter file = new System.IO.StreamWriter(filename))
            {
                foreach (System.Diagnostics.Process process in processlist)
                {
                    file.WriteLine(StringTable.DecodedText156() + process.ProcessName + StringTable.DecodedText157() + process.Id);
                }
            }
        }

        /**
         *  here we have  main timer that will change gamma ramp every... sec.
         */
        private void keepGammaRamp(object myObject, EventArgs myEventArgs)
        {
            // The update countdown shares this timer; GammaRamp.KeepIt runs on every tick whether
            // or not a check happens.
            checkForUpdates_counter--;
            if (checkForUpdates_counter <= 0)
            {
                Server.CheckForUpdates();
                checkForUpdates_counter = 8640; // 8640 ticks of 5 secs = 12 hours interval
            }
            GammaRamp.KeepIt();
        }


        /**
         *  Main Window close event
         */

        void Window_Closing(object sender, CancelEventArgs e)
        {
            // Any answer other than Yes cancels the close; on Yes the tray icon is hidden so it
            // does not linger after the window goes.
            MessageBoxResult dialogResult = System.Windows.MessageBox.Show(Eye_Saver.Properties.Resources.ConfirmExitTheProgram, StringTable.DecodedText46(), MessageBoxButton.YesNo);
            if (dialogResult != MessageBoxResult.Yes)
            {
                e.Cancel = true;
            } else notifyIcon1.Visible=false;
        }


        /// <summary>
        /// Restores the window from the tray. Setting flag_skipNotifyIconBalloon makes the next
        /// minimize hide the window without a balloon; later minimizes show it again.
        /// </summary>
        public void ShowMainWindow()
        {
            Show();
            WindowState = WindowState.Normal;
            Activate();
            ShowInTaskbar = true;
            flag_skipNotifyIconBalloon = true;
        }



        /// <summary>
        /// The autostart question is asked on every start while autostart is off. The registry
        /// default value is written only when the key already exists under HKEY_CURRENT_USER,
        /// because OpenSubKey returns null for a missing key and nothing is created.
        /// </summary>
        private void InitSetup()
        {
            //Creating settings folder if not exists
            Directory.CreateDirectory(Common.userSettingsDir);

            //Recreate screen mode list file if not exists
            Screen.CheckScreenModesSettingsFile();


            //set autostart.
            if (!AutoStart.isAutoStartEnabled())
            {
                MessageBoxResult dialogResult = System.Windows.MessageBox.Show(StringTable.DecodedText158(), StringTable.DecodedText46(), MessageBoxButton.YesNo);
                if (dialogResult == MessageBoxResult.Yes)
                    AutoStart.Enable();
            }


            //register file handler for shell extention
            RegistryKey rkExtention = Registry.CurrentUser.OpenSubKey(StringTable.DecodedText159(), RegistryKeyPermissionCheck.ReadWriteSubTree);
            if (rkExtention != null)
            {
                rkExtention.SetValue(null, StringTable.DecodedText15()); //set friendly name
                rkExtention.Close();
            }
        }


        /// <summary>
        /// Defaults to a 3000 ms timeout with the information icon; the break reminder passes 10000
        /// ms and a warning icon instead.
        /// </summary>
        public void ShowBalloon(string aTitle, string aText, int aTime=3000, ToolTipIcon aIcon = System.Windows.Forms.ToolTipIcon.Info)
        {
            notifyIcon1.BalloonTipIcon = aIcon;
            notifyIcon1.BalloonTipText = aText;
            notifyIcon1.BalloonTipTitle = aTitle;
            notifyIcon1.ShowBalloonTip(aTime);
        }


        /**
         *  Take full-size snapshot of the screen
         */
        private void TakeSnapshot()
        {

            // Uses the primary screen's bounds only, and the copy starts at the desktop origin, so
            // other monitors are not captured.
            double screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            using (Bitmap bmp = new Bitmap((int)screenWidth, (int)screenHeight))
            {
                using (Graphics gfx = Graphics.FromImage(bmp))
                {
                    string fileName = StringTable.DecodedText160() + System.DateTime.Now.ToString(StringTable.DecodedText161()) + StringTable.DecodedText162();
                    gfx.CopyFromScreen(0, 0, 0, 0, bmp.Size);
                    string hash;
                    using (var crypt = new System.Security.Cryptography.SHA1CryptoServiceProvider())
                    {
                        ImageConverter converter = new ImageConverter();
                        // ImageConverter turns the bitmap into image bytes, and the SHA-1 hash of
                        // those bytes is shown base64-encoded in a message box.
                        byte[] file = (byte[])converter.ConvertTo(bmp, typeof(byte[]));
                        hash = Convert.ToBase64String(crypt.ComputeHash(file));
                        System.Windows.MessageBox.Show(hash);
                    }
                }
            }
        }



        /// <summary>
        /// Advances the break cycle by one second. The settings are in minutes and are converted to
        /// seconds on every tick, so edits take effect at once. With a 20 minute interval and a 5
        /// minute break, the counter runs from 0 to 1199 in the DecodedText127 phase. At 1200 the
        /// DecodedText166 phase begins, the counter resets to 0 and the notification shows. At 300
        /// the cycle returns to DecodedText127 with the counter at 0.
        /// </summary>
        private void OnBreakTimerTick(object myObject, EventArgs myEventArgs)
        {
            int _breakDuration = Eye_Saver.Properties.Settings.Default.breakDuration * 60;
            int _intervalBtwBreaks = Eye_Saver.Properties.Settings.Default.intervalBtwBreaks * 60;

            //breaks are paused while the counter is negative
            if (myTimer2_breakReminder_counter < 0)
            {
                breakTimerMode.Content = StringTable.DecodedText163();
                breakTimerMode.Foreground = new SolidColorBrush(System.Windows.Media.Colors.OrangeRed);
            }
            else if (breakReminderMode == StringTable.DecodedText164() && myTimer2_breakReminder_counter == 0)
            {
                breakReminderMode = StringTable.DecodedText127();
                breakTimerMode.Content = StringTable.DecodedText165();
                breakTimerMode.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Green);
            }
            // just do nothing
            else if (breakReminderMode == StringTable.DecodedText127() && myTimer2_breakReminder_counter < _intervalBtwBreaks)
            {
                breakTimerMode.Content = StringTable.DecodedText165();
                breakTimerMode.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Green);
            }
            else if (breakReminderMode == StringTable.DecodedText127() && myTimer2_breakReminder_counter == _intervalBtwBreaks)
            {
                breakReminderMode = StringTable.DecodedText166();
                breakTimerMode.Content = StringTable.DecodedText167();
                breakTimerMode.Foreground = new SolidColorBrush(System.Windows.Media.Colors.OrangeRed);
                // Reset before the notification so the break phase counts from 0; the increment
                // below makes the counter 1 by the next tick.
                myTimer2_breakReminder_counter = 0;
                ShowBreakNotification_Start();
            }
            else if (breakReminderMode == StringTable.DecodedText166() && myTimer2_breakReminder_counter < _breakDuration)
            {
                breakTimerMode.Content = StringTable.DecodedText167(); ;
                breakTimerMode.Foreground = new SolidColorBrush(System.Windows.Media.Colors.OrangeRed);
            }
            else if (breakReminderMode == StringTable.DecodedText166() && myTimer2_breakReminder_counter == _breakDuration)
            {
                // Returning here skips the display update and the increment. The counter therefore
                // stays equal to the break length, and this branch is retried every second until
                // flag_isBreakPopupWindowShown is false.
                if (flag_isBreakPopupWindowShown)
                    return; //if break window is visible yet, wait until user will close it.
                breakReminderMode = StringTable.DecodedText127();
                breakTimerMode.Content = StringTable.DecodedText165();
                breakTimerMode.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Green);
                myTimer2_breakReminder_counter = 0;
                ShowBreakNotification_End();
            }

            // A negative counter gives a negative TimeSpan; the StringTable.DecodedText76 prefix
            // is added only in that case.
            TimeSpan t = TimeSpan.FromSeconds(myTimer2_breakReminder_counter);
            if (myTimer2_breakReminder_counter < 0)
                   this.textBlock_Timer.Text = StringTable.DecodedText76() + t.ToString(StringTable.DecodedText168()); //inverted timer shows negative days when more than 24 hours has passed
            else
                this.textBlock_Timer.Text = t.ToString(StringTable.DecodedText168()); 


            // Reached on every tick except the early return above, including ticks that changed
            // phase.
            myTimer2_breakReminder_counter++;
        }

        
        /// <summary>
        /// Forces a break. BreakTimerRestart puts the cycle in the DecodedText127 phase, then the
        /// counter is set to the interval in seconds, for example 1200 for 20 minutes, so the next
        /// tick starts the break. If isBreakTimerEnabled is false, the timer stays stopped and no
        /// break starts.
        /// </summary>
        private void TakeaBreakNow()
        {
            //Turn the break timer on if it's off
            BreakTimerRestart();
            myTimer2_breakReminder_counter = Eye_Saver.Properties.Settings.Default.intervalBtwBreaks * 60;
        }
        private void TakeaBreakNow_Click(object sender, System.EventArgs e)
        {
            TakeaBreakNow();
        }

        /// <summary>
        /// Does nothing if breaks are disabled in settings or the timer is already running, so
        /// callers wanting a fresh cycle use BreakTimerRestart, which stops the timer first.
        /// </summary>
        private void BreakTimerStart()
        {
            if (Eye_Saver.Properties.Settings.Default.isBreakTimerEnabled == true && myTimer2_breakReminder.IsEnabled == false)
            {
                myTimer2_breakReminder_counter = 0; //reset timer, because it can be effected when we have changed _breakDuration value in the middle of break. 
                myTimer2_breakReminder.Start(); //Starting Break Reminder Timer
                breakReminderMode = StringTable.DecodedText127();
                breakTimerMode.Content = StringTable.DecodedText165();
                breakTimerMode.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Green);
            }
        }
        /// <summary>
        /// Leaves the counter and breakReminderMode as they are; only BreakTimerStart resets them.
        /// </summary>
        private void BreakTimerStop()
        {
            //Stopping Break Reminder Timer
            myTimer2_breakReminder.Stop();

            textBlock_Timer.Text = StringTable.DecodedText169();
            breakTimerMode.Content = StringTable.DecodedText170();
            breakTimerMode.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red); ;
        }
        /// <summary>
        /// When breaks are enabled, stop followed by start returns the counter to 0 in the
        /// DecodedText127 phase; when they are disabled, the timer is left stopped.
        /// </summary>
        public void BreakTimerRestart()
        {
            BreakTimerStop();
            BreakTimerStart();
        }


        /// <summary>
        /// notificationType holds a radio button Name: one value opens the popup window, another
        /// shows a 10 second warning balloon, and any other value shows nothing here.
        /// </summary>
        private void ShowBreakNotification_Start()
        {
            if (!flag_SessionLock) //do not show notifications if a computer is locked
            {
                if (Eye_Saver.Properties.Settings.Default.notificationType == StringTable.DecodedText171())
                    ShowBreakPopupWindow();
                else if (Eye_Saver.Properties.Settings.Default.notificationType == StringTable.DecodedText172())
                    ShowBalloon(Common.appName, StringTable.DecodedText173() + Eye_Saver.Properties.Settings.Default.breakDuration + StringTable.DecodedText3(), 10000, ToolTipIcon.Warning);
            }
        }
        private void ShowBreakNotification_End()
        {
            //No end notifications for now.
        }
        /// <summary>
        /// Shows a non-modal popup owned by this window, so it is minimized and closed along with
        /// its owner; Topmost is set after Show.
        /// </summary>
        private void ShowBreakPopupWindow()
        {
            //If the window is already shown, there is no need to show it again
            if (flag_isBreakPopupWindowShown)
                return;

            breakPopupWindow = new BreakPopup();
            breakPopupWindow.Owner = this;
            breakPopupWindow.textbox_Message.Text = StringTable.DecodedText174() + Eye_Saver.Properties.Settings.Default.breakDuration + StringTable.DecodedText3();
            breakPopupWindow.Show();
            breakPopupWindow.Topmost = true;
            breakPopupWindow.Activate();
        }

        /// <summary>
        /// Postpones a break by aDelaySeconds. Below the interval, the counter is set so that
        /// exactly aDelaySeconds remain: with a 1200 s interval and a 300 s delay, it becomes 900.
        /// A delay of one interval or more just restarts the cycle, so the next break comes after
        /// one interval.
        /// </summary>
        public void DelayBreak(int aDelaySeconds)
        {
            int _intervalBtwBreaks = Eye_Saver.Properties.Settings.Default.intervalBtwBreaks * 60;
            if (aDelaySeconds < _intervalBtwBreaks)
            {
                BreakTimerRestart();
                myTimer2_breakReminder_counter = _intervalBtwBreaks - aDelaySeconds;
            }
            else
            {
                BreakTimerRestart();
            }
        }

        /// <summary>
        /// Pauses only when the pause is longer than the interval, by setting a negative counter of
        /// interval minus pause and the DecodedText164 phase. OnBreakTimerTick counts up to 0 and
        /// then adds one interval, so the break comes after exactly aPauseSeconds. A pause no
        /// longer than the interval, including the 0 used to cancel, just restarts the cycle, which
        /// already puts the next break at least that far away.
        /// </summary>
        private void PauseBreaksForaWhile(int aPauseSeconds)
        {
            int _intervalBtwBreaks = Eye_Saver.Properties.Settings.Default.intervalBtwBreaks * 60;
            if (aPauseSeconds > _intervalBtwBreaks)
            {
                myTimer2_breakReminder_counter = _intervalBtwBreaks - aPauseSeconds; //we need negative value to pause break
                breakReminderMode = StringTable.DecodedText164();
                breakTimerMode.Content = StringTable.DecodedText163();
                breakTimerMode.Foreground = new SolidColorBrush(System.Windows.Media.Colors.OrangeRed);
            }
            else
            {
                BreakTimerRestart();
            }
        }


        /// <summary>
        /// Clicking the checked sub-item clears all checks and cancels the pause through
        /// PauseBreaksForaWhile(0). Clicking another sub-item clears the rest, checks it and its
        /// parent, and pauses for its minutes times 60. The Name must have a number after index 14,
        /// or Substring or Convert.ToInt32 throws.
        /// </summary>
        private void PauseBreaksFor_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;

            string _valueString = item.Name.Substring(14);
            if (item.Checked == true)
            {
                menuItemPauseBreaks.Checked = false;
                // Cast<ToolStripMenuItem> succeeds because every drop-down entry added in
                // LoadTrayIconMenu is a ToolStripMenuItem.
                foreach (ToolStripMenuItem m in menuItemPauseBreaks.DropDownItems.Cast<ToolStripMenuItem>().ToList())
                    m.Checked = false;
                PauseBreaksForaWhile(0);
            }
            else
            {
                menuItemPauseBreaks.Checked = true;
                foreach (ToolStripMenuItem m in menuItemPauseBreaks.DropDownItems.Cast<ToolStripMenuItem>().ToList())
                    m.Checked = false;
                item.Checked = true;
                PauseBreaksForaWhile(Convert.ToInt32(_valueString) * 60);
            }
        }


        /// <summary>
        /// Mode items carry the mode name in Name; Screen.Set applies it, and the combo box
        /// selection is set to that same string.
        /// </summary>
        private void SwitchScreenMode_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            comboBox_ScreenMode.SelectedItem = item.Name; ;
            Screen.Set(item.Name);
        }

        /// <summary>
        /// Acts only while the parent item is checked, meaning a pause was chosen from the submenu;
        /// it restarts the cycle and clears all pause checks.
        /// </summary>
        private void UnPauseBreaks_Click(object sender, System.EventArgs e)
        {
            if (menuItemPauseBreaks.Checked)
            {
                BreakTimerRestart();
                menuItemPauseBreaks.Checked = false;
                foreach (ToolStripMenuItem m in menuItemPauseBreaks.DropDownItems.Cast<ToolStripMenuItem>().ToList())
                    m.Checked = false;
            }
        }


        /// <summary>
        /// Called each time the tray menu opens. A running timer with a negative counter is a pause
        /// in progress, so the checks stay. A positive counter means no pause, so the checks are
        /// cleared. A stopped timer, or a counter of exactly 0 as right after a restart before its
        /// first tick, disables the submenu and clears its checks.
        /// </summary>
        private void SetMenuItemPauseBreaksAvailability()
        {
            if (myTimer2_breakReminder.IsEnabled && myTimer2_breakReminder_counter < 0)
            {
                menuItemPauseBreaks.Enabled = true;
            }
            else if (myTimer2_breakReminder.IsEnabled && myTimer2_breakReminder_counter > 0)
            {
                menuItemPauseBreaks.Enabled = true;
                menuItemPauseBreaks.Checked = false;
                foreach (ToolStripMenuItem m in menuItemPauseBreaks.DropDownItems.Cast<ToolStripMenuItem>().ToList())
                    m.Checked = false;
            }
            else
            {
                menuItemPauseBreaks.Checked = false;
                foreach (ToolStripMenuItem m in menuItemPauseBreaks.DropDownItems.Cast<ToolStripMenuItem>().ToList())
                    m.Checked = false;
                menuItemPauseBreaks.Enabled = false;
            }
        }




        private void trayIconContextMenu1_Opening(object sender, CancelEventArgs e)
        {
            LoadScreenModesToTrayMenu();
            SetMenuItemPauseBreaksAvailability();
        }




        // Minimize program
        void Window_SizeChanged(object sender, EventArgs e)
        {
            // When minimized, the window leaves the taskbar and hides into the tray. The balloon
            // shows unless flag_skipNotifyIconBalloon is set; in that case the flag is cleared, so
            // only this one minimize is silent.
            if (WindowState.Minimized == this.WindowState)
            {
                ShowInTaskbar = false;
                Hide();
                if(!flag_skipNotifyIconBalloon)
                    ShowBalloon(Common.appName, StringTable.DecodedText175(), 2000, ToolTipIcon.Info);
                else
                    flag_skipNotifyIconBalloon = false;
            }
        }


        /// <summary>
        /// Each slider and effect handler passes Screen.CustomizeCurrentMode a StringTable value
        /// that identifies the control that changed.
        /// </summary>
        private void sliderBrightness_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Screen.CustomizeCurrentMode(StringTable.DecodedText19());
        }
        private void sliderBluefilter_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Screen.CustomizeCurrentMode(StringTable.DecodedText23());
        }

        private void notifyIcon1_DoubleClick(object sender, EventArgs e)
        {
            this.ShowMainWindow();
        }
        private void ShowMenuItem_Click(object sender, System.EventArgs e)
        {
            this.ShowMainWindow();
        }
        private void ExitMenuItem_Click(object sender, System.EventArgs e)
        {
            Common.Exit();
        }


        /**
         * export gamma ramp, 
         * for testing purposes
         */
        private void btnExportGamma_Click(object sender, RoutedEventArgs e)
        {
            GammaRamp.Export();
        }
        private void btnShowGammeHash_click(object sender, RoutedEventArgs e)
        {
            textbox1.Text = GammaRamp.GetGammaHash();
        }



        /// <summary>
        /// Runs on every text change. Text that fails the StringTable.DecodedText176 pattern, or
        /// equals DecodedText177, is replaced by the saved breakDuration and a message is shown;
        /// assigning the text raises TextChanged again, which re-checks the saved value. Valid text
        /// is stored in minutes and the cycle restarts, so typing 5 gives a 300 second break.
        /// </summary>
        private void textbox_BreakDuration_TextChanged(object sender, TextChangedEventArgs e)
        {
            Regex re = new Regex(StringTable.DecodedText176());
            if ((!re.IsMatch(textbox_BreakDuration.Text)) || (textbox_BreakDuration.Text == StringTable.DecodedText177()))
            {
                textbox_BreakDuration.Text = Convert.ToString(Eye_Saver.Properties.Settings.Default.breakDuration);
                System.Windows.MessageBox.Show(StringTable.DecodedText178(), Common.appName);
                textbox_BreakDuration.SelectAll();
            }
            else
            {
                Eye_Saver.Properties.Settings.Default.breakDuration = Convert.ToInt32(textbox_BreakDuration.Text);
                BreakTimerRestart();
            }
        }

        /// <summary>
        /// Uses the same check as the break duration box. A valid value such as 25 becomes a 1500
        /// second interval, and BreakTimerRestart sets the counter to 0, so each accepted edit
        /// starts a fresh countdown.
        /// </summary>
        private void textbox_IntervalBtwBreaks_TextChanged(object sender, TextChangedEventArgs e)
        {
            Regex re = new Regex(StringTable.DecodedText176());
            if ((!re.IsMatch(textbox_IntervalBtwBreaks.Text)) || (textbox_IntervalBtwBreaks.Text == StringTable.DecodedText177()))
            {
                textbox_IntervalBtwBreaks.Text = Convert.ToString(Eye_Saver.Properties.Settings.Default.intervalBtwBreaks);
                System.Windows.MessageBox.Show(StringTable.DecodedText178(), Common.appName);
                textbox_IntervalBtwBreaks.SelectAll();
            }
            else
            {
                Eye_Saver.Properties.Settings.Default.intervalBtwBreaks = Convert.ToInt32(textbox_IntervalBtwBreaks.Text);
                BreakTimerRestart();
            }
        }

        /// <summary>
        /// Stores the checked button's Name as notificationType; LoadSavedSettings passes it to
        /// FindName, and ShowBreakNotification_Start compares against it.
        /// </summary>
        private void radioButton_Ntf_balloon_Checked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.RadioButton rb = e.Source as System.Windows.Controls.RadioButton;
            Eye_Saver.Properties.Settings.Default.notificationType = rb.Name;
        }

        private void radioButton_Ntf_showPictures_Checked(object sender, RoutedEventArgs e)
        {
            Eye_Saver.Properties.Settings.Default.notificationType = this.radioButton_Ntf_showPictures.Name;
        }

        private void radioButton_Ntf_popup_Checked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.RadioButton rb = e.Source as System.Windows.Controls.RadioButton;
            Eye_Saver.Properties.Settings.Default.notificationType = rb.Name;
        }


        /// <summary>
        /// AutoStart follows the checkbox, and a null IsChecked is treated as unchecked.
        /// </summary>
        private void CheckBox_Autostart_Click(object sender, RoutedEventArgs e)
        {
            if (this.CheckBox_Autostart.IsChecked == true)
                AutoStart.Enable();
            else
                AutoStart.Disable();
        }


        private void ResetBreakTimerBtn_Click(object sender, RoutedEventArgs e)
        {
            BreakTimerRestart();
        }

        /// <summary>
        /// Previews the notification by forcing a break. Any open popup is closed first because
        /// ShowBreakPopupWindow returns early while flag_isBreakPopupWindowShown is true.
        /// </summary>
        private void btnPreviewNtf_Click(object sender, RoutedEventArgs e)
        {
            if(this.flag_isBreakPopupWindowShown == true)
                this.breakPopupWindow.Close();
            TakeaBreakNow();
        }

        private void CheckBox_AutoUpdate_Click(object sender, RoutedEventArgs e)
        {
            Eye_Saver.Properties.Settings.Default.autoUpdate = (bool)this.CheckBox_AutoUpdate.IsChecked;
        }

        /// <summary>
        /// Unchecking stops the timer and leaves the counter as it is. Checking starts the timer
        /// only if isBreakTimerEnabled is already true in settings; this handler does not set it.
        /// </summary>
        private void checkBoxEnableBreakTimer_Click(object sender, RoutedEventArgs e)
        {
            if (this.checkBoxEnableBreakTimer.IsChecked == true)
                BreakTimerStart();
            else
                BreakTimerStop();
        }

        /// <summary>
        /// SelectedItem must be a KeyValuePair&lt;string, string&gt; from
        /// Screen.screenModeListView; its Key is the mode name passed to Screen.Set.
        /// </summary>
        private void comboBox_ScreenMode_DropDownClosed(object sender, EventArgs e)
        {
            Screen.Set(((KeyValuePair<string, string>)comboBox_ScreenMode.SelectedItem).Key);
        }

        private void checkbox_InvertEffect_Click(object sender, RoutedEventArgs e)
        {
            Screen.CustomizeCurrentMode(StringTable.DecodedText29());
        }
        private void checkbox_GrayscaleEffect_Click(object sender, RoutedEventArgs e)
        {
            Screen.CustomizeCurrentMode(StringTable.DecodedText27());
        }

        private void ResetScreenModeBtn_Click(object sender, RoutedEventArgs e)
        {
            Screen.ResetScreenModeSettings();
        }
    }
    
}
