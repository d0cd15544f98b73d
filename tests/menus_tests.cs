using Xunit;

public class menus_tests
{
	// The logo screen, its landing page closed by a touch, the game scene, the studio logo, then the start menu with its music.
	[Fact]
	public void start_reaches_the_start_menu()
	{
		using (run game = new run())
		{
			string said = game.does("wait 1\ntap 320 480\nwait 4\nscreen");
			Assert.Contains("stop landing.", said);
			Assert.Contains("load game scene", said);
			Assert.Contains("start splscr", said);
			Assert.Contains("button mf_playgame_shift \"Play\" active", said);
			Assert.Contains("button mf_options \"Help & options\" active", said);
			Assert.Contains("button mf_unlock \"Unlock full game\" active", said);
		}
	}
}
