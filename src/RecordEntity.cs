/*
 * Fills one leaderboard row's texts and shows the highlight only on the player's own row.
 */
using UnityEngine;
using UnityEngine.UI;

// One row of the leaderboard.
public class RecordEntity : MonoBehaviour
{
	public Text rankText;
	public Text nameText;
	public Text scoreText;
	public GameObject highlight;

	// Rank -1 blanks the row.
	public void Init(int rank, string name, long score, bool isMe)
	{
		bool blank = rank == -1;
		rankText.text = blank ? "" : rank.ToString();
		nameText.text = blank ? "" : name;
		// N0 groups thousands and drops decimals, so 1234567 shows as 1,234,567 in an English
		// culture.
		scoreText.text = blank ? "" : score.ToString("N0");
		highlight.SetActive(!blank && isMe);
	}
}
