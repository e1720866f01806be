using System.IO;
using Xunit;

// The engine stand-in is one static world, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Starts the game through the example host, as a player would.</summary>
    public static class Play
    {
        public static string NewSave()
        {
            return Directory.CreateTempSubdirectory("game-test").FullName;
        }

        /// <summary>The "Level" scene loaded from the save folder (a new one when none is given).</summary>
        public static Host Level(string save = null)
        {
            Host host = new Host(save ?? NewSave());
            host.Start("Level");
            return host;
        }

        /// <summary>Runs a command that must print nothing, errors included.</summary>
        public static void Run(Host host, string command)
        {
            Assert.Equal("", host.Do(command));
        }
    }
}
