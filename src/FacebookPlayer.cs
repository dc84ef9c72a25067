/*
 * Holds one Facebook user's id and name, which only the constructor or UpdateData can set, plus a
 * freely assigned profile sprite.
 */
using UnityEngine;

public class FacebookPlayer
{
	public FacebookPlayer()
	{
		
	}

	public FacebookPlayer(string id, string name)
	{
		UpdateData(id, name);
	}

	public string Id { get; protected set; }
	public string Name { get; protected set; }
	public Sprite ProfilePic { get; set; }

	public void UpdateData(string id, string name)
	{
		this.Id = id;
		this.Name = name;
	}
}
