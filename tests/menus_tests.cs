using Xunit;

public class menus_tests
{
	[Fact]
	public void logo_screen_closes_the_landing_page_on_a_touch_and_loads_the_game_scene()
	{
		using (run game = new run())
		{
			string said = game.does("wait 1\ntap 320 480\nwait 1");
			Assert.Contains("bundlename: com.example.jelly.free", said);
			Assert.Contains("stop landing.", said);
			Assert.Contains("load game scene", said);
		}
	}
}
