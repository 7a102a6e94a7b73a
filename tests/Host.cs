using System.Diagnostics;
using System.Text.Json.Nodes;

// Runs the built host (example/) as a process in a folder of its own and returns what it printed.
public sealed class Host
{
    public string Dir { get; } = Directory.CreateTempSubdirectory("ballrace").FullName;

    public string Run(string commands, string channel = null)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = Dir,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        if (channel != null)
        {
            info.ArgumentList.Add(channel);
        }
        using Process process = Process.Start(info);
        Task<string> log = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        log.Wait();
        return output;
    }

    // Edits the saved player (PlayerPrefs' PlayerData) between two runs, as time passing would.
    public void EditSave(Action<JsonObject> edit)
    {
        string file = Path.Combine(Dir, "PersistentData", "PlayerPrefs.json");
        JsonObject prefs = JsonNode.Parse(File.ReadAllText(file)).AsObject();
        JsonObject player = JsonNode.Parse(prefs["PlayerData"].GetValue<string>()).AsObject();
        edit(player);
        prefs["PlayerData"] = player.ToJsonString();
        File.WriteAllText(file, prefs.ToJsonString());
    }

    public static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
}
