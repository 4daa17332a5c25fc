/*
 * Plays sound effects and music, gating effects on the saved soundsOn flag and music on musicOn.
 * Init caches this object's AudioSource, sets the toggle icons and enables the component. Once
 * enabled, Update checks every 3 seconds and restarts music when the music source has gone silent.
 * PlayMusic picks a random clip for the current game state. The toggles flip the flags in
 * Globals.playerStats, swap the icons and save.
 */
using UnityEngine;
using UnityEngine.UI;


public class AudioManager : MonoBehaviour
{//_______________________________________________________________________________________
  public Image soundsIcon;
  public Sprite soundsOnImage;
  public Sprite soundsOffImage;
  public Image musicIcon;
  public Sprite musicOnImage;
  public Sprite musicOffImage;

  public AudioClip tapSound;
  public AudioClip maleAttack;
  public AudioClip femaleAttack;
  public AudioClip femaleDeath;
  public AudioClip maleDeath;

  public AudioSource musicAudioSource;
  public AudioSource musicAmbientAudioSource;
  public AudioSource playerDiedAudio;
  public AudioSource playerAttackAudio;
  public AudioSource menuAudioSource;
  public AudioSource trapAvoidSound;
  public AudioSource dungeonFinishedSound;
  public AudioSource enemySound;
  public AudioSource chestOpen;
  public AudioSource chestUnlock;
  public AudioSource enemyDeath;

  public AudioClip[] gameMusicClips;
  public AudioClip[] menuMusicClips;
  public AudioClip[] ambientMusicClips;
//_______________________________________________________________________________________
  AudioSource audioSource;
  /// <summary>
  /// Countdown in seconds; Update checks the music state only when it reaches zero, then resets it
  /// to 3.
  /// </summary>
  float musicTimeout = 3f;
//_______________________________________________________________________________________



  void Update()
  {
    musicTimeout -= Time.deltaTime;

    // Because PlayMusic uses PlayOneShot, tracks end on their own; this check chains the next
    // random track within about 3 seconds of the last one ending.
    if (musicTimeout <= 0f)
    {
      musicTimeout = 3f;
      if ( (Globals.playerStats.musicOn) && (!musicAudioSource.isPlaying) )
      {
        PlayMusic();
      }
    }
  }



  /// <summary>
  /// PlayASound depends on the AudioSource cached here. Only the off sprites are set, so icons for
  /// enabled settings keep the sprite they already show. Enabling the component starts Update's
  /// music polling.
  /// </summary>
  public void Init()
  {
    audioSource = gameObject.GetComponent<AudioSource>();

    if (Globals.playerStats.soundsOn == false)
    {
      soundsIcon.sprite = soundsOffImage;
    }

    if (Globals.playerStats.musicOn == false)
    {
      musicIcon.sprite = musicOffImage;
    }

    this.enabled = true;
  }

  public void ToggleSounds()
  {
    if (Globals.playerStats.soundsOn == true)
    {
      Globals.playerStats.soundsOn = false;
      soundsIcon.sprite = soundsOffImage;
    }
    else
    {
      Globals.playerStats.soundsOn = true;
      soundsIcon.sprite = soundsOnImage;
    }

    // Writes the changed flag out through LoadSave right after the toggle.
    LoadSave.Save();
  }

  public void ToggleMusic()
  {
    if (Globals.playerStats.musicOn == true)
    {
      Globals.playerStats.musicOn = false;
      musicIcon.sprite = musicOffImage;
      // With musicOn now false, Update's polling will not restart the stopped track.
      StopMusic();
    }
    else
    {
      Globals.playerStats.musicOn = true;
      musicIcon.sprite = musicOnImage;
      PlayMusic();
    }

    LoadSave.Save();
  }

  /// <summary>
  /// Plays on the source cached by Init; successive one-shots overlap rather than cut each other
  /// off.
  /// </summary>
  public void PlayASound(AudioClip _clip, float _volume)
  {
    if (Globals.playerStats.soundsOn == true)
    {
      audioSource.PlayOneShot(_clip, _volume);
    }
  }

  public void PlayTapSound()
  {
    if (Globals.playerStats.soundsOn == true)
    {
      menuAudioSource.PlayOneShot(tapSound);
    }
  }

  /// <summary>
  /// A pitch or volume of zero or less leaves the source's current value in place, so pass 0 to
  /// keep it. Values that are set stay on the source for later plays.
  /// </summary>
  public void PlayAudioSource(AudioSource _source, float _volume, float _pitch)
  {
    if (Globals.playerStats.soundsOn == true)
    {
      if (_pitch > 0f)
      {
        _source.pitch = _pitch;
      }

      if (_volume > 0f)
      {
        _source.volume = _volume;
      }

      _source.Play();
    }
  }

