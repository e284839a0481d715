/*
 * Contract of a one-call Setup; IpcRouteLogger uses it to hook up logging of channel removals.
 */
namespace ThreatProtectionService.Api
{
    public interface IIpcRouteLogger
    {
        void Setup();
    }
}
