/*
 * Places a repeating distance marker along x. It starts at firstDistance and advances by
 * intervalDistance each time the Screen trigger leaves it behind. Its text shows the distance, and
 * a larger variant is used once the number needs five digits.
 */
using UnityEngine;

public class GameSymbol : FU2Behaviour
{
	[SerializeField]
	[BeginGroup( "シンボル背景の出現条件" )]
	[DisplayName("出現する最初の距離")]
	int firstDistance = 100;

	[SerializeField]
	[DisplayName("再度出現するまでの間隔")]
	int intervalDistance = 100;

	[DisallowNullOrEmpty]
	[DisplayName("テキスト")]
	[SerializeField]
	TextMesh[] textMesh = new TextMesh[0];

	[SerializeField]
	[BeginGroup( "外部参照 (編集できません)" )]
	[DisplayName("小さいオブジェクト")]
	GameObject objSmall = null;

	[SerializeField]
	[DisplayName("大きいオブジェクト")]
	GameObject objLarge = null;

	/// <summary>
	/// Counts how many times the marker has been passed. It is reset on resume.
	/// </summary>
	int encounter = 0;
	string originText = string.Empty;
	
	protected override void OnAwake()
	{
		// Keeps the first text's template, whose "%d" is replaced with the distance on every
		// Setup. textMesh must have at least one element.
		this.originText = textMesh[0].text;
	}

	protected override void OnResume()
	{
		this.encounter = 0;
		Setup();
	}
	
	void OnTriggerExit( Collider collider )
	{
		if ( collider.CompareTag( "Screen" ) == true ) {
			// Counts only exits where the screen collider's center lies to the right of this
			// marker, meaning the screen has moved past it.
			if ( collider.bounds.center.x > this.collider.bounds.center.x ) {
				this.encounter++;
				Setup();
			}
		}
	}

	void Setup()
	{
		// With the defaults, after 3 passes this gives 100 + 100 × 3 = 400, which is also the new
		// x position.
		float meter = this.firstDistance + ( this.intervalDistance * this.encounter );
		Utility.Operation.SetLocalPositionX( transform, meter );
		var str = Mathf.FloorToInt( meter ).ToString();
		// Up to four digits, 9999 or less, uses the small object. 10000 and above use the large
		// one.
		if ( str.Length <= 4 ) {
			this.objSmall.SetActive( true );
			this.objLarge.SetActive( false );

		} else {
			this.objSmall.SetActive( false );
			this.objLarge.SetActive( true );
		}

		foreach ( var tm in this.textMesh ) {
			tm.text = this.originText.Replace( "%d", str );
		}
	}
}
