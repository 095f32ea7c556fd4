/*
 * Keeps a particle system's start size in step with the object's world X scale. The start size is
 * captured once on awake and then multiplied by the current scale whenever that scale changes.
 * Looping systems are restarted after each change.
 */
using UnityEngine;

/// <summary>
/// 対象のオブジェクトを監視して、拡大縮小を反映させるコンポーネントです。
/// </summary>
[AddComponentMenu("FU2/Controller/Particle Scaling")]
public class ParticleScaling : FU2Behaviour {

	float originScale = 1;
	float objectScale = 1;

	protected override void OnAwake() {
		if (particleSystem != null) {
			originScale = particleSystem.startSize;
			objectScale = transform.lossyScale.x;
			particleSystem.startSize = originScale * objectScale;
		}
	}

	void Update() {
		if (particleSystem != null) {
			float currentScale = transform.lossyScale.x;
			if (objectScale != currentScale) {
				objectScale = currentScale;
				particleSystem.startSize = originScale * objectScale;

				// 設定し直すと不具合が起こるため
				if (particleSystem.loop) {
					particleSystem.Stop(false);
					particleSystem.Clear(false);
					particleSystem.Play(false);
				}
			}
		}
	}
}
