// Stand-in for the host's framework: logging, handed on to log4net.
using System;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository;

namespace Fensanix.Foundation.Diagnostics
{
    /// <summary>
    /// A logger of the host's framework.
    /// </summary>
    public interface ILog
    {
        void Error(object message, Exception exception);
    } //interface

    /// <summary>
    /// Gives loggers and sets where they write.
    /// </summary>
    public static class LogProvider
    {
        public static ILog GetLogger(Type type)
        {
            return new Log(LogManager.GetLogger(type));
        }

        /// <summary>
        /// Adds an appender that writes to the console what is at the given level or above.
        /// </summary>
        public static void SetConsoleAppender(string level)
        {
            ILoggerRepository repository = LogManager.GetRepository(typeof(LogProvider).Assembly);
            ConsoleAppender appender = new ConsoleAppender
            {
                Layout = new PatternLayout("%level %logger - %message%newline"),
                Threshold = repository.LevelMap[level]
            };
            appender.ActivateOptions();
            BasicConfigurator.Configure(repository, appender);
        }

        private class Log : ILog
        {
            private readonly log4net.ILog m_log;

            public Log(log4net.ILog log)
            {
                m_log = log;
            }

            public void Error(object message, Exception exception)
            {
                m_log.Error(message, exception);
            }
        } //class
    } //class
} //namespace
