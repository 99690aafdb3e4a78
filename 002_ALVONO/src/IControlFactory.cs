using BackupClientEngineControlLib;

namespace ALVONO
{
    /// <summary>
    /// Creates the backup engine's control object for each call.
    /// </summary>
    public interface IControlFactory
    {
        IControl Create();
    }

    public class ControlFactory : IControlFactory
    {
        public IControl Create()
        {
            return new ControlClass();
        }
    }
}
