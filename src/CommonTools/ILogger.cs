namespace HP.CommonTools.CSI
{
    using System;

    /// <summary>
    /// Log categories, passed to the logger as integers.
    /// </summary>
    public static class LogCat
    {
        public const int Construction = 0;
        public const int DeviceCommunication = 1;
        public const int DATA_ACCESSOR = 2;
        public const int WIRELESS = 3;
        public const int INSTALLER_DM = 4;
        public const int INITIALIZATION = 5;
        public const int COMMUNICATION = 6;
    }

    /// <summary>
    /// Logger handed in by the caller of the library.
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// The category should be one of the LogCat constants. Being a plain int, it is not limited
        /// to them.
        /// </summary>
        void LogInfo(string message, int category);

        void LogError(string message, int category);

        void LogError(Exception exception, int category);
    }
}
