// Stands in for NGUI's widgets and containers: the state scripts set and read; taps arrive as the OnClick message.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100, height = 100;

	public float alpha { get { return color.a; } set { color.a = value; } }

	public Vector2 localSize { get { return new Vector2(width, height); } }
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas { get; set; }

	public void GrayScale(bool gray) { }
}

public class UITexture : UIWidget
{
	public Texture mainTexture { get; set; }
}

public class UIAtlas : MonoBehaviour { }

public class UIRoot : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	public int depth;
	public int sortingOrder;
	public Vector2 clipOffset;

	public void Refresh() { }
}

public class UICamera : MonoBehaviour
{
	public static Camera mainCamera = new Camera();
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	// A prefab's button: the message goes to its target or, if nothing there takes it, to the nearest parent that does.
	void OnClick()
	{
		if (enabled) (target != null ? target : gameObject).Relay(functionName, gameObject);
	}
}

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar { }

public class UIToggle : MonoBehaviour
{
	public bool value { get; private set; }

	public void Set(bool state, bool notify) { value = state; }
}

public class UIInput : MonoBehaviour
{
	public string defaultText;
	string typed = "";

	// What typing leaves: the value, shown on the input's label (the first under it), or defaultText while it is empty.
	public string value
	{
		get { return typed; }
		set
		{
			typed = value ?? "";
			foreach (UILabel label in GetComponentsInChildren<UILabel>(true).Take(1)) label.text = typed.Length > 0 ? typed : defaultText;
		}
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Custom }

	public Sorting sorting = Sorting.None;
	public Comparison<Transform> onCustomSort;
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine = 1; // as the missing art sets it on the shop's grids (NGUI: 0, one line)
	public bool repositionNow;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		foreach (Transform t in transform)
			if (t.gameObject.activeSelf) list.Add(t);
		if (sorting == Sorting.Custom && onCustomSort != null) list.Sort(onCustomSort);
		return list;
	}

	public Transform GetChild(int index) { return GetChildList()[index]; }

	public bool RemoveChild(Transform t)
	{
		if (t.parent != transform) return false;
		t.parent = null;
		return true;
	}

	public void Reposition()
	{
		List<Transform> list = GetChildList();
		for (int i = 0; i < list.Count; i++)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].SetSiblingIndex(i);
			list[i].localPosition = new Vector3(cellWidth * x, -cellHeight * y, list[i].localPosition.z);
		}
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }

	public void RestrictBounds_RemoveItem() { }
}

public class SpringPanel : MonoBehaviour
{
	public Vector3 target;

	void Update()
	{
		transform.localPosition = target;
		enabled = false;
	}
}

public class UICenterOnChildStep : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public OnCenterCallback onCenter;
	public int currentIndex;

	public void CenterOn(Transform target)
	{
		if (onCenter != null) onCenter(target.gameObject);
	}
}
