using UnityEngine;

/// <summary>
/// Shows a texture after a delay, optionally spawning an effect at this position, then removes this
/// component.
/// </summary>
public class ResultIcon : FU2Behaviour
{
	private GameObject	effectPrefab;
	private Transform	effectParent;
	private float		delayTime;
	private float		delayElapsedTime;
	private UITexture	myTexture;

	void Update()
	{
		// Runs while Show's texture is hidden; once the component is destroyed this never runs
		// again. A delay of zero or less shows the texture on the first frame.
		if ( !MyTexture.enabled )
		{
			delayElapsedTime += Time.deltaTime;

			if ( delayElapsedTime >= delayTime )
			{
				if ( effectPrefab != null && effectParent != null )
				{
					GameObject effect = ObjectManager.Instantiate ( effectPrefab, effectParent, true );
					effect.transform.position = transform.position;
				}
				MyTexture.enabled = true;
				// Only the script is destroyed; the game object and its texture stay.
				Destroy ( this );
			}
		}
	}

	public void Show( Texture2D image, GameObject effect, Transform parent, float delay )
	{
		// The texture stays hidden until the delay has passed.
		MyTexture.enabled = false;
		MyTexture.mainTexture = image;
		effectPrefab	= effect;
		effectParent	= parent;
		delayTime		= delay;
		delayElapsedTime = 0f;
	}

	/// <summary>
	/// Caches the UITexture on first use, since Show can run before Update.
	/// </summary>
	private UITexture MyTexture
	{
		get
		{
			if ( myTexture == null )
			{
				myTexture = GetComponent<UITexture>();
			}
			return myTexture;
		}
	}
}
