/*
 * Plays the opening music, hides all images, then fades them in one by one before loading the Top
 * scene.
 */
using UnityEngine;
using System.Collections;

public class Openning : MonoBehaviour
{
	public UITexture[] images;
	public UILabel skipLabel;

	// Use this for initialization
	void Start ()
	{
		SoundPlayer.PlayBgm( "Openning" );

		for ( int i = 0 ; i < images.Length ; ++i )
		{
			images[i].alpha = 0f;
		}

		// The coroutine is started by name, so renaming StartOpenning needs this string changed
		// too.
		StartCoroutine( "StartOpenning" );
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	private IEnumerator StartOpenning()
	{

		// Each image fades in over half a second and stays for five seconds. It then starts fading
		// out as the next one begins, so with three images the Top scene loads about sixteen
		// seconds after start.
		for( int i = 0;i < images.Length;++i )
		{
			TweenAlpha.Begin( images[i].gameObject, 0.5f, 1.0f );
			yield return new WaitForSeconds ( 5 );
			TweenAlpha.Begin( images[i].gameObject, 0.5f, 0f );
		}

		yield return new WaitForSeconds ( 1.0f );
		SceneManager.LoadScene ( "Top", false );
	}

}
