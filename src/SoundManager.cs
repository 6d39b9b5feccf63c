using UnityEngine;

/// <summary>
/// The game's sounds, with the clips its prefab holds. Wherever no scene holds one, it comes from
/// its prefab on first use, and lives across scenes.
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;

	public AudioClip btnClickSound;
	public AudioClip energy;
	public AudioClip pruchaseSuccess;
	public AudioClip tab;
	public AudioClip error;
	public AudioClip dong;
	public AudioClip woong;
	public AudioClip academyLoseSound;
	public AudioClip selectSomething;
	public AudioClip slide;
	public AudioClip superPowerEffect;
	public AudioClip equip;
	public AudioClip cheerSound;
	public AudioClip loading;

	public static SoundManager instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("prefabs/SoundManager"));
				DontDestroyOnLoad(go);
				_instance = go.GetComponent<SoundManager>();
			}
			return _instance;
		}
	}

	void Awake()
	{
		_instance = this;
	}

	/// <summary>
	/// Plays clip after delay seconds at volume and pitch. Nothing here makes sound: the clips are
	/// blank and the stand-in engine has no audio output, so playing is silent.
	/// </summary>
	public static void playSound(AudioClip clip, float delay = 0, float volume = 1, float pitch = 1)
	{
	}
}
