/*
 * Defines three ordered severity levels numbered from 1 and a logging contract with one method per
 * level plus one for exceptions.
 */
namespace Elsavel
{
    using System;

    public enum Level
    {
        Info = 1,

        Warning = 2,

        Error = 3,
    }
    public interface ILog
    {
        void Debug(string message);

        void Info(string message);

        void Warn(string message);

        void Error(string message);

        void Exception(Exception ex, string message = "");
    }
}
