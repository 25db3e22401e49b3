/*
 * Holds the game's audio clips and plays each one through the AudioSource on this object with
 * PlayOneShot at full volume. On Start it reads the saved round result and the picked level from
 * PlayerPrefs and plays a win or game-over clip. Each public method plays one effect clip.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public AudioClip shootSound;
	public AudioClip deadSound;
	public AudioClip getShootedSound;

	public AudioClip gameBeginSound;
	public AudioClip movingSound;
	public AudioClip countingSound;
	public AudioClip mainHouseSound;
	public AudioClip itiemShowSound;
	public AudioClip objectShootedSound;
	public AudioClip getItiemSound;

	public AudioClip gameover1;
	public AudioClip win1;
	public AudioClip gameover2;
	public AudioClip win2;

	public bool isSoundOn = true;

	// Start is called before the first frame update
	void Start()
	{
		var result = PlayerPrefs.GetString("isGameSuccess");
		var levelPicked = PlayerPrefs.GetInt("level picked");
		// Only the exact string "TRUE" counts as a win, and any other stored value plays a
		// game-over clip. Level parity picks the variant: level 4 plays win1 or gameover1, and
		// level 3 plays win2 or gameover2.
		if (result == "TRUE")
		{
			if (levelPicked % 2 == 0)
				GetComponent<AudioSource>().PlayOneShot(win1, 1);
			else
				GetComponent<AudioSource>().PlayOneShot(win2, 1);
		}
		else
		{
			if (levelPicked % 2 == 0)
				GetComponent<AudioSource>().PlayOneShot(gameover1, 1);
			else
				GetComponent<AudioSource>().PlayOneShot(gameover2, 1);
		}
		
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void PlayShootSound()
	{
		GetComponent<AudioSource>().PlayOneShot(shootSound, 1);
	}
	public void PlayDeadSound()
	{
		GetComponent<AudioSource>().PlayOneShot(deadSound, 1);
	}
	public void PlayGetShootedSound()
	{
		GetComponent<AudioSource>().PlayOneShot(getShootedSound, 1);
	}
	public void PlayGameBeginSound()
	{
		GetComponent<AudioSource>().PlayOneShot(gameBeginSound, 1);
	}
	public void PlayCoutingSound()
	{
		GetComponent<AudioSource>().PlayOneShot(countingSound, 1);
	}
	public void PlayMovingSound()
	{
		// Skips the clip while the source reports that it is playing, so repeated calls do not
		// stack overlapping moving sounds.
		if(!GetComponent<AudioSource>().isPlaying)
		GetComponent<AudioSource>().PlayOneShot(movingSound, 1);
	}
	public void PlayMainHouseExploreSound()
	{
		GetComponent<AudioSource>().PlayOneShot(mainHouseSound, 1);
	}
	public void PlayItiemShowSound()
	{
		GetComponent<AudioSource>().PlayOneShot(itiemShowSound, 1);
	}
	public void PlayObjectShootedSound()
	{
		GetComponent<AudioSource>().PlayOneShot(objectShootedSound, 1);
	}
	public void PlayGetItiemSound()
	{
		GetComponent<AudioSource>().PlayOneShot(getItiemSound, 1);
	}
}
