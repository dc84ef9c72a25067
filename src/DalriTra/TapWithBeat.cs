/*
 * Scores screen taps by how evenly they follow a beat. OnScreenClicked times each tap against the
 * previous one while music plays. The first interval after a reset becomes the reference
 * beatInterval, and each later interval is divided by it and ranked through Ranks. A good rank
 * adds to the combo, recalculates the tap bonus and spawns effects. The worst rank, a too-fast
 * double tap or a song stop calls Miss, which records the best combo, stores the best combo and
 * interval per song in a file, and resets the streak. The Combo setter drives the dance level,
 * fireworks, cheering and the tutorial tap count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CalviNor;

namespace DalriTra
{
  public class TapWithBeat : MonoBehaviour
  {
    /// <summary>
    /// Assigned in Awake, so the most recently awakened instance is the one others reach.
    /// </summary>
    public static TapWithBeat instance;

    public float Speed = 0.1f;

    /// <summary>
    /// x = From, y = To
    /// </summary>
    public Vector2[] Ranks = new Vector2[]{
      new Vector2(.9f, 1.1f),     //Bollocks
      new Vector2(.75f, 1.25f),   //Rubbish
      new Vector2(.6f, 1.4f)    //Miss
    };

    private ushort combo;
    /// <summary>
    /// Combo value saved by Miss just before resetting, which Tap uses to decide whether a miss
    /// shows a rank image.
    /// </summary>
    private ushort prevCombo;

    [SerializeField] private Image comboImage;
    [SerializeField] private Text comboText;
    [SerializeField] private Animator comboAnimator;
    [SerializeField] private Text bonusText;
    [SerializeField] private Animator bonusAnimator;

    [SerializeField] private GameObject noteEffect;


    [SerializeField] private Sprite[] imageRanks;

    [SerializeField] private GameObject rankGameObject;
    [SerializeField] private Transform uiCanvas;

    private float lastBeat;//Input timing
    private float currentBeat;//Input timing
    private float currentInterval;//Interval between lastBeat & currentBeat
    private float beatInterval; //Interval between beats 60/tempo(잡아준 BPM을 초로 환산)
    public bool isMiss;
    private float guideInterval;

    private ushort MaxComboOfCurrentSong;
    private string CurrentSongName = string.Empty;

    [SerializeField] private GameObject tapWithBeatGuiding;

    public ushort Combo
    {
      get
      {
        return combo;
      }
      // Every assignment runs these effects, including the reset to 0 in Miss, which drops the
      // dance back to level 0.
      set
      {
        combo = value;
        if (combo > 10)
        {
          SpineAnimationController.Instance.Dance(2);
        }
        else if (combo > 2)
        {
          SpineAnimationController.Instance.Dance(1);
        }
        else
        {
          SpineAnimationController.Instance.Dance(0);
        }

        if (combo >= 20 && combo % 10 == 0)
        {
          // Fireworks fire at 20, 30, 40 and so on. At 60 the call is Shot(1, 5), and at 150 it is
          // Shot(3, 10) because count is capped at 10.
          int count = Mathf.Min(combo/10 - 1, 10);
          FireworkController.Instance.Shot((combo-20)/(10 * 4), count);
        }

        if (combo != 0 && combo % 100 == 0)
        {
          SoundManager.Instance.Play("cheering", false);
        }

        if (GameSave.IsTutorial && TapWithBeatTutorial.Instance != null)
        {
          TapWithBeatTutorial.Instance.SetTapCount(combo);
        }
      }
    }

    void OnEnable()
    {
      MusicPlayerNew.OnSongStop += OnSongStop;
    }
		public void StartTutorial()
    {
	    // Tutorial mode uses a fixed interval both for spawning guide objects and as the reference
	    // beatInterval. Miss keeps it in tutorial mode.
	    guideInterval = 0.46874997f;
	    InvokeRepeating("StartGuiding", 0, this.guideInterval);
	    beatInterval = guideInterval;
    }
	  public void StopTutorial()
    {
	    // beatInterval is left as it is.
	    guideInterval = 0;
	    CancelInvoke("StartGuiding");
    }
	  void OnSongStop()
    {
      // In the tutorial a finished song restarts from index 0 instead of breaking the combo.
      if (GameSave.IsTutorial)
      {
        MusicPlayerNew.Instance.Play(0);
      }
      else
      {
	      Miss();
      }
    }

    public void OnScreenClicked()
    {

	    // Taps are ignored unless the player exists, is enabled and is playing audio.
	    if (!MusicPlayerNew.Instance || !MusicPlayerNew.Instance.enabled || !MusicPlayerNew.Instance.audioIsPlaying())
      {
        return;
      }

      // Check tap is first
      if (currentBeat != 0)
      {
				currentBeat = Time.time;
				currentInterval = currentBeat - lastBeat;
				lastBeat = currentBeat;


				// Two taps 0.2 s apart or closer count as a miss.
				if (currentInterval <= 0.2f)
        {
        	Miss();
        }
        else
        {
	        // After a non-tutorial Miss, beatInterval is 0, so this tap only sets the new
	        // reference and scores nothing.
	        if (beatInterval == 0)
	        {
		        beatInterval = currentInterval;          
	        }
	        else
	        {
		                  float result = currentInterval/beatInterval;

		                  // Ratios up to 1.4 + 0.3 = 1.7 reach Tap. With a 0.5 s reference, a tap
		                  // after 0.55 s gives 1.1, which is rank 0. A tap after 0.8 s gives 1.6,
		                  // which Tap still ranks as the last index, a miss. After 0.9 s, 1.8
		                  // misses directly.
		                  if (result <= Ranks[Ranks.Length - 1].y + 0.3f)
		                  {
			                  Tap(result);
		                  }
		                  else
		                  {
			                  Miss();
		                  }
	        }
        }
      }
      else
      {
	      currentBeat = Time.time;
	      lastBeat = currentBeat;
      }
    }

    void Awake()
    {
      instance = this;
    }

    void StartGuiding()
    {
	    var guiding = ReuseableObjectManager.Instantiate(tapWithBeatGuiding, Vector3.down * 3.2f, Quaternion.identity);
	    guiding.transform.parent = transform;
		guiding.transform.localScale = Vector3.one;
	}

    /// <summary>
    /// Returns the first range containing x and falls back to the last index. A ratio of 0.8 gives
    /// 1, and 0.7 fails the first two ranges and gives 2.
    /// </summary>
    private int GetResult(float x)
    {
      for (int i = 0; i < Ranks.Length; i++)
      {
        if (x >= Ranks[i].x && x <= Ranks[i].y)
        {
          return i;
        }
      }
      return Ranks.Length - 1;
    }
    //counting observe finger tap
    private void Tap(float result)
    {
      var rank = GetResult(result);
	  if (rank != Ranks.Length - 1)
	  {
		  var addAmount = 1;
		  // An active gyroscope bonus adds 2 instead of 1 and plays extra sound and sky effects.
		  if (GyroscopeTapBonus.Instance.HasBonus())
		  {
			  addAmount = 2;

			  SoundManager.Instance.Play("tapC");

			  PlanetStyleController.Instance.StartGyroscopeSkyEffect();
		  }

		  AddCombo(amount: addAmount);

        float[] rateOfCombo = new float[]{
            0.5f,	//1~10
            0.6f,	//11~50
            0.7f,	//51~100
            0.8f,	//101~200
	        0.85f,	//201~500
	        1.0f	//501~999999999
        };

		  // Each later threshold overwrites the previous result, so the exponent grows with the
		  // combo. For example, combo 60 gives 60^0.7 ≈ 17.6, and Mathf.Max keeps the bonus at
		  // least 1.
		  DataCenter.Instance.ComboTapBonus = Mathf.Max(1f, Mathf.Pow(combo, rateOfCombo[0]));
        if (combo > 10) {
          DataCenter.Instance.ComboTapBonus = Mathf.Max(1f, Mathf.Pow(combo, rateOfCombo[1]));
        }
        if (combo > 50) {
          DataCenter.Instance.ComboTapBonus = Mathf.Max(1f, Mathf.Pow(combo, rateOfCombo[2]));
        }
        if (combo > 100) {
          DataCenter.Instance.ComboTapBonus = Mathf.Max(1f, Mathf.Pow(combo, rateOfCombo[3]));
        }
	      if (combo > 200)
	      {
		      DataCenter.Instance.ComboTapBonus = Mathf.Max(1f, Mathf.Pow(combo, rateOfCombo[4]));
	      }
	      if (combo > 500)
	      {
		      DataCenter.Instance.ComboTapBonus = Mathf.Max(1f, Mathf.Pow(combo, rateOfCombo[5]));
	      }

	      if (combo >= 2)
	      {
		      // The note effect is pooled and parented to the main camera. Its Animator level goes
		      // 0, 1, 2 at combos of 2, 10 and 20.
		      var obj = ReuseableObjectManager.Instantiate(noteEffect, Vector3.down * 6.31f, Quaternion.identity);
		      obj.SetActive(true);
		      obj.transform.parent = Camera.main.transform;
		      obj.transform.localScale = Vector3.one;

		      if (combo >= 20)
		      {
			      obj.GetComponent<Animator>().SetInteger("LV", 2);
		      }
		      else if (combo >= 10)
		      {
			      obj.GetComponent<Animator>().SetInteger("LV", 1);
		      }
		      else if (combo >= 2)
		      {
			      obj.GetComponent<Animator>().SetInteger("LV", 0);
		      }
			 
	      }
	  }
	  else
	  {
			// The worst rank resets the gyroscope velocity as well as the combo.
			GyroscopeTapBonus.Instance.ResetVelocity();
			Miss();
	  }

	  // Miss has just stored the broken combo in prevCombo, so a miss shows its rank image only
	  // when it ends a streak of at least 2.
	  if (rank == Ranks.Length - 1 && prevCombo < 2)
	  {
		  return;
	  }

	  var rankObject = ReuseableObjectManager.Instantiate(rankGameObject, Vector3.zero, Quaternion.identity);

	  rankObject.GetComponent<Image>().sprite = imageRanks[rank];
	  rankObject.SetActive(true);
	  rankObject.transform.SetParent(uiCanvas);

	  var rt = rankObject.GetComponent<RectTransform>();
	  // Size and position are zeroed before SetNativeSize resizes the image to its sprite.
	  rt.sizeDelta = Vector2.zero;
	  rt.anchoredPosition = Vector2.zero;
	  rt.position = Vector2.right * -0.1f;
	  rankObject.GetComponent<Image>().SetNativeSize();
    }

    //Combo increase
    private void AddCombo(int amount = 1)
    {
	    // The sum is taken as int and capped at 9999 before the ushort cast.
	    Combo = (ushort)Mathf.Min(Combo + amount, 9999);
      if (Combo > 1) {
        comboText.text = combo.ToString();
        bonusText.text = (DataCenter.Instance.ComboTapBonus).ToString("#");
        
        var CurrentHash = comboAnimator.GetCurrentAnimatorStateInfo(0).nameHash;
        // If the combo animator is already in Play, Idle or Update, it restarts at Update.
        // Otherwise it starts from Play, and the bonus animator follows the same choice.
        if(CurrentHash == NAMEHASH_COMBO_PLAY || CurrentHash == NAMEHASH_COMBO_IDLE || CurrentHash == NAMEHASH_COMBO_UPDATE) {
          comboAnimator.Play("Update");
	        bonusAnimator.Play("Update");

        } else {
          comboAnimator.Play("Play");
	        bonusAnimator.Play("Play");	        
        }
      }
    }

    /// <summary>
    /// These hashes use layer-qualified "Base." names to match the animator state's nameHash.
    /// </summary>
    private int NAMEHASH_COMBO_PLAY = Animator.StringToHash("Base.Play");
    private int NAMEHASH_COMBO_IDLE = Animator.StringToHash("Base.Idle");
    private int NAMEHASH_COMBO_UPDATE = Animator.StringToHash("Base.Update");

    //Combo reset
    public void Miss()
    {
      int currentMaxCombo = GameSave.MaxCombo;
      GameSave.MaxCombo = Mathf.Max(GameSave.MaxCombo, combo);
      // A new personal best of 100 or more prepares localized share text and shows the share
      // button.
      if(GameSave.MaxCombo > currentMaxCombo && GameSave.MaxCombo >= 100) {
        SocialNetworkWrapper.Instance.PrepareTextForSharing(String.Format(Localization.Get("txt_moment_combo_message"), GameSave.MaxCombo), String.Format(Localization.Get("txt_moment_combo"), GameSave.MaxCombo));
        GameStartController.Instance.ToggleSocialSharingButton(true);
      }
      // Only broken streaks above 1 are saved, together with the reference interval they were
      // played at.
      if (Combo > 1)
      {
        UpdateTapWithBeatInterval(MusicPlayerNew.Instance.CurrentSong, Combo, beatInterval);
        isMiss = true;
      }
      if (!GameSave.IsTutorial)
      {
        beatInterval = 0;
      }
      prevCombo = Combo;
      Combo = 0;

      // Pooled note effects are flushed by the prefab's name.
      DataCenter.Instance.ComboTapBonus = 1;

      ReuseableObjectManager.Flush(noteEffect.name);
    }

    /// <summary>
    /// The per-song best is kept in memory and reset when the song name changes, so the file is
    /// touched only when that best is beaten. Files are named "&lt;id&gt;_TWBF", or
    /// "default_song_&lt;name&gt;_TWBF" when the id is 0, and hold "combo,interval". A stored
    /// "35,0.5" is replaced by "40,0.48" when a 40 combo breaks at 0.48 s.
    /// </summary>
    private void UpdateTapWithBeatInterval(Song song, ushort combo, float interval)
    {
      if (song == null)
      {
        return;
      }
      if (CurrentSongName != song.name)
      {
        CurrentSongName = song.name;
        MaxComboOfCurrentSong = 0;
      }

      if (combo > MaxComboOfCurrentSong)
      {
        MaxComboOfCurrentSong = combo;
        string result = string.Empty;

        string fileName;
        if (song.id == 0)
        {
          fileName = "default_song_" + song.name + "_TWBF";
        }
        else
        {
          fileName = song.id + "_TWBF";
        }
        if (FileManager.ReadTextFile(fileName, out result))
        {
            string[] parsedData = result.Split(',');
            Debug.Log("[UpdateTapWithBeatInterval]data:" + result + ", file name: " + fileName + ", max combo: " + parsedData[0] + ", frequency: " + parsedData[1]);

            ushort maxCombo = 0;
            // If parsing fails, maxCombo stays 0, so any combo overwrites the file.
            ushort.TryParse(parsedData[0], out maxCombo);
            if (maxCombo < combo)
            {
              result = combo + "," + interval;
              Debug.Log("[UpdateTapWithBeatInterval]update data:" + result + ", file name: " + fileName);
              FileManager.WriteTextFile(fileName, result);
            }
        }
        else
        {
          result = combo + "," + interval;
          Debug.Log("[UpdateTapWithBeatInterval]update data:" + result + ", file name: " + fileName);
          FileManager.WriteTextFile(fileName, result);
        }
      }

    }
  }
}
