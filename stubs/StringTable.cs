// Stand-in for the program's hidden strings, which are not decoded here.
// Each member that MainWindow calls returns its own name, e.g. DecodedText127() returns "DecodedText127".
// Where a hidden string carries a format, a pattern or a number, what depends on it does not work with this stand-in.

namespace Localization
{
    static class StringTable
    {
        public static string DecodedText3() { return "DecodedText3"; }
        public static string DecodedText15() { return "DecodedText15"; }
        public static string DecodedText19() { return "DecodedText19"; }
        public static string DecodedText23() { return "DecodedText23"; }
        public static string DecodedText27() { return "DecodedText27"; }
        public static string DecodedText29() { return "DecodedText29"; }
        public static string DecodedText46() { return "DecodedText46"; }
        public static string DecodedText76() { return "DecodedText76"; }
        public static string DecodedText127() { return "DecodedText127"; }
        public static string DecodedText128() { return "DecodedText128"; }
        public static string DecodedText129() { return "DecodedText129"; }
        public static string DecodedText130() { return "DecodedText130"; }
        public static string DecodedText131() { return "DecodedText131"; }
        public static string DecodedText132() { return "DecodedText132"; }
        public static string DecodedText133() { return "DecodedText133"; }
        public static string DecodedText134() { return "DecodedText134"; }
        public static string DecodedText135() { return "DecodedText135"; }
        public static string DecodedText136() { return "DecodedText136"; }
        public static string DecodedText137() { return "DecodedText137"; }
        public static string DecodedText138() { return "DecodedText138"; }
        public static string DecodedText139() { return "DecodedText139"; }
        public static string DecodedText140() { return "DecodedText140"; }
        public static string DecodedText141() { return "DecodedText141"; }
        public static string DecodedText142() { return "DecodedText142"; }
        public static string DecodedText143() { return "DecodedText143"; }
        public static string DecodedText144() { return "DecodedText144"; }
        public static string DecodedText145() { return "DecodedText145"; }
        public static string DecodedText146() { return "DecodedText146"; }
        public static string DecodedText147() { return "DecodedText147"; }
        public static string DecodedText148() { return "DecodedText148"; }
        public static string DecodedText149() { return "DecodedText149"; }
        public static string DecodedText150() { return "DecodedText150"; }
        public static string DecodedText151() { return "DecodedText151"; }
        public static string DecodedText152() { return "DecodedText152"; }
        public static string DecodedText153() { return "DecodedText153"; }
        public static string DecodedText154() { return "DecodedText154"; }
        public static string DecodedText155() { return "DecodedText155"; }
        public static string DecodedText156() { return "DecodedText156"; }
        public static string DecodedText157() { return "DecodedText157"; }
        public static string DecodedText158() { return "DecodedText158"; }
        public static string DecodedText159() { return "DecodedText159"; }
        public static string DecodedText160() { return "DecodedText160"; }
        public static string DecodedText161() { return "DecodedText161"; }
        public static string DecodedText162() { return "DecodedText162"; }
        public static string DecodedText163() { return "DecodedText163"; }
        public static string DecodedText164() { return "DecodedText164"; }
        public static string DecodedText165() { return "DecodedText165"; }
        public static string DecodedText166() { return "DecodedText166"; }
        public static string DecodedText167() { return "DecodedText167"; }
        public static string DecodedText168() { return "DecodedText168"; }
        public static string DecodedText169() { return "DecodedText169"; }
        public static string DecodedText170() { return "DecodedText170"; }
        public static string DecodedText171() { return "DecodedText171"; }
        public static string DecodedText172() { return "DecodedText172"; }
        public static string DecodedText173() { return "DecodedText173"; }
        public static string DecodedText174() { return "DecodedText174"; }
        public static string DecodedText175() { return "DecodedText175"; }
        public static string DecodedText176() { return "DecodedText176"; }
        public static string DecodedText177() { return "DecodedText177"; }
        public static string DecodedText178() { return "DecodedText178"; }
    }
}
