using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MedievalToyWars.Tests
{
	static class TestSetup
	{
		/// <summary>The engine's state is static: tests run one at a time, saving into a folder of their own.</summary>
		[ModuleInitializer]
		internal static void Initialize()
		{
			string folder = Path.Combine(Path.GetTempPath(), "MedievalToyWars.Tests", Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
		}
	}
}
