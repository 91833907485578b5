// Stand-in for the robot controller API and pendant SDK: the exceptions that the host raises.
using System;

namespace DRAVEVIO.Robotics
{
    /// <summary>An error reported by the host or the controller, with the method and class it came from.</summary>
    public class GeneralException : Exception
    {
        public GeneralException(string message, string method, string className, string details)
            : base(message) { Method = method; ClassName = className; Details = details; }

        public GeneralException(Exception inner, string method, string className, string message)
            : base(message, inner) { Method = method; ClassName = className; }

        public string Method { get; }
        public string ClassName { get; }
        public string Details { get; }

        /// <summary>The exception's type and where it was raised, e.g. "DRAVEVIO.Robotics.InternalException Task.CallRoutine".</summary>
        public string ExtendedErrorInformation
        {
            get { return string.Format("{0} {1}.{2} {3}", GetType().FullName, ClassName, Method, Details).Trim(); }
        }
    }

    /// <summary>An error inside the host itself.</summary>
    public class InternalException : GeneralException
    {
        public InternalException(string message, string method, string className, string details)
            : base(message, method, className, details) { }
    }
}
