/*
 * Fixed integer codes for installation states, full or evaluation-based.
 */
namespace TaldaZo.MapDownloader.DesktopEdition
{
    internal enum InstallerStatus
    {
        NotInstalled = 0,
        Full = 1,
        Evaluation = 2,
        EvaluationExpired = 3,
    }
}
