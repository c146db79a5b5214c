using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Daltavik.Tests
{
	/// <summary>
	/// Rules that need no engine at run time.
	/// </summary>
	public class RulesTests
	{
		[Fact]
		public void TimeFormatsAndDifficultyBands()
		{
			Assert.Equal("02'05\"50", GameUtils.toTimeFormat(125.5f));
			Assert.Equal("001'05\"25", GameUtils.toTimeFormat3(65.25f));
			// A quest never cleared keeps best_time 1e9, shown as zero.
			Assert.Equal("00'00\"00", 1e9f.toTimeString());

			Assert.Equal(Difficulty.Normal, DifficultyHelper.GetDifficulty(8));
			Assert.Equal(Difficulty.Hard, DifficultyHelper.GetDifficulty(9));
			Assert.Equal(Difficulty.Hard, DifficultyHelper.GetDifficulty(16));
			Assert.Equal(Difficulty.Ex, DifficultyHelper.GetDifficulty(17));
		}
	}
}
