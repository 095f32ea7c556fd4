/*
 * Picks the candidate prefab whose scale is closest to this object's world scale, creates it under
 * this object and clears its particle systems, starting them too when automatic play is set. While
 * isPlaying is set, Update checks those systems every frame and calls Stop once none is still
 * playing. Stop raises PlayFinished and, when finishedDestroy is set, destroys this object. Pause
 * records which systems were playing so that Continue restarts only those.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// パーティクルを再生するコンポーネントです。
/// </summary>
[AddComponentMenu("FU2/Controller/Particle Player")]
public class ParticlePlayer : FU2Behaviour {

	/// <summary>
	/// パーティクルのデータを格納するクラスです。
	/// </summary>
	[Serializable]
	public class ParticleData {
		/// <summary>
		/// パーティクルのプレハブ
		/// </summary>
		[DisallowNullOrEmpty]
		[DisplayName("パーティクルのプレハブ")]
		public GameObject particle;
		/// <summary>
		/// パーティクルの拡大率
		/// </summary>
		[DisplayName("作成条件となるオブジェクトの拡大率")]
		public Vector3 scale = Vector3.one;
	}

	[SerializeField]
	[DisplayName("自動的に再生")]
	bool automaticPlay = true;
	[DisplayName("パーティクル終了時に削除")]
	[SerializeField]
	bool finishedDestroy = true;

	[SerializeField]
	[DisplayName("拡大率別の作成候補リスト")]
	ParticleData[] targets = new ParticleData[0];

	public Action PlayFinished;
	bool isPlaying = false;
	List<ParticleSystem> pauseList = new List<ParticleSystem>();
	GameObject createdObject;
	ParticleSystem[] particles;

	/// <summary>
	/// 復帰処理です。
	/// </summary>
	protected override void OnResume() {
		// 拡大している要素を消す
		Transform tr = transform;
		// The world scale is read before the local scale is reset, so the match uses the scale
		// built from the parents and this object together.
		Vector3 originalScale = tr.lossyScale;
		// With the local scale at one, only the parents' scale still applies to the created
		// prefab, and not this object's own.
		tr.localScale = Vector3.one; 

		GameObject targetObject = null;
		float currentScaleDiff = 0;

		// 差がない相手を探す
		foreach (ParticleData data in targets) {
			float scaleX = Mathf.Abs(originalScale.x - data.scale.x);
			float scaleY = Mathf.Abs(originalScale.y - data.scale.y);
			float scaleZ = Mathf.Abs(originalScale.z - data.scale.z);
			// The distance is the sum of the absolute differences per axis: world scale (2,2,1)
			// against a candidate of (1,1,1) gives 1+1+0 = 2.
			float scaleDiff = scaleX + scaleY + scaleZ;

			// While no prefab is chosen, the candidate is taken; after that a candidate replaces
			// it only when strictly closer, so on a tie the earlier entry stays.
			if (targetObject == null || currentScaleDiff > scaleDiff) {
				targetObject = data.particle;
				currentScaleDiff = scaleDiff;
			}
		}

		// パーティクルの生成
		if (targetObject != null) {
			createdObject = ObjectManager.Instantiate(targetObject, tr, true);
			particles = createdObject.GetComponentsInChildren<ParticleSystem>();
			isPlaying = true;

			// 再生
			foreach (ParticleSystem particle in particles) {
				// Every system is stopped and cleared before the optional play, so it starts from
				// empty. Each system in the array gets its own calls.
				particle.Stop(false);
				particle.Clear();
				if (automaticPlay) {
					particle.Play(false);
				}
			}
		}
	}

	void Update() {
		if (isPlaying) {
			bool isStop = true;
			// A single system that is still playing keeps the player running.
			foreach (ParticleSystem particle in particles) {
				if (particle.isPlaying) {
					isStop = false;
					break;
				}
			}

			// 再生終了
			if (isStop) {
				Stop();
			}
		}
	}

	/// <summary>
	/// パーティクルを再生する。
	/// </summary>
	public void Play() {
		isPlaying = true;

		foreach (ParticleSystem particle in particles) {
			// Only systems whose parent has no particle system are played.
			if (particle.transform.parent == null || particle.transform.parent.particleSystem == null) {
				particle.Play();
			}
		}
	}

	public void Clear() {
		foreach (ParticleSystem particle in particles) {
			if (particle.transform.parent == null || particle.transform.parent.particleSystem == null) {
				particle.Clear();
			}
		}
	}

	/// <summary>
	/// パーティクルを一時停止する。
	/// </summary>
	public void Pause() {
		isPlaying = false;

		// 一時停止リストを整理しておく
		pauseList.Clear();

		// 現在の状態を手に入れておく
		foreach (ParticleSystem particle in particles) {
			// Only the systems playing at this moment are recorded, so Continue does not restart
			// ones that had already finished.
			if (particle.isPlaying) {
				particle.Pause(false);
				pauseList.Add(particle);
			}
		}
	}

	/// <summary>
	/// パーティクルを再開する
	/// </summary>
	public void Continue() {
		isPlaying = true;

		// 再生する
		foreach (ParticleSystem particle in pauseList) {
			particle.Play(false);
		}

		// 一時停止リストを消去する
		pauseList.Clear();
	}

	/// <summary>
	/// パーティクルを終了する。
	/// </summary>
	public void Stop() {
		isPlaying = false;

		if (PlayFinished != null) {
			PlayFinished();
		}

		// 終了したら削除するかどうか
		if (finishedDestroy) {
			ObjectManager.Destroy(gameObject);
		}
	}
}
