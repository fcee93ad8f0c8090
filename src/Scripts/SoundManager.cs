/*
 * Plays a sound effect by index from audioClips through one AudioSource, unless DataManager's
 * iSoundOff is 1; Awake adds an AudioSource when the object has none.
 */
using UnityEngine;
using System.Collections;

// 効果音の再生（DataManager と同じ、シーンをまたいで残るオブジェクトに付ける）
public class SoundManager : SingletonMonoBehaviour<SoundManager> {
	// 0:OK 1:戻る/キャンセル 2:回転/並べ替え 3:入れ替え/シャッフル 4:クリア
	public AudioClip[] audioClips;

	private AudioSource audioSource;

	void Awake () {
		audioSource = GetComponent<AudioSource>();
		if (audioSource == null) {
			audioSource = gameObject.AddComponent<AudioSource>();
		}
	}

	public void PlaySE(int index)
	{
		DataManager dm = SingletonMonoBehaviour<DataManager>.Instance;
		if (dm.iSoundOff == 1) return;

		audioSource.PlayOneShot(audioClips[index]);
	}
}
