using UnityEngine;
using Xunit;

public class JobTests : GameTest
{
	[Fact]
	public void TitleStartPushesTheGameScene()
	{
		Load("title");
		Assert.Contains("StartButton", Host.Look());
		Run("click StartButton");
		Assert.Equal("game", Application.loadedLevelName);
		Assert.NotNull(Object.FindObjectOfType<GameCore>());
	}
}
