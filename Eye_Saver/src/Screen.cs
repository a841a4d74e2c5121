using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using Localization;

namespace Eye_Saver
{
    class Screen
    {
        public static Dictionary<string, ScreenMode> screenModeList = new Dictionary<string, ScreenMode>();
        public static List<KeyValuePair<string, string>> screenModeListView = new List<KeyValuePair<string, string>>();

        private static string screenModesFile = Common.userSettingsDir + "\\screenModes.xml";
        private static XmlSerializer serializer = new XmlSerializer(typeof(List<ScreenMode>));

        // set while the controls are shown a mode, so that their change handlers don't customize it
        private static bool flag_isShowingMode = false;

        private static List<ScreenMode> DefaultScreenModes()
        {
            return new List<ScreenMode>()
            {
                new ScreenMode() { name = "default", displayName = "Default", brightness = 100, blueFilter = 0 },
                new ScreenMode() { name = "evening", displayName = "Evening", brightness = 90, blueFilter = 30 },
                new ScreenMode() { name = "night", displayName = "Night", brightness = 75, blueFilter = 60 }
            };
        }

        public static void CheckScreenModesSettingsFile()
        {
            if (!File.Exists(screenModesFile))
                SaveScreenModeList(DefaultScreenModes());
        }

        private static void SaveScreenModeList(List<ScreenMode> aScreenModes)
        {
            using (StreamWriter file = new StreamWriter(screenModesFile))
            {
                serializer.Serialize(file, aScreenModes);
            }
        }

        public static void LoadScreenModeList()
        {
            using (StreamReader file = new StreamReader(screenModesFile))
            {
                screenModeList = ((List<ScreenMode>)serializer.Deserialize(file)).ToDictionary(mode => mode.name);
            }
            screenModeListView = screenModeList.Values.Select(mode => new KeyValuePair<string, string>(mode.name, mode.displayName)).ToList();
        }

        /// <summary>
        /// Makes the named mode the current one; a name not in the list changes nothing.
        /// </summary>
        public static void Set(string name)
        {
            if (!screenModeList.ContainsKey(name))
                return;
            Properties.Settings.Default.screenMode = name;
            ShowAndApply(screenModeList[name]);
        }

        private static void ShowAndApply(ScreenMode mode)
        {
            MainWindow window = Common.MainWindow;

            flag_isShowingMode = true;
            window.comboBox_ScreenMode.SelectedItem = new KeyValuePair<string, string>(mode.name, mode.displayName);
            window.sliderBrightness.Value = mode.brightness;
            window.sliderBlueFilter.Value = mode.blueFilter;
            window.checkbox_GrayscaleEffect.IsChecked = mode.grayscale;
            window.checkbox_InvertEffect.IsChecked = mode.invert;
            flag_isShowingMode = false;

            window.brightnessValLabel.Content = mode.brightness + "%";
            window.colorTempValLabel.Content = mode.blueFilter + "%";

            // what white becomes
            WinApi.RAMP ramp = GammaRamp.GetRamp(mode);
            window.textBox_red.Text = Convert.ToString(ramp.Red[255] / 256);
            window.textBox_green.Text = Convert.ToString(ramp.Green[255] / 256);
            window.textBox_blue.Text = Convert.ToString(ramp.Blue[255] / 256);

            GammaRamp.Set(mode);
        }

        /// <summary>
        /// Copies the value of the control that the setting names into the current mode.
        /// </summary>
        public static void CustomizeCurrentMode(string setting)
        {
            if (flag_isShowingMode)
                return;
            MainWindow window = Common.MainWindow;
            ScreenMode mode = screenModeList[Properties.Settings.Default.screenMode];

            if (setting == StringTable.DecodedText19())
                mode.brightness = Convert.ToInt32(window.sliderBrightness.Value);
            else if (setting == StringTable.DecodedText23())
                mode.blueFilter = Convert.ToInt32(window.sliderBlueFilter.Value);
            else if (setting == StringTable.DecodedText27())
                mode.grayscale = window.checkbox_GrayscaleEffect.IsChecked == true;
            else if (setting == StringTable.DecodedText29())
                mode.invert = window.checkbox_InvertEffect.IsChecked == true;

            SaveScreenModeList(screenModeList.Values.ToList());
            ShowAndApply(mode);
        }

        /// <summary>
        /// The current mode takes its default values back; a mode that is not among the defaults
        /// is left alone.
        /// </summary>
        public static void ResetScreenModeSettings()
        {
            string name = Properties.Settings.Default.screenMode;
            ScreenMode defaultMode = DefaultScreenModes().Find(mode => mode.name == name);
            if (defaultMode == null)
                return;

            ScreenMode currentMode = screenModeList[name];
            currentMode.brightness = defaultMode.brightness;
            currentMode.blueFilter = defaultMode.blueFilter;
            currentMode.invert = defaultMode.invert;
            currentMode.grayscale = defaultMode.grayscale;

            SaveScreenModeList(screenModeList.Values.ToList());
            Set(name);
        }
    }
}
