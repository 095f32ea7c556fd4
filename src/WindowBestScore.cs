using UnityEngine;

public class WindowBestScore : FU2Behaviour {
	[DisplayName("紙吹雪エフェクト")]
	[SerializeField]
	private GameObject kamifubuki;
	private GameObject effect;
	protected override void OnResume() {
		// A fresh effect is created on every resume; the one before it is destroyed first.
		ObjectManager.Destroy(effect);
		effect = ObjectManager.Instantiate(kamifubuki,this.gameObject.transform,true);
		effect.SetActive(true);
	}
	private void CloseDialog(){
		// Throws if the dialog closes before OnResume has run, because effect is still null.
		effect.SetActive(false);
		ObjectManager.Destroy(effect);
	}
}
