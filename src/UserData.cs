/// <summary>
/// One player of the weekly tournament as the leaderboard server lists them.
/// </summary>
public class UserData {
	public int _id;
	public int score;
	public int lastScore;
	public string name;
	public int lastRank;
	public int rank;
	public int rewarded;
}