  /// <summary>
  /// Only the mainMenu and game states pick a clip; any other state leaves selectedClip null, so
  /// nothing changes. Random.Range with int arguments excludes the upper bound, so index runs
  /// 0..Length-1; with an empty array it returns 0 and the indexing fails, so each clip array needs
  /// at least one entry.
  /// </summary>
  public void PlayMusic()
  {
    if (Globals.playerStats.musicOn == true)
    {
      AudioClip selectedClip = null;

      switch (Helpers.gameManager.gameState)
      {
      ///////////////////////////
      case GameState.mainMenu:
        {
          int index = Random.Range(0, menuMusicClips.Length);
          selectedClip = menuMusicClips[index];

          // Menu music plays at 0.85, louder than the 0.65 used in game.
          musicAudioSource.volume = 0.85f;
        }
        break;

      ///////////////////////////
      case GameState.game:
        {
          int index = Random.Range(0, gameMusicClips.Length);
          selectedClip = gameMusicClips[index];

          musicAudioSource.volume = 0.65f;
        }
        break;
      }

      if (selectedClip != null)
      {
        // Stopping first matters: PlayOneShot would otherwise layer the new track over the one
        // still playing.
        StopMusic();
        musicAudioSource.PlayOneShot(selectedClip);
      }
    }
  }

  public void StopMusic()
  {
    if (musicAudioSource.isPlaying == true)
    {
      musicAudioSource.Stop();
    }
  }

  // _______________________________________
  public void StopAmbientMusic()
  {
    if (musicAmbientAudioSource.isPlaying == true)
    {
      musicAmbientAudioSource.Stop();
    }
  }

  /// <summary>
  /// Plays only in the game state. There is no Stop first, so repeated calls layer ambient clips on
  /// the same source.
  /// </summary>
  public void PlayAmbientMusic()
  {
    if ( (Globals.playerStats.musicOn == true) &&
         (Helpers.gameManager.gameState == GameState.game) )
    {
      int index = Random.Range(0, ambientMusicClips.Length);
      musicAmbientAudioSource.PlayOneShot(ambientMusicClips[index]);
    }
  }

  public void PlayDieSound()
  {
    if (Globals.playerStats.soundsOn == true)
    {
      playerDiedAudio.Play();
    }
  }

  public void PlayTrapAvoidSound()
  {
    if (Globals.playerStats.soundsOn == true)
    {
      trapAvoidSound.Play();
    }
  }

  public void PlayDungeonFinished()
  {
    if (Globals.playerStats.soundsOn == true)
    {
      dungeonFinishedSound.Play();
    }
  }

  /// <summary>
  /// A null clip is skipped, for enemies that have no sound.
  /// </summary>
  public void PlayEnemySound(AudioClip sound)
  {
    if ( (Globals.playerStats.soundsOn == true) && (sound != null) )
    {
      enemySound.PlayOneShot(sound);
    }
  }

  public void PlayChestOpen()
  {
    if (Globals.playerStats.soundsOn == true)
    {
      chestOpen.Play();
    }
  }

  public void PlayChestUnlock()
  {
    if (Globals.playerStats.soundsOn == true)
    {
      chestUnlock.Play();
    }
  }

  public void PlayEnemyDeath()
  {
    if (Globals.playerStats.soundsOn == true)
    {
      enemyDeath.Play();
    }
  }

  public void PlayPlayerAttack()
  {
    AudioClip sound = maleAttack;
    // Male clip is the default; elf, goblin and spider switch to the female clip, and any other
    // race keeps the male one.
    switch ((PlayerRace)Globals.playerStats.race)
    {
    case PlayerRace.elf:
      sound = femaleAttack;
      break;
    
    case PlayerRace.goblin:
      sound = femaleAttack;
      break;

    case PlayerRace.spider:
      sound = femaleAttack;
      break;
    }

    if (Globals.playerStats.soundsOn == true)
    {
      playerAttackAudio.PlayOneShot(sound);
    }
  }

  public void PlayPlayerDeath()
  {
    AudioClip sound = maleDeath;
    switch ((PlayerRace)Globals.playerStats.race)
    {
    case PlayerRace.elf:
      sound = femaleDeath;
      break;
    
    case PlayerRace.goblin:
      sound = femaleDeath;
      break;

    case PlayerRace.spider:
      sound = femaleDeath;
      break;
    }

    if (Globals.playerStats.soundsOn == true)
    {
      // Shares the attack source, so the death clip can overlap an attack one-shot that is still
      // playing.
      playerAttackAudio.PlayOneShot(sound);
    }
  }
}
