using System.Windows;
using Eye_Saver.Properties;
using Microsoft.Win32;

namespace Eye_Saver
{
    /// <summary>
    /// Values are the process exit status; callers may test them numerically.
    /// </summary>
    public enum ApplicationExitCode
    {
        /// <summary>
        /// Zero is the conventional success code.
        /// </summary>
        Success = 0,
        Failure = 1,
        CantWriteToApplicationLog = 2,
        CantPersistApplicationState = 3
    }
}
