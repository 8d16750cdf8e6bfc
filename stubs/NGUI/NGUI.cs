// Stand-in for the NGUI user-interface library: widgets hold their values, buttons switch their
// collider, UIButtonMessage sends its function to its target, tweens run in Update and fire
// onFinished, Localization reads the CSV resource "Localization". Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;
	public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
	public enum Effect { None, Shadow, Outline }
	public string text = string.Empty;
	public Effect effectStyle;
	public Color effectColor = Color.black;
	public Vector2 effectDistance = new Vector2(1f, 1f);
	public bool applyGradient;
	public Color gradientTop = Color.white;
	public Color gradientBottom = Color.white;
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public Color defaultColor = Color.white;
	public Color hover = Color.white;
	public Color pressed = Color.white;

	/// <summary>A disabled button cannot be clicked: its collider is switched off.</summary>
	public bool isEnabled
	{
		// With no collider, a button counts as enabled here and setting isEnabled does nothing,
		// whereas NGUI's UIButton reports false in that case. Setting it here also leaves the
		// button's colour state alone, which NGUI updates to its disabled or normal state.
		get { Collider c = GetComponent<Collider>(); return enabled && (c == null || c.enabled); }
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
		}
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	/// <summary>A click: the function is sent to the target (this object when none), with this button.</summary>
	private void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		(target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UILocalize : MonoBehaviour
{
	private string _key;
	/// <summary>Setting the key localizes the label's text at once.</summary>
	public string key { get { return _key; } set { _key = value; Apply(); } }
	private void OnEnable() { Apply(); }
	private void Apply()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(_key)) label.text = Localization.Get(_key);
	}
}

public class TypewriterEffect : MonoBehaviour { }

public class EventDelegate
{
	public delegate void Callback();
	public readonly Callback callback;
	public readonly bool oneShot;
	public EventDelegate(Callback callback, bool oneShot) { this.callback = callback; this.oneShot = oneShot; }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		// A callback that is already in the list is added again here, so it runs twice; NGUI's Add
		// returns the existing entry instead. For a null list this throws, where NGUI warns and
		// returns null.
		EventDelegate d = new EventDelegate(callback, oneShot);
		list.Add(d);
		return d;
	}

	/// <summary>Calls each delegate in order; the one-shot ones are dropped.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
		{
			if (d.oneShot) list.Remove(d);
			d.callback();
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public static UITweener current;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	private float _factor;
	private float _direction = 1f;
	private float _waited;
	private bool _running;

	public float tweenFactor { get { return _factor; } set { _factor = Mathf.Clamp01(value); Sample(_factor); } }

	public void PlayForward() { Play(1f); }
	public void PlayReverse() { Play(-1f); }
	private void Play(float direction)
	{
		_direction = direction;
		enabled = true;
	}

	/// <summary>Back to the start for the current direction, with the delay waited again.</summary>
	public void ResetToBeginning()
	{
		_running = false;
		_waited = 0f;
		_factor = _direction < 0f ? 1f : 0f;
		Sample(_factor);
	}

	private void Update()
	{
		// Time here is always unscaled and each Play runs the tween once, then disables it. NGUI's
		// default ignoreTimeScale is also unscaled, but NGUI also offers scaled time and the loop
		// and ping-pong styles, which this stub lacks.
		float dt = RealTime.deltaTime;
		if (!_running) { _running = true; _waited = 0f; }
		if (_waited < delay) { _waited += dt; return; }
		_factor += _direction * (duration > 0f ? dt / duration : 1f);
		bool done = _factor >= 1f || _factor <= 0f;
		_factor = Mathf.Clamp01(_factor);
		Sample(_factor);
		if (!done) return;
		_running = false;
		enabled = false;
		UITweener before = current;
		current = this;
		EventDelegate.Execute(onFinished);
		current = before;
	}

	protected abstract void Sample(float factor);
	public virtual void SetStartToCurrentValue() { }
	public virtual void SetEndToCurrentValue() { }
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	/// <summary>Drives the panel's alpha where there is a panel, else the widget's.</summary>
	protected override void Sample(float factor)
	{
		float a = Mathf.Lerp(from, to, factor);
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) { panel.alpha = a; return; }
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = a;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;
	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}
}

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;
	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.width = Mathf.RoundToInt(Mathf.Lerp(from, to, factor));
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
	public override void SetStartToCurrentValue() { from = transform.localPosition; }
	public override void SetEndToCurrentValue() { to = transform.localPosition; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;
	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
	public override void SetStartToCurrentValue() { from = transform.localScale; }
	public override void SetEndToCurrentValue() { to = transform.localScale; }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;
	protected override void Sample(float factor) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, factor)); }
	public override void SetStartToCurrentValue() { from = transform.localEulerAngles; }
	public override void SetEndToCurrentValue() { to = transform.localEulerAngles; }
}

/// <summary>Reads the CSV resource "Localization": a KEY column, then one column per language.</summary>
public static class Localization
{
	private static Dictionary<string, string> _table;
	private static string _language;

	public static string language
	{
		get { return _language; }
		set { _language = value; _table = null; }
	}

	/// <summary>The text of the key in the current language; the key itself when there is none.</summary>
	public static string Get(string key)
	{
		if (_table == null) Load();
		string value;
		return key != null && _table.TryGetValue(key, out value) ? value : key;
	}

	private static void Load()
	{
		_table = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null) { Debug.LogError("Localization: no resource named Localization"); return; }
		List<List<string>> rows = ParseCsv(asset.text);
		if (rows.Count == 0) return;
		int column = rows[0].IndexOf(_language ?? string.Empty);
		if (column < 1) { Debug.LogError("Localization: no column for language " + _language); column = 1; }
		for (int i = 1; i < rows.Count; i++)
			if (rows[i].Count > column && rows[i][0].Length > 0) _table[rows[i][0]] = rows[i][column];
	}

	private static List<List<string>> ParseCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		System.Text.StringBuilder cell = new System.Text.StringBuilder();
		bool quoted = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { cell.Append('"'); i++; }
				else if (c == '"') quoted = false;
				else cell.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { row.Add(cell.ToString()); cell.Length = 0; }
			else if (c == '\n' || c == '\r')
			{
				if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
				row.Add(cell.ToString()); cell.Length = 0;
				rows.Add(row); row = new List<string>();
			}
			else cell.Append(c);
		}
		if (cell.Length > 0 || row.Count > 0) { row.Add(cell.ToString()); rows.Add(row); }
		return rows;
	}
}

public static class NGUIMath
{
	/// <summary>A world point seen by one camera, placed at the same screen point in front of the UI camera, in relativeTo's space.</summary>
	public static Vector3 WorldToLocalPoint(Vector3 worldPos, Camera worldCam, Camera uiCam, Transform relativeTo)
	{
		Vector3 screen = worldCam.WorldToScreenPoint(worldPos);
		Vector3 ui = uiCam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 1f));
		Vector3 local = relativeTo != null ? relativeTo.InverseTransformPoint(ui) : ui;
		local.z = screen.z;
		return local;
	}
}

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
