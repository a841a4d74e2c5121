namespace Eye_Saver
{
    /// <summary>
    /// One screen mode as kept in the modes file: brightness in percent, blueFilter the percent of
    /// blue taken out.
    /// </summary>
    public class ScreenMode
    {
        public string name;
        public string displayName;
        public int brightness;
        public int blueFilter;
        public bool invert;
        public bool grayscale;
    }
}
