/*
 * Turns pointer events into press and release callbacks, each fired through a plain delegate first
 * and then a UnityEvent. m_Status marks a press in progress. Leaving the button clears it, so a
 * release after dragging off fires nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class UIButton : MonoBehaviour,
                        IPointerDownHandler,
                        IPointerExitHandler,
                        IPointerUpHandler
{
	private UnityEvent _OnDown = new UnityEvent();
	private UnityEvent _OnUp = new UnityEvent();

	public delegate void Exit();
	public delegate void Down();
	public delegate void Up();

	public bool m_Status;
	public Exit exit;
	public Down down;
	public Up up;

	public void OnPointerDown(PointerEventData eventData)
	{
		m_Status = true;

		if (down != null)
		{
			down();
		}

		if (_OnDown != null)
		{
			_OnDown.Invoke();
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		m_Status = false;

		if (exit != null)
		{
			exit();
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// Only a press that began on this button and never left it counts as a release.
		if (!m_Status)
		{
			return;
		}

		if (up != null)
		{
			up();
		}

		if (_OnUp != null)
		{
			_OnUp.Invoke();
		}

		m_Status = false;
	}

	public void AddOnDown(UnityAction call)
	{
		_OnDown.AddListener(call);
	}

	public void RemoveOnDown(UnityAction call)
	{
		_OnDown.RemoveListener(call);
	}

	public void ClearOnDown()
	{
		_OnDown.RemoveAllListeners();
	}

	public void AddOnUp(UnityAction call)
	{
		_OnUp.AddListener(call);
	}

	public void RemoveOnUp(UnityAction call)
	{
		_OnUp.RemoveListener(call);
	}

	public void ClearOnUp()
	{
		_OnUp.RemoveAllListeners();
	}
}
