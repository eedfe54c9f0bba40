/*
 * Ranks log severities in steps of 100, from Trace up to CriticalError.
 */
namespace Privifen.Library.Tools.Logging
{
    public enum ErrorLevel
    {
        Trace = 100,
        Information = 200,
        Warning = 300,
        SeriousWarning = 400,
        Error = 500,
        CriticalError = 600
    }
}
