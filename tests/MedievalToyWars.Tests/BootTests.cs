using peldador.MedievalToyWars.Store.Managers;
using UnityEngine;
using UnityPlayer;
using Xunit;

namespace MedievalToyWars.Tests
{
	public class BootTests
	{
		[Fact]
		public void BootStartsMainWhichLoadsSplashAndSurvivesIt()
		{
			EngineHost.Reset();
			SceneTable.Register();
			Application.LoadLevel(SceneTable.Boot);
			Assert.Equal("Boot", Application.loadedLevelName);
			Assert.NotNull(Object.FindObjectOfType<Main>());

			EngineHost.Frame();

			Assert.Equal("Splash", Application.loadedLevelName);
			Assert.NotNull(Object.FindObjectOfType<Main>());
			Assert.Equal(60, Application.targetFrameRate);
		}
	}
}
