/*
 * Plays background music, super-mode music and sound effects, each gated by a GameDatas setting
 * where 1 means on. Effects that have their own AudioSource call Play on it. The rest share
 * fxSource through playFX, which stops that source before calling PlayOneShot. Super-mode music
 * replaces the background track with a one-second fade-in, and stopping it fades it out while
 * restarting the background track.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class SoundManager : MonoBehaviour {

	public AudioSource BGMSource;
	public AudioSource SuperModeMSource;

	public AudioSource creditFXSource;
	public AudioSource recordFXSource;
	public AudioSource[] collectAreaFXSources;
	public AudioSource collectEnemyFXSource;
	public AudioSource giftEffectFXSource;
	public AudioSource powerEffectFXSource;

	public AudioSource fxSource;

	public AudioClip gameOverFX;
	public AudioClip buttonFX;
	public AudioClip collectFragmentFX;
	public AudioClip giftBoxOpenFX;
	public AudioClip levelUpFX;

	// Use this for initialization
	void Start () {
		PlayBGMusic();
	}
	
	/// <summary>
	/// Also works as a refresh: calling it after the music setting changes starts or stops the
	/// track to match.
	/// </summary>
	public void PlayBGMusic(){      //for bgm
		if( GameDatas.musicSetting == 1 ){
			BGMSource.Play();
		}else{
			BGMSource.Stop();
		}
	}

	public void StopBGMusic(){
		BGMSource.Stop();
	}

	public void PlaySuperModeMusic(){
		if( GameDatas.musicSetting != 1 ){
			return;
		}

		BGMSource.Stop();
		// Tweens the volume to 1 over one second, which brings back a source that an earlier
		// fade-out left at 0.
		SuperModeMSource.DOFade( 1f, 1f ); //fade in
		SuperModeMSource.Play();
	}

	public void StopSuperModeMusic(){
		// Only the volume is tweened to 0 over 1.5 seconds; the source itself is not stopped here.
		if( SuperModeMSource.isPlaying ){
			SuperModeMSource.DOFade( 0f, 1.5f ); //fade out
		}

		if( GameDatas.musicSetting == 1 ){
			BGMSource.Play();
		}
	}

	public void PlayCreditFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}

		creditFXSource.Play();
	}

	public void PlayRecordFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}

		recordFXSource.Play();
	}

	public void PlayCollectAreaFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}

		// Picks a random source so that close pickups can overlap. If that source is busy, the
		// others are tried in ring order: with 4 sources and index 2, it tries 3, then 0, then 1.
		// If every source is playing, nothing plays.
		int randomIndex = UnityEngine.Random.Range( 0, collectAreaFXSources.Length );

		if( collectAreaFXSources[randomIndex].isPlaying ){
			for( int i=1; i< collectAreaFXSources.Length; i++ ){
				if( !collectAreaFXSources[(randomIndex+i)%collectAreaFXSources.Length].isPlaying ){
					collectAreaFXSources[(randomIndex+i)%collectAreaFXSources.Length].Play();
					break;
				}
			}
		}else{
			collectAreaFXSources[randomIndex].Play();
		}
	}

	public void PlayCollectEnemyFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}

		collectEnemyFXSource.Play();
	}

	public void PlayGiftEffectFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}
		giftEffectFXSource.Play();
	}

	public void PlayPowerEffectFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}

		powerEffectFXSource.Play();
	}

	public void PlayButtonFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}

		playFX(buttonFX);
	}

	public void PlayLevelUpFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}

		playFX(levelUpFX);
	}

	public void PlayOpenGiftBoxFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}

		playFX(giftBoxOpenFX);
	}

	public void PlayCollectFragmentFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}

		playFX(collectFragmentFX);
	}

	public void PlayGameOverFX(){
		if( GameDatas.soundFXSetting != 1 ){
			return;
		}

		playFX(gameOverFX);
	}


	void playFX(AudioClip fx){
		playFX(fx, 1f);
	}

	void playFX(AudioClip fx, float volumeScale){
		// When fxSource has a clip assigned, stopping it cuts off any one-shot still sounding from
		// it, so quick repeated effects do not stack.
		if (fxSource != null && fxSource.clip != null) {
			fxSource.Stop();
		}

		// Every public caller has already required the setting to be 1, so this only matters for
		// callers added inside this class.
		if( GameDatas.soundFXSetting == 0 ){
			return;
		}

		fxSource.PlayOneShot (fx, volumeScale);
	}
}
