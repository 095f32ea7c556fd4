// Stand-in for SmoothMoves, a bone animation plugin (not rebuilt): a play ends at once; each
// named animation keeps its state's fields.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class AnimationStateSM
	{
		public string name;
		public float speed = 1f;
		public float time;
		public float length;
	}

	public class TextureAtlas : MonoBehaviour
	{
		public string GetTextureGUIDFromName(string textureName) { return textureName; }
	}

	public class BoneAnimation : MonoBehaviour, IEnumerable
	{
		public string[] animationNames = new string[0];
		readonly Dictionary<string, AnimationStateSM> states = new Dictionary<string, AnimationStateSM>();

		public AnimationStateSM this[string animationName]
		{
			get
			{
				if (!states.ContainsKey(animationName)) states[animationName] = new AnimationStateSM { name = animationName };
				return states[animationName];
			}
		}
		public IEnumerator GetEnumerator()
		{
			foreach (string n in animationNames) yield return this[n];
		}
		public bool isPlaying { get { return false; } }
		public bool IsPlaying(string animationName) { return false; }
		public bool Play() { return true; }
		public bool Play(string animationName) { return true; }
		public void Stop() { }
		public void CrossFade(string animationName) { }
		public void PlayQueued(string animationName, QueueMode queue, PlayMode mode) { }
		public void ReplaceBoneTexture(string boneName, TextureAtlas fromAtlas, string fromTexture, TextureAtlas toAtlas, string toTexture) { }
		public void RestoreBoneTexture(string boneName) { }
	}
}
