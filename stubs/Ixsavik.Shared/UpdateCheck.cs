// Stand-in for UpdateCheck of Ixsavik.Shared, the maker's shared library, which can't be had here.
// The maker's update service can't be reached, so it never reports an update; it only hands today to
// the callback when no check happened today yet.
using System;
using System.Threading.Tasks;
using System.Windows;

namespace Ixsavik.Shared;

public static class UpdateCheck
{
    public static Task CheckAtStartupAsync(Window owner, string product, string currentVersion,
        DateTime? lastCheck, Action<DateTime> checkedOn)
    {
        if (lastCheck?.Date != DateTime.Today)
        {
            checkedOn(DateTime.Today);
        }
        return Task.CompletedTask;
    }
}
