/*
 * Manages a stack of open dialogs. Open instantiates an animation wrapper from DialogDefine, puts
 * the dialog prefab inside it, renumbers the prefab's cameras upward from cameraDepth and sets the
 * wrapper's z from a running offset. controlMask marks an animation in progress: Open and Close
 * refuse to run until OnOpenFinished or OnCloseFinished lowers it. Each stack entry saves the
 * offset and depth from before its dialog, and closing restores them. OnCloseFinished then fires
 * the invoker, receiver and callback, and chains any further closes or a deferred open. Closed
 * objects are destroyed in the next Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Dialog manager.
/// </summary>
public class DialogManager : FU2Behaviour<DialogManager>
{
	/// <summary>
	/// offset and depth record the manager's values from before this dialog was opened, so that
	/// OnCloseFinished can roll them back.
	/// </summary>
	public class DialogStack
	{
		public GameObject obj;
		public DialogAnimation anim;
		public float offset;
		public int depth;
		public KeyEventInvoker invoker;
		public KeyEventInvoker receiver;
		public System.Action<string> callback;
	}

	/// <summary>
	/// Holds the arguments of an Open call that closeCurrentDialog deferred until the current close
	/// finishes.
	/// </summary>
	private class OpenDialogData
	{
		public string name = string.Empty;
		public KeyEventInvoker receiver;
		public System.Action<string> callback;
	}

	[DisplayNameAttribute("カメラ"), DisallowNullOrEmpty] public Camera mainCamera;
	[DisplayNameAttribute("操作マスク"), DisallowNullOrEmpty] public GameObject controlMask;

	public DialogStack currentDialogStack;

	private Stack<DialogStack> dialogStack = new Stack<DialogStack>();
	/// <summary>
	/// Collects objects to be destroyed in the next Update rather than during the close callback.
	/// </summary>
	private List<GameObject> destroyReserve = new List<GameObject>();

	private float offsetDistance = 0.0f;
	private int cameraDepth = 0;
	private string receiverKey = null;
	private OpenDialogData openDialogData = new OpenDialogData();

	/// <summary>
	/// willOpen marks a pending deferred Open, and willCloseCount counts the top dialogs still to
	/// be closed in the current chain.
	/// </summary>
	private bool willOpen = false;
	private int willCloseCount = 0;

	protected override void OnStart()
	{
		controlMask.SetActive(false);
		dialogStack.Clear();
		offsetDistance = 0.0f;
		cameraDepth = FU2ScriptableObject<DialogDefine>.Instance.startCameraDepth;
		destroyReserve.Clear();

		// Subscribed so that any level load wipes the dialogs and their state.
		SceneManager.LoadLevelWillStartEvent += OnSceneChangeClear;
	}

	private void OnSceneChangeClear()
	{
		// These objects are destroyed at once, while the reserve list is simply cleared.
		foreach (DialogStack stack in dialogStack)
		{
			Destroy(stack.obj);
		}

		controlMask.SetActive(false);
		dialogStack.Clear();
		offsetDistance = 0.0f;
		cameraDepth = FU2ScriptableObject<DialogDefine>.Instance.startCameraDepth;
		destroyReserve.Clear();
	}

	private void Update()
	{
		for (int i = 0; i < destroyReserve.Count; i++)
		{
			// Skips entries that are already destroyed.
			if (destroyReserve[i] != null)
			{
				Destroy(destroyReserve[i]);
			}
		}

		destroyReserve.Clear();
	}

	public static bool IsOpen
	{
		get
		{
			return me.dialogStack.Count > 0;
		}
	}

	public static bool Open(string name, KeyEventInvoker receiver = null, System.Action<string> callback = null, bool closeCurrentDialog = false)
	{
		// An active mask means an open or close animation has not finished yet.
		if (me.controlMask.activeSelf)
		{
			return false;
		}

		// Returns false even though the dialog opens later, from OnCloseFinished, once the current
		// dialog has closed.
		if (closeCurrentDialog && me.dialogStack.Count > 0)
		{
			me.willOpen = true;
			me.openDialogData.name = name;
			me.openDialogData.receiver = receiver;
			me.openDialogData.callback = callback;
			Close(null, 1);

			return false;
		}

		// Only the first dialog resets the offset. Because the fold starts at 0 and takes the
		// minimum, the result is never above 0.
		if (me.dialogStack.Count == 0)
		{
			float nearestClipPlane = 0.0f;
			foreach (var camera in Camera.allCameras)
			{
				nearestClipPlane = Mathf.Min(nearestClipPlane, camera.nearClipPlane);
			}

			me.offsetDistance = nearestClipPlane;
		}

		DialogStack stack = new DialogStack();
		stack.offset = me.offsetDistance;
		stack.depth = me.cameraDepth;

		// The SerializedDictionary indexer throws KeyNotFoundException for an unknown name.
		DialogDefine.DialogData dialogData = FU2ScriptableObject<DialogDefine>.Instance.dialogs[name];

		GameObject parentPrefab = (GameObject)GameObject.Instantiate(FU2ScriptableObject<DialogDefine>.Instance.animations[dialogData.animationId], me.transform.position, me.transform.rotation);
		Transform parentTransform = parentPrefab.transform;
		parentTransform.parent = me.transform;
		DialogAnimation parentAnim = parentPrefab.GetComponent<DialogAnimation>();
		// Names the wrapper by its stack position, dialog name and animation, for example "[2]
		// Shop (Fade)".
		parentPrefab.name = "[" + (me.dialogStack.Count + 1) + "] " + name + " (" + parentAnim.animationName + ")";

		GameObject windowPrefab = (GameObject)GameObject.Instantiate(dialogData.prefab, parentAnim.dialogParent.position, parentAnim.dialogParent.rotation);
		Transform windowTransform = windowPrefab.transform;
		windowTransform.parent = parentAnim.dialogParent;

		float minClipPlane = 0.0f;
		float maxClipPlane = 0.0f;

		// Sorting by the existing depth keeps the prefab's camera order while the depths are
		// renumbered one after another.
		List<Camera> cameras = new List<Camera>(windowPrefab.GetComponentsInChildren<Camera>(true));
		cameras.Sort
		(
			delegate(Camera x, Camera y) {
								return (int)(x.depth - y.depth);
			}
		);

		foreach (var camera in cameras)
		{
			minClipPlane = Mathf.Min(minClipPlane, camera.nearClipPlane);
			maxClipPlane = Mathf.Max(maxClipPlane, camera.farClipPlane);
			// For example, with cameraDepth 10 and two cameras, the depths become 10 and 11, and
			// cameraDepth ends at 12.
			camera.depth = me.cameraDepth;
			me.cameraDepth += 1;
		}

		// For example, with offsetDistance 0, a largest far plane of 100 and a smallest near plane
		// of 0, the wrapper sits at z -101 and the next dialog starts from -101.
		me.offsetDistance -= maxClipPlane + 1.0f;
		parentTransform.localPosition = new Vector3(0.0f, 0.0f, me.offsetDistance);
		me.offsetDistance += minClipPlane;

		UICamera.Sort();

		if (dialogData.replaceText.Length > 0)
		{
			DialogMessage dialogMessage = windowPrefab.GetComponent<DialogMessage>();
			if (dialogMessage != null)
			{
				// Pairs labels with texts by index, up to the shorter of the two arrays. A label
				// with UILocalize gets the text as its key; any other label gets it as
				// replaceText.
				for (int i = 0, max = Mathf.Min(dialogData.replaceText.Length, dialogMessage.replaceLabel.Length); i < max; i++)
				{
					UILabel		label = dialogMessage.replaceLabel[i];
					string		text  = dialogData.replaceText[i];
					UILocalize	local = label.GetComponent<UILocalize>();
					if (local != null)
					{
						local.key = text;
					}
					else
					{
						label.replaceText = text;
					}
				}
			}
		}

		if (FU2ScriptableObject<DialogDefine>.Instance.visibleTopOnly)
		{
			// Lower dialogs are deactivated while this one is on top. OnCloseFinished shows the
			// new top again.
			foreach (var stack2 in me.dialogStack)
			{
				stack2.obj.SetActive(false);
			}
		}

		stack.obj = parentPrefab;
		stack.anim = parentAnim;
		stack.invoker = windowPrefab.GetComponent<KeyEventInvoker>();
		stack.receiver = receiver;
		stack.callback = callback;

		me.currentDialogStack = stack;
		// The entry is pushed before the open event fires, so OnOpenFinished can Peek it.
		me.dialogStack.Push(stack);

		me.controlMask.SetActive(true);
		
		parentAnim.eventOpen.EventExecute();

		return true;
	}

	public static bool Close(string receiverKey = null, int closeNum = 1)
	{
		if (me.controlMask.activeSelf)
		{
			return false;
		}

		// The count is clamped to between 1 and the stack size. For example, closeNum 5 with 2
		// dialogs open gives 2.
		me.willCloseCount = Mathf.Clamp(closeNum, 1, me.dialogStack.Count);
		me.receiverKey = receiverKey;
		// Only the top dialog animates now. The rest are closed one by one from OnCloseFinished.
		var stack = me.dialogStack.Peek();
		me.controlMask.SetActive(true);
		stack.anim.eventClose.EventExecute();

		return true;
	}

	public static KeyEventInvoker GetPeekReceiver()
	{
		// Stack.Peek throws InvalidOperationException when no dialog is open.
		return me.dialogStack.Peek().receiver;
	}

	public static void OnOpenFinished()
	{
		me.controlMask.SetActive(false);

		// The mask is lowered before the invoker runs, so an "Open" handler may call Open or
		// Close.
		var stack = me.dialogStack.Peek();
		if (stack.invoker != null)
		{
			stack.invoker.EventInvoke("Open");
		}
	}

	public static void OnCloseFinished()
	{
		me.controlMask.SetActive(false);

		// The popped entry's saved values put the next Open back where this dialog started.
		var stack = me.dialogStack.Pop();

		int dialogStackCount = me.dialogStack.Count;

		me.offsetDistance = stack.offset;
		me.cameraDepth = stack.depth;

		if (FU2ScriptableObject<DialogDefine>.Instance.visibleTopOnly && me.dialogStack.Count != 0)
		{
			VisibleManager.Show(me.dialogStack.Peek().obj);
		}

		if (stack.invoker != null)
		{
			stack.invoker.EventInvoke("Close");
		}

		// The receiver is notified only for a non-empty key, but the callback always gets the key,
		// even when it is null.
		if (stack.receiver != null && !string.IsNullOrEmpty(me.receiverKey))
		{
			stack.receiver.EventInvoke(me.receiverKey);
		}

		if (stack.callback != null)
		{
			stack.callback(me.receiverKey);
		}

		// Deactivated at once if a callback opened a dialog or a deferred open is pending.
		// Otherwise it is hidden through VisibleManager.
		if (dialogStackCount < me.dialogStack.Count || me.willOpen)
		{
			stack.obj.SetActive(false);
		}
		else
		{
			VisibleManager.Hide(stack.obj);
		}

		me.currentDialogStack = (me.dialogStack.Count != 0) ? me.dialogStack.Peek() : null;
		me.destroyReserve.Add(stack.obj);

		--me.willCloseCount;

		// Each pass closes one more dialog. For example, Close(key, 3) with 3 open runs three
		// close animations in sequence, all with the same key.
		if (me.willCloseCount > 0 && me.dialogStack.Count > 0)
		{
			Close(me.receiverKey, me.willCloseCount);
		}
		else if (me.willOpen)
		{
			// Called without closeCurrentDialog, so the deferred dialog opens directly. willOpen
			// is cleared only after this call.
			Open(me.openDialogData.name, me.openDialogData.receiver, me.openDialogData.callback);
			me.willOpen = false;
		}
	}
}
