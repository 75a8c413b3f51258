using UnityEngine;
using Xunit;

public class SmokeTests : World {
	[Fact]
	public void AboutOpensAndReturns() {
		About about = Open<About>(UIManager.UISTATE.About);
		Engine.Run(2);
		Assert.False(UIManager.isClickButton);
		Press(about, "Return");
		Engine.Run(2);
		Assert.Equal(UIManager.UISTATE.MainMenu, manager.uiState);
		Assert.False(about);
	}
}
