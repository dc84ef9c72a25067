/*
 * Sets an Image to a random disk sprite, retrying until the pick differs from the current sprite.
 * RandomLastDiskIcon also rejects ChooseDiskIcon, which AssignChooseDiskIcon sets directly.
 */
using UnityEngine;
using UnityEngine.UI;


public class JukeBoxRandom : MonoBehaviour
{
	
	public Sprite[] DiskIconSprite;

	public Image DiskIconImage;
	
	public Sprite ChooseDiskIcon;


	public void RandomDiskIcon()
	{
		Sprite spriteTemp;
		while(true)
		{
			// With int bounds the upper value is excluded, so every array index is possible.
			int randomNumber = Random.Range(0, DiskIconSprite.Length);
			spriteTemp = DiskIconSprite[randomNumber];
			if(DiskIconImage.sprite != spriteTemp)
			{
				break;
			}
		}
		DiskIconImage.sprite = spriteTemp;
	}
	
	
	public void RandomLastDiskIcon()
	{
		Sprite spriteTemp;
		while(true)
		{
			int randomNumber = Random.Range(0, DiskIconSprite.Length);
			spriteTemp = DiskIconSprite[randomNumber];
			if(DiskIconImage.sprite != spriteTemp && spriteTemp != ChooseDiskIcon)
			{
				break;
			}
		}
		DiskIconImage.sprite = spriteTemp;
	}
	
	public void AssignChooseDiskIcon()
	{
		DiskIconImage.sprite = ChooseDiskIcon;
	}
}
