using UnityEngine;

/// <summary>
/// One row of the weekly ranking.
/// </summary>
public class WeeklyData : MonoBehaviour {
	public TextMesh textRank;
	public TextMesh textName;
	public TextMesh textScore;
	public TextMesh textReward;

	public void Set(int rank, string name, int score, int reward) {
		textRank.text = rank.ToString();
		textName.text = name;
		textScore.text = score.ToString();
		textReward.text = reward.ToString();
	}
}
