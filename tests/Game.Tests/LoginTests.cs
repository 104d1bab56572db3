using EngineHost;
using Xunit;

public class LoginTests : GameTest
{
	[Fact]
	public void ConnectAndEnterTheGame()
	{
		string name = EnterGame();
		Assert.Equal("Index", Engine.ActiveScene);
		Assert.Equal(name, BaseData.Data.role.role_name);
	}
}
