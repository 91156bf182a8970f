/*
 * Base class for progress dialogs; subclasses provide SetProgress and GetDegree. The dialog starts
 * hidden in Awake, Show activates it, and Dismiss hides it, calls onCancel and by default destroys
 * it. Close is Dismiss with destruction.
 */
using UnityEngine;

public abstract class ProgressDialog : MonoBehaviour {

	public delegate void VoidDelegate();
	public VoidDelegate onCancel;

	protected bool _isShowing;
	
	public abstract void SetProgress(float rate);
	public abstract float GetDegree();

	private void Awake()
	{
		gameObject.SetActive(false);
		_isShowing = false;
	}
	
	public void StepTo(float step)
	{
		SetProgress(step);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		_isShowing = true;
	}
	
	public void Close()
	{
		Dismiss();
	}
	
	public void Dismiss(bool destroyImmediately = true)
	{
		gameObject.SetActive(false);
		_isShowing = false;
		// onCancel runs on every dismissal, including Close, not only when the user cancels.
		if(onCancel != null)
		{
			onCancel();
		}
		if (destroyImmediately)
		{
			Destroy(gameObject);
		}
	}

	public bool IsShowing()
	{
		return _isShowing;
	}

	private void OnDestroy()
	{
		// Removes the object from DepthManager when it is destroyed.
		DepthManager.DEL_FLOAT(gameObject);
	}
	
	public void SetOnCancelListener(VoidDelegate callback)
	{
		onCancel = callback;
	}
}
