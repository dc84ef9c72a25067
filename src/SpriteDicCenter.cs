/*
 * Holds six SpriteReference assets, each loaded from Resources under TableViewImages the first
 * time its property is read, then cached in its field. GenerateSpriteDictionary runs once, right
 * after each load, so callers always get a prepared reference. Nothing is loaded until it is asked
 * for.
 */
using CalviNor;
using UnityEngine;

// Sprite Dic center for sharing sprite and decrease & centralize memory to loading from disk
public class SpriteDicCenter : Singleton<SpriteDicCenter>
{
	
	protected SpriteReference mCharacterShopSprites;
	protected SpriteReference mEncounterImages;
	protected SpriteReference mTaskImages;
	protected SpriteReference mAlbumArt;       //Needs its own file due to it's size.
	protected SpriteReference mGemViewImages;    //Needs its own file due to it's size.
	private SpriteReference mSocialImages;

	public SpriteReference CharacterShopSprites
	{
		get
		{
			// Later reads skip the load; if the asset is missing, the field stays null and the
			// following GenerateSpriteDictionary call throws.
			if (mCharacterShopSprites == null)
			{
				mCharacterShopSprites = Resources.Load<SpriteReference> ("TableViewImages/CharacterShopSprites");
				mCharacterShopSprites.GenerateSpriteDictionary ();
			}
			return mCharacterShopSprites;
		}
	}


	public SpriteReference EncounterImages
	{
		get
		{
			if (mEncounterImages == null)
			{
				mEncounterImages = Resources.Load<SpriteReference> ("TableViewImages/EncounterImages");
				mEncounterImages.GenerateSpriteDictionary ();
			}
			return mEncounterImages;
		}
	}

	public SpriteReference TaskImages
	{
		get
		{
			if (mTaskImages == null)
			{
				mTaskImages = Resources.Load<SpriteReference> ("TableViewImages/TaskImages");
				mTaskImages.GenerateSpriteDictionary ();
			}
			return mTaskImages;
		}
	}

	public SpriteReference AlbumArt
	{
		get
		{
			if (mAlbumArt == null)
			{
				mAlbumArt = Resources.Load<SpriteReference> ("TableViewImages/AlbumArt");
				mAlbumArt.GenerateSpriteDictionary ();
			}
			return mAlbumArt;
		}
	}

	public SpriteReference GemViewImages
	{
		get
		{
			if (mGemViewImages == null)
			{
				mGemViewImages = Resources.Load<SpriteReference> ("TableViewImages/GemViewImages");
				mGemViewImages.GenerateSpriteDictionary ();
			}
			return mGemViewImages;
		}
	}
	public SpriteReference SocialImages
	{
		get
		{
			if (mSocialImages == null)
			{
				mSocialImages = Resources.Load<SpriteReference> ("TableViewImages/SocialImages");
				mSocialImages.GenerateSpriteDictionary ();
			}
			return mSocialImages;
		}
	}
}
