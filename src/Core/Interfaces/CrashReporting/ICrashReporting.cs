/*
 * Takes an exception to report; FileCrashReporting writes each one to its own file.
 */
using System;

namespace ThreatProtectionService.Core.Interfaces.CrashReporting
{
    public interface ICrashReporting
    {
        void SendException(Exception exception);
    }
}
