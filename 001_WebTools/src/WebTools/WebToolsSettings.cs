using System;
using System.IO;
using System.Text.Json;

namespace WebTools;

/// <summary>
/// The program's settings, kept as a small JSON file in the user's application-data folder.
/// </summary>
public sealed class WebToolsSettings
{
    public DateTime LastUpdateCheck { get; set; }

    private static string FilePath => Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Web Tools", "settings.json");

    /// <summary>
    /// Defaults when the file is missing or unreadable.
    /// </summary>
    public static WebToolsSettings Load()
    {
        try
        {
            return JsonSerializer.Deserialize<WebToolsSettings>(File.ReadAllText(FilePath)) ?? new WebToolsSettings();
        }
        catch (Exception)
        {
            return new WebToolsSettings();
        }
    }

    public void Save()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(this));
    }
}
