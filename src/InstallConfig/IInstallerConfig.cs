namespace IXVEVO.InstallConfig.CSI
{
    /// <summary>
    /// The communication object named in the installer configuration.
    /// </summary>
    public class CommunicationObjectInfo
    {
        public string ClassName { get; set; }
    }

    /// <summary>
    /// Installer configuration handed in by the caller of the library.
    /// </summary>
    public interface IInstallerConfig
    {
        CommunicationObjectInfo CommunicationObjectInfo { get; }
    }
}
