/*
 * Plain record of a player's PlayFab id, score and building count, with an optional Facebook id.
 * The three-argument constructor leaves FacebookId null.
 */
using UnityEngine;

public class GameData
{
	public GameData()
	{}

	public GameData(string playFabId, int score, int buildings)
	{
		this.PlayFabId = playFabId;
		this.Score = score;
		this.Buildings = buildings;
	}

	public GameData(string playFabId, int score, int buildings, string facebookId)
	{
		this.PlayFabId = playFabId;
		this.Score = score;
		this.Buildings = buildings;
		this.FacebookId = facebookId;
	}

	public string PlayFabId { get; set; }
	public int Score { get; set; }
	public int Buildings { get; set; }
	public string FacebookId { get; set; }
}
