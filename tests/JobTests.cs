using Xunit;

public class JobTests
{
	[Fact]
	public void Start_LoadsGameMainAndShowsTheHud()
	{
		string save = Game.NewSave();
		string output = Game.Run(save, "frames 5", "show", "quit");
		string screen = Game.LastScreen(output);
		Assert.Contains("scene GameMain", screen);
		Assert.Contains("text GamePoint: 0", screen);
		Assert.Contains("text Level: Lv1", screen);
		Assert.Contains("text Exp: 0/10", screen);
		Assert.Contains("text Count: 5", screen);
		Assert.Contains("text CollectionRate: 0.0%", screen);
		Assert.DoesNotContain("error", output);
	}
}
