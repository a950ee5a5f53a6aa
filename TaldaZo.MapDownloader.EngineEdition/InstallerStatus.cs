/*
 * Names full and evaluation run modes, including debug and expired states.
 */
namespace TaldaZo.MapDownloader.EngineEdition
{
    enum InstallerStatus
    {
        None,
        FullRun,
        FullDebug,
        FullLimitedDebug,
        EvalRun,
        EvalDebug,
        EvalExpired,
        EvalDebugNotInstall,
    }
}
