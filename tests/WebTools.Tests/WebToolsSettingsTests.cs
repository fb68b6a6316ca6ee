/*
 * Checks that WebToolsSettings keeps LastUpdateCheck across Save and Load, and that Load gives
 * default settings when the file is missing or is not valid JSON.
 */
using System;
using System.IO;
using Xunit;

namespace WebTools.Tests;

public class WebToolsSettingsTests
{
    [Fact]
    public void Settings_AreSavedAndLoadedBack_AndDefaultWhenMissingOrUnreadable()
    {
        // The application-data folder on Linux is $XDG_CONFIG_HOME.
        var folder = Directory.CreateTempSubdirectory().FullName;
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);

        // The temp folder is still empty, so nothing has been saved yet.
        Assert.Equal(default, WebToolsSettings.Load().LastUpdateCheck);

        var settings = WebToolsSettings.Load();
        settings.LastUpdateCheck = new DateTime(2026, 10, 15);
        settings.Save();
        Assert.Equal(new DateTime(2026, 10, 15), WebToolsSettings.Load().LastUpdateCheck);

        // A corrupted settings file must make Load fall back to defaults instead of throwing.
        File.WriteAllText(Path.Combine(folder, "Web Tools", "settings.json"), "{ not json");
        Assert.Equal(default, WebToolsSettings.Load().LastUpdateCheck);
    }
}
