using UnityEngine;

// Starts the game in this process, as the host does, in a fresh folder for its saved progress.
public sealed class GameFixture
{
    public GameFixture()
    {
        Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("ballrace").FullName);
        Program.Launch("default");
        Engine.Run(3f);
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}
