/*
 * Holds a retry policy made of a minimum attempt count and a timeout; Default is five attempts
 * within two seconds.
 */
using System;

namespace INPUT.Utilities
{
    public class RetryData
    {

        public int? MinAttempts { get; }

        public TimeSpan Timeout { get; }

        public RetryData(int minAttempts, TimeSpan timeout)
        {
            MinAttempts = minAttempts;
            Timeout = timeout;
        }

        public override string ToString()
        {

            // Default prints as MinAttempts=5,Timeout=00:00:02.
            return $"{(MinAttempts == null ? "" : $"MinAttempts={MinAttempts},")}Timeout={Timeout}";

        }

        public static RetryData Default { get; } = new RetryData(5, TimeSpan.FromSeconds(2));

    }

}
