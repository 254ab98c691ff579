/*
 * Each frame copies a target's rotation onto this object, using the main camera when no target is
 * set; with inverse on, it instead turns the object to face back against the target's forward
 * direction.
 */
using UnityEngine;

[AddComponentMenu("ZaldaTec/GUI/Billboard")]
public class Billboard : MonoBehaviour
{
	public Transform	_target;

	[SerializeField]
	private bool		mInverse = false;
	private Quaternion	mCamRotation;
	private bool		mDirty = true;

	public bool inverse { get { return mInverse; } set { if (mInverse != value) { mInverse = value; mDirty = true; UpdateRotation(); } } }
	public Quaternion rotation {
		get {
			if (mDirty) UpdateRotation();
			return mCamRotation;
		}
	}

	private void UpdateRotation()
	{
		// With no target and no main camera, the rotation is left as it was and mDirty stays true.
		if (_target == null)
		{
			if (Camera.main != null)
				_target = Camera.main.transform;
			else return;
		}
		
		if (mInverse)
		{
			transform.LookAt(transform.position + _target.rotation * Vector3.back, _target.rotation * Vector3.up);
			mCamRotation = transform.rotation;
		}
		else mCamRotation = _target.rotation;
        
		mDirty = false;
	}

	private void Update()
	{
		UpdateRotation();
		transform.rotation = mCamRotation;
	}
}
