/*
 * Plays short sound effects and background music through AudioSources attached to the GameObject
 * that carries the scene's AudioListener. Effects rotate through a ring of maxSoundCount sources,
 * so a new effect reuses the oldest slot and cuts off whatever it was playing; music has one
 * separate source. Each named static wrapper passes one inspector-assigned clip of the single
 * instance to PlaySound. The play*Sound(gender) helpers pick a gender-specific clip when
 * Localization.isChinese is true and a neutral clip otherwise. Sound on/off, vibration and both
 * volumes are stored in PlayerPrefs and loaded in Awake, which must run before any wrapper is
 * called because the wrappers read instance and the sounds array.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Sounds manager.
/// </summary>
public class SoundsManager : MonoBehaviour
{

	/// <summary>
	/// Ring of effect sources whose length is set in Awake from maxSoundCount; PlaySound creates
	/// each slot on first use and picks it by soundsStep.
	/// </summary>
	private static AudioSource[] sounds; 
	private static SoundsManager _instance;
	
	private static readonly Dictionary<SoundsName,AudioSource> audios = new Dictionary<SoundsName,AudioSource> ();

	public static float _soundvol = 1.0f;
	public static float _musicvol = 1.0f;
	
	/// <summary>
	/// When this is not MUTE and has no entry in audios, setMusicVolume replays it looped.
	/// </summary>
	private static SoundsName lastMusic = SoundsName.MUTE;

	private static AudioSource hallbg;
	
	private static AudioSource soundsource;
	private static AudioSource musicsource;
	private static AudioListener mListener;
	/// <summary>
	/// Index of the slot in sounds that the next effect will use; it wraps back to 0 after
	/// maxSoundCount effects.
	/// </summary>
	private static int soundsStep = 0;

	//===============sounds==========================
	public AudioClip allin_f;
	public AudioClip allin_m;

	public AudioClip call_f;
	public AudioClip call_m;

	public AudioClip check_f;
	public AudioClip check_m;

	public AudioClip fold_f;
	public AudioClip fold_m;

	public AudioClip raise_f;
	public AudioClip raise_m;
	
	/// <summary>
	/// FLY_FLY plays one entry from this array, chosen at random through NumberUtil.randomInt.
	/// </summary>
	public AudioClip[] flyps; 
	
	public AudioClip Notice;
	public AudioClip FlyPoker;
	public AudioClip chatPop;
	public AudioClip betWheel;
	public AudioClip FlipPoker;
	public AudioClip CollectPublicPoker;
	public AudioClip TurnStart;
	public AudioClip TimeNotice;
	private static AudioSource timenoticeAudio;
	public AudioClip TimeNoticeStart;
	public AudioClip TurnMe;
	public AudioClip Call;
	public AudioClip Check;
	public AudioClip Raise;
	public AudioClip AllIN;
	public AudioClip Fold;
	public AudioClip Bonus;
	public AudioClip CaptureScreen;
	public AudioClip GoodCardType;
	public AudioClip Levelup;
	public AudioClip CollectAllChips;
	public AudioClip WinChips;
	public AudioClip MeWinChips;
	public AudioClip WinAllChips;
	public AudioClip BuyChips;
	public AudioClip PurchaseChips;
	public AudioClip LightShow;
	public AudioClip LeaveRoom;
	public AudioClip TimeClock;
	public AudioClip LoseMath;
	public AudioClip ScreenIn;
	public AudioClip ScreenOut;
	public AudioClip tap;

	public static void ALLIN_F()
	{
		PlaySound (instance.allin_f);
	}
	public static void ALLIN_M()
	{
		PlaySound (instance.allin_m);
	}


	public static void CALL_F()
	{
		PlaySound (instance.call_f);
	}
	public static void CALL_M()
	{
		PlaySound (instance.call_m);
	}

	public static void CHECK_F()
	{
		PlaySound (instance.check_f);
	}
	public static void CHECK_M()
	{
		PlaySound (instance.check_m);
	}

	public static void FOLD_F()
	{
		PlaySound (instance.fold_f);
	}
	public static void FOLD_M()
	{		
		PlaySound (instance.fold_m);
	}

	public static void RAISE_F()
	{
		PlaySound (instance.raise_f);
	}
	public static void RAISE_M()
	{
		PlaySound (instance.raise_m);
	}

	/// <summary>
	/// A gender of "f" selects the female clip, and any other value, null included, selects the
	/// male one; outside Chinese the neutral Check clip plays. The fold, all-in, raise and call
	/// helpers below follow the same pattern.
	/// </summary>
	public static void playCheckSound(string gender)
	{
		if (Localization.isChinese)
		{
			if (gender == "f")
			{
				CHECK_F();
			}
			else
			{
				CHECK_M();
			}
		}
		else
		{
			CHECK();
		}
	}
	
	public static void playFoldSound(string gender)
	{
		if (Localization.isChinese)
		{
			if (gender == "f")
			{
				FOLD_F();
			}
			else
			{
				FOLD_M();
			}
		}
		else
		{
			FOLD();
		}
	}

	public static void playAllInSound(string gender)
	{
		if (Localization.isChinese)
		{
			if (gender == "f")
			{
				ALLIN_F();
			}
			else
			{
				ALLIN_M();
			}
		}
		else
		{
			ALL_IN();
		}
	}

	public static void playRaiseSound(string gender)
	{
		if (Localization.isChinese)
		{
			if (gender == "f")
			{
				RAISE_F();
			}
			else
			{
				RAISE_M();
			}
		}
		else
		{
			RAISE();
		}
	}

	public static void playCallSound(string gender)
	{
		if (Localization.isChinese)
		{
			if (gender == "f")
			{
				CALL_F();
			}
			else
			{
				CALL_M();
			}
		}
		else
		{
			CALL();
		}
	}

	public static void FLY_FLY()
	{
		PlaySound (instance.flyps [NumberUtil.randomInt (0, instance.flyps.Length - 1)]);
	}
	
	public static void NOTICE()
	{
		PlaySound (instance.Notice);
	}
	
	public static void FLY_POKER()
	{
		PlaySound (instance.FlyPoker);
	}
	public static void CHAT_POP()
	{
		PlaySound (instance.chatPop);
	}

	public static void BET_WHEEL()
	{
		PlaySound (instance.betWheel);
	}

	public static void FLIP_POKER()
	{
		PlaySound (instance.FlipPoker);
	}

	public static void COLLECT_PUBLIC_POKER()
	{
		PlaySound (instance.CollectPublicPoker);
	}

	public static void TURN_START()
	{
		PlaySound (instance.TurnStart);
	}
	
	/// <summary>
	/// The returned source is kept so STOP_TIME_NOTICE can cut the clip short. When sound is off,
	/// PlaySound returns null and there is nothing to stop, but the vibration still runs if it is
	/// enabled.
	/// </summary>
	public static void TIME_NOTICE()
	{
		if (vibrateOpen)
		{
			Handheld.Vibrate();
		}
		timenoticeAudio = PlaySound (instance.TimeNotice);
	}

	private static void TIME_NOTICE_START()
	{
		timenoticeAudio = PlaySound (instance.TimeNoticeStart);
	}

	/// <summary>
	/// Clearing the reference means a later call cannot stop a ring slot that another effect has
	/// since reused.
	/// </summary>
	public static void STOP_TIME_NOTICE()
	{
		if(timenoticeAudio != null)
		{
			timenoticeAudio.Stop();
		}

		timenoticeAudio = null;
	}
	
	/// <summary>
	/// Plays the turn clip, then schedules TIME_NOTICE_START through FrameDelayCall with a delay
	/// argument of 1f, tied to the instance.
	/// </summary>
	public static void TURNME()
	{
		PlaySound (instance.TurnMe);
		FrameDelayCall.AddTime (new FrameDelayCall.DelayCall (TIME_NOTICE_START), 1f, instance);
	}

	public static void CALL()
	{
		PlaySound (instance.Call);
	}
	
	public static void CHECK()
	{
		PlaySound (instance.Check);
	}
	
	public static void RAISE()
	{
		PlaySound (instance.Raise);
	}

	public static void ALL_IN()
	{
		PlaySound (instance.AllIN);
	}

	public static void FOLD()
	{
		PlaySound (instance.Fold);
	}
	
	public static void BONUS()
	{
		PlaySound (instance.Bonus);
	}
	
	public static void CAPTURE_SCREEN()
	{
		PlaySound (instance.CaptureScreen);
	}
	
	public static void GOOD_CARD_TYPE()
	{
		PlaySound (instance.GoodCardType);
	}
	
	public static void LEVEL_UP()
	{
		PlaySound (instance.Levelup);
	}
	
	public static void COLLECT_ALL_CHIPS()
	{
		PlaySound (instance.CollectAllChips);
	}
	
	public static void WIN_CHIPS()
	{
		PlaySound (instance.WinChips);
	}
	
	public static void ME_WIN_CHIPS()
	{
		PlaySound (instance.MeWinChips);
	}
	
	public static void WINALLCHIPS()
	{
		PlaySound (instance.WinAllChips);
	}

	public static void BUY_CHIPS()
	{
		PlaySound (instance.BuyChips);
	}

	public static void PURCHASE_CHIPS()
	{
		PlaySound (instance.PurchaseChips);
	}

	public static void LIGHT_SHOW()
	{
		PlaySound (instance.LightShow);
	}

	public static void LEAVE_ROOM()
	{
		PlaySound (instance.LeaveRoom);
	}

	public static void TIME_CLOCK()
	{
		PlaySound (instance.TimeClock);
	}

	public static void LOSE_MATH()
	{
		PlaySound (instance.LoseMath);
	}

	public static void SCREEN_IN()
	{
		PlaySound (instance.ScreenIn);
	}

	public static void SCREEN_OUT()
	{
		PlaySound (instance.ScreenOut);
	}


	//==================================================
	public enum SoundsName
	{
		MUTE,
		HALL_BACK,
		GAME_BACK,
		WIN_CHIP,
		LEVEL_UP,
		COLLECT_ALL,
		KILL_ALL,
		FLY_CHIP,
		TIME_NOTICE
	}


	private static bool _soundOpen;	
	private static bool _vibrateOpen;
	
	/// <summary>
	/// The setter writes 1 or 0 to PlayerPrefs without calling Save, and the getter only reads the
	/// cached field that Awake loaded.
	/// </summary>
	public static bool soundOpen
	{
		get
		{
			return _soundOpen;
		}
		set
		{
			PlayerPrefs.SetInt("soundOpen", value ? 1 : 0);
			_soundOpen = value;
		}
	}


	public static bool vibrateOpen
	{
		get
		{
			return _vibrateOpen;
		}
		set
		{
			PlayerPrefs.SetInt("vibrateOpen", value ? 1 : 0);
			_vibrateOpen = value;
		}
	}
	
	//===================================================
	public int maxSoundCount = 10;

	/// <summary>
	/// Set only by the first Awake; every static wrapper dereferences it, so calling a wrapper
	/// before then throws.
	/// </summary>
	public static SoundsManager instance {
		get {
			return _instance;
		}
	}
	
	/// <summary>
	/// Only the first instance initializes, and later ones return without replacing _instance. The
	/// defaults of 1 make sound and vibration on and both volumes full on first launch.
	/// </summary>
	void Awake ()
	{
		if(_instance!=null){
			return;
		}

		_soundOpen = PlayerPrefs.GetInt ("soundOpen", 1) == 1;
		_vibrateOpen = PlayerPrefs.GetInt ("vibrateOpen", 1) == 1;
		sounds = null;
		sounds = new AudioSource[maxSoundCount];

		_instance = this;
		
		_soundvol = PlayerPrefs.GetFloat ("soundvol", 1.0f);
		_musicvol = PlayerPrefs.GetFloat ("musicvol", 1.0f);
		audios.Clear ();
	}	
	/**
	 * 设置音乐音量
	 */
	public static void setMusicVolume (float vol)
	{
		// The value is saved at once and applied to the current music source if one exists.
		PlayerPrefs.SetFloat ("musicvol", vol);
		PlayerPrefs.Save();
		_musicvol = vol;
		if(musicsource!=null)
		{
			musicsource.volume = vol;
		}
		if ((lastMusic != SoundsName.MUTE) && !audios.ContainsKey (lastMusic)) {
			play (lastMusic,true);			
		}
	}

	/**
	 * 设置音量
	 */
	public static void setSoundVolume (float vol)
	{			
		// The new volume goes to every ring slot created so far; later effects pick it up through
		// PlaySound's -1 default.
		PlayerPrefs.SetFloat ("soundvol", vol);
		PlayerPrefs.Save();
		_soundvol = vol;
		for(int i = 0;i < sounds.Length;i++)
		{
			if(sounds[i]!=null)
			{
				sounds[i].volume = vol;
			}
		}
	}
	
	/**
	 * 停止播放指定音频
	 */
	private static void stop (SoundsName audioname)
	{
		// Stops the source only when the entry exists, is non-null and is enabled; the key is
		// removed in every case.
		if (audios.ContainsKey (audioname) && audios[audioname] != null && audios[audioname].enabled) {
			audios[audioname].Stop ();
		}		
		audios.Remove (audioname);
	}

	/**
	* 播放指定音频
	*/
	private static void play (SoundsName audioname,bool isloop = false)
	{		
		if (!_soundOpen) {
						return ;
				}

		// Drops a key whose source is null, which Unity's == also reports for a destroyed
		// component, so only live entries are played.
		if (!audios.ContainsKey (audioname) || audios[audioname] == null) {

			if (audios.ContainsKey (audioname))
			{
				audios.Remove (audioname);
			}
		}

		if (audios.ContainsKey (audioname) && audios[audioname] != null)
		{
			audios[audioname].Play();
		}
	}

	/*
	 * 播放指定音效
	 */

	public static AudioSource  PlaySound (AudioClip clip,float volume = -1,bool isloop = false,float pitch = 1.0f)
	{
		// Returns null when sound is off, when the clip is null, or when no listener can be found
		// or added to a camera.
		if (!_soundOpen)
		{
			return null;
		}
		
		// -1 means "use the saved effect volume"; for example, PlaySound(clip) with _soundvol 0.5
		// plays at 0.5.
		if (volume == -1)
		{
			volume = _soundvol;
		}
		if (clip != null) {
			// The listener is looked up once and cached. If the scene has none, one is added to
			// Camera.main, or failing that to any camera, and all sources are created on that
			// listener's GameObject.
			if (mListener == null) 
			{
				mListener = GameObject.FindObjectOfType (typeof(AudioListener)) as AudioListener;
				if (mListener == null)
				{
					Camera camera = Camera.main;			
					if(camera == null)
					{
						camera = GameObject.FindObjectOfType (typeof(Camera)) as Camera;
					}
					if(camera != null)
					{
						mListener = camera.gameObject.AddComponent<AudioListener>() ;
					}
				}
			}

			if(mListener!=null)
			{
				// Example: with maxSoundCount 10 and soundsStep 9, the clip plays on slot 9,
				// soundsStep becomes 10 % 10 = 0, and the next effect reuses slot 0.
				if(sounds[soundsStep] == null)
				{
					sounds[soundsStep] = mListener.gameObject.AddComponent<AudioSource>();
				}
				soundsource = sounds[soundsStep];
				soundsource.pitch = pitch;
				soundsource.clip = clip;
				soundsource.volume = volume;
				soundsource.loop = isloop;
				soundsource.Play();
				soundsStep += 1;
				soundsStep %= instance.maxSoundCount;
				return soundsource;
			}

		}
		return null;
	}
	
	/// <summary>
	/// Unlike PlaySound, this ignores soundOpen and takes the volume explicitly. Its single source
	/// is reused, so a new clip replaces the current music.
	/// </summary>
	public static AudioSource PlayMusic(AudioClip clip,float volume,bool isloop = false,float pitch = 1.0f)
	{
		if (clip != null) {
			if (mListener == null) 
			{
				mListener = GameObject.FindObjectOfType (typeof(AudioListener)) as AudioListener;
				if (mListener == null)
				{
					Camera camera = Camera.main;			
					if(camera == null)
					{
						camera = GameObject.FindObjectOfType (typeof(Camera)) as Camera;
					}
					if(camera != null)
					{
						mListener = camera.gameObject.AddComponent<AudioListener>() ;
					}
				}
			}
			
			if(mListener!=null)
			{
				if(musicsource == null)
				{
					musicsource = mListener.gameObject.AddComponent<AudioSource>();
				}
				musicsource.pitch = pitch;
				musicsource.clip = clip;
				musicsource.volume = volume;
				musicsource.loop = isloop;
				musicsource.Play();
				return musicsource;
			}
			
		}
		return null;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
