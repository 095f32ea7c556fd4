/*
 * Watches the UIScrollBar and, when it reaches the end, disables it and asks MenuInvite for
 * another page. The completion callback re-enables it, and a true flag stops polling for good.
 */
using UnityEngine;

public class InviteListScrollBar : MonoBehaviour {
	public MenuInvite inviteMain_;
	private UIScrollBar scrBar_;
	private bool bListEnd_ = false;
	// Use this for initialization
	private void Start () {
		scrBar_ = GetComponent<UIScrollBar>();
		inviteMain_.scrollFinishActionComplete += OnScrollFinishActionComplete;
	}
	
	// Update is called once per frame
	private void Update () {
		if(bListEnd_){
			return;
		}
		if(scrBar_.scrollValue >= 1){
			scrBar_.enabled = false;
			inviteMain_.OnScrollFinish();	
		}
	}
	public void OnScrollFinishActionComplete(bool bListEnd){
		if(bListEnd){
			bListEnd_ = true;
		}
		scrBar_.enabled = true;	
	}
}
