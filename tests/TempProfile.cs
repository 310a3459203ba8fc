using System;
using System.IO;
using AdultSlicer.Models;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AdultSlicer.Tests
{
    /// <summary>
    /// Points the application-data folder at a fresh temporary folder and makes the tables there,
    /// as the program does at start, so that no test touches a real profile.
    /// </summary>
    public abstract class TempProfile : IDisposable
    {
        protected readonly string Root = Directory.CreateTempSubdirectory("adultslicer-test").FullName;

        protected TempProfile()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            new CreateDBFlash().CreateTblFilesList();
            new CreateDBFlash().CreateTblMovieListFlash();
        }

        public void Dispose()
        {
            SqliteConnection.ClearAllPools();
            Directory.Delete(Root, true);
        }
    }
}
