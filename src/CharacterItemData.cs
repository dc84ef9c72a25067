/*
 * Plain data for one shop character, filled from JSON by CustomizationController; ToString prints
 * every property on one line.
 */
using UnityEngine;
using CalviNor;

public class CharacterItemData {
	public int Id { get; set; }
	public string Name { get; set; }
	public string Icon { get; set; }
	public int Price { get; set; }
	public bool Purchasable { get; set; }

	public override string ToString ()
	{
		return string.Format ("[CharacterItemData: Id={0}, Name={1}, Icon={2}, Price={3}, Purchasable={4}]", Id, Name, Icon, Price, Purchasable);
	}
}
