/*
 * Turns a touch press and release into a drag session: press sets the drag flag and calls
 * StartDrag, release clears it and calls EndDrag, and Update calls OnDrag every frame while the
 * flag is set.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dUIItem))]
[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(tk2dUIDragItem))]
public abstract class AbstractDragItem : AbstractToucheObject
{
	protected tk2dUIDragItem _dragItem;
	private bool _isDrag;
	private bool _isDragAvalibal = true;

	#region Abstract methods
	protected abstract void StartDrag();
	protected abstract void EndDrag();
	#endregion

	#region Get/Set methods

	/// <summary>
	/// Setting this also enables or disables the collider and the drag component; _dragItem is
	/// assigned in Awake, so setting it before Awake throws.
	/// </summary>
	public virtual bool DragEnabled 
	{
		get
		{
			return _isDragAvalibal;
		}
		set
		{
			_isDragAvalibal = value;

			Collider.enabled = value;
			_dragItem.enabled= value;
		}
	}

	public bool IsDrag
	{
		get
		{
			return _isDrag;
		}
		set
		{
			_isDrag = value;
		}
	}
	#endregion

	#region Unity methods

	protected override void Awake()
	{
		base.Awake();
		_dragItem = transform.GetComponent<tk2dUIDragItem>();
	}
	#endregion

	#region Events methods

	protected override void Presed()
	{
		_isDrag = true;
		StartDrag();
	}

	protected override void Action()
	{
	}

	protected override void Released()
	{
		_isDrag = false;
		EndDrag();
	}

	#endregion

	protected virtual void Update()
	{	
		if (_isDrag) OnDrag();
	}

	protected virtual void OnDrag()
	{
	}
}
