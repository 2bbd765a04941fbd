/*
 * Holds one achievement's state as plain public fields and can print it as a single line for
 * logging.
 */
namespace GooglePlayGames.BasicApi {
	public class Achievement {
		public string Id = string.Empty;
		public bool IsIncremental = false;
		public int CurrentSteps = 0;
		public int TotalSteps = 0;
		public string Description = string.Empty;
		public bool IsUnlocked = false;
		public bool IsRevealed = false;
		public string Name = string.Empty;

		/// <summary>
		/// Prints IsIncremental as INCREMENTAL or STANDARD and steps as current/total, such as
		/// steps=3/10.
		/// </summary>
		public override string ToString() {
			return string.Format("[Achievement] id={0}, name={1}, desc={2}, type={3}, " +
				" revealed={4}, unlocked={5}, steps={6}/{7}",
				Id,
				Name,
				Description,
				IsIncremental ? "INCREMENTAL" : "STANDARD",
				IsRevealed,
				IsUnlocked,
				CurrentSteps,
				TotalSteps);
		}
	}
}
