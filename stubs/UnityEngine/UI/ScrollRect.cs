// Stand-in for the Unity engine's ScrollRect: a scroll view over its content (serialized, so a new ScrollRect gets
// a blank content object as an unassigned field loads). A drag moves the content by the pointer's delta on the
// axes it scrolls, between OnBeginDrag and OnEndDrag; after a drag, LateUpdate carries the content on with its
// velocity, which slows by decelerationRate per second and stops under 1 unit per second, and each move invokes
// onValueChanged with the normalized scroll position (no elastic bounds here).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		[SerializeField]
		RectTransform m_Content;
		bool dragging;

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public bool horizontal { get; set; } = true;

		public bool vertical { get; set; } = true;

		public float decelerationRate { get; set; } = 0.135f;

		public Vector2 velocity { get; set; }

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (IsActive())
				dragging = true;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!dragging || !IsActive())
				return;
			Vector2 position = content.anchoredPosition;
			content.anchoredPosition = new Vector2(position.x + (horizontal ? eventData.delta.x : 0f), position.y + (vertical ? eventData.delta.y : 0f));
			onValueChanged.Invoke(NormalizedPosition());
		}

		public virtual void OnEndDrag(PointerEventData eventData)
		{
			dragging = false;
		}

		protected virtual void LateUpdate()
		{
			if (content == null || dragging || (velocity.x == 0f && velocity.y == 0f))
				return;
			float dt = Time.deltaTime;
			float decay = Mathf.Pow(decelerationRate, dt);
			float vx = horizontal ? Settle(velocity.x * decay) : 0f;
			float vy = vertical ? Settle(velocity.y * decay) : 0f;
			velocity = new Vector2(vx, vy);
			Vector2 position = content.anchoredPosition;
			content.anchoredPosition = new Vector2(position.x + vx * dt, position.y + vy * dt);
			onValueChanged.Invoke(NormalizedPosition());
		}

		static float Settle(float v)
		{
			return Mathf.Abs(v) < 1f ? 0f : v;
		}

		Vector2 NormalizedPosition()
		{
			Rect view = GetComponent<RectTransform>() != null ? GetComponent<RectTransform>().rect : new Rect(0f, 0f, 0f, 0f);
			Rect rect = content.rect;
			Vector2 position = content.anchoredPosition;
			float x = rect.width > view.width ? Mathf.Clamp01(-position.x / (rect.width - view.width)) : 0f;
			float y = rect.height > view.height ? Mathf.Clamp01(1f - position.y / (rect.height - view.height)) : 0f;
			return new Vector2(x, y);
		}
	}
}
