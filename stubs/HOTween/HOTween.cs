// Stand-in for HOTween 1.x (Holoville.HOTween): tweens that move a property or field of a target
// (Vector3, Vector2, Color or float, found by reflection) from its value when the tween starts to
// an end value, over scaled game time with an ease, stepped once a frame after the coroutines.
// Each step calls OnUpdate; the last one sets the end value and calls OnComplete (with its
// parameters). A tween whose target is a destroyed engine object stops without a callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;
using StandIn;
using UnityEngine;

namespace Holoville.HOTween
{
	/// <summary>
	/// Only these eases exist here. HOTween's own EaseType also has sine, cubic, quartic, quintic,
	/// expo, circ and elastic eases and the in-out forms, none of which can be picked in this stub.
	/// </summary>
	public enum EaseType
	{
		Linear,
		EaseInQuad,
		EaseOutQuad,
		EaseOutBack,
		EaseOutBounce,
		/// <summary>Overshoots and settles back, like a spring.</summary>
		Spring,
	}

	public enum PathType
	{
		/// <summary>
		/// Only Curved exists here, where HOTween also has Linear.
		/// </summary>
		Curved,
	}

	public static class HOTween
	{
		static readonly List<Tweener> tweens = new List<Tweener>();
		static bool hooked;

		static HOTween()
		{
			Engine.OnReset(() => { tweens.Clear(); hooked = false; });
		}

		/// <summary>Starts a tween of the target's properties named in the parameters.</summary>
		public static Tweener To(object p_target, float p_duration, TweenParms p_parms)
		{
			Tweener tweener = new Tweener(p_target, p_duration, p_parms);
			if (ReferenceEquals(p_target, null))
			{
				Debug.LogError("HOTween : the target to tween is null");
				tweener.Kill();
				return tweener;
			}
			if (!hooked)
			{
				hooked = true;
				Engine.LateFrame += Step;
			}
			tweens.Add(tweener);
			return tweener;
		}

		/// <summary>Stops the tween without a callback; 1 if it was running, else 0.</summary>
		public static int Kill(Tweener p_tweener)
		{
			if (p_tweener == null || p_tweener.IsDone) return 0;
			p_tweener.Kill();
			return 1;
		}

		/// <summary>Stops every tween of the target without callbacks; the number stopped.</summary>
		public static int Kill(object p_target)
		{
			int count = 0;
			foreach (Tweener t in tweens)
				if (!t.IsDone && ReferenceEquals(t.target, p_target))
				{
					t.Kill();
					count++;
				}
			return count;
		}

		/// <summary>Sends the tween to its end at once, with its OnComplete; 1 if it was running, else 0.</summary>
		public static int Complete(Tweener p_tweener)
		{
			if (p_tweener == null || p_tweener.IsDone) return 0;
			p_tweener.Finish();
			return 1;
		}

		static void Step()
		{
			float dt = Time.deltaTime;
			foreach (Tweener t in tweens.ToArray())
				if (!t.IsDone) t.Update(dt);
			tweens.RemoveAll(t => t.IsDone);
		}

		/// <summary>The eased share (0..1 at the ends) of a tween at the time share t.</summary>
		internal static float Ease(EaseType ease, float t)
		{
			switch (ease)
			{
				case EaseType.Linear:
					return t;
				case EaseType.EaseInQuad:
					return t * t;
				case EaseType.EaseOutQuad:
					return -t * (t - 2f);
				case EaseType.EaseOutBack:
				{
					const float s = 1.70158f;
					t -= 1f;
					return t * t * ((s + 1f) * t + s) + 1f;
				}
				case EaseType.EaseOutBounce:
					if (t < 1f / 2.75f) return 7.5625f * t * t;
					if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
					if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
				case EaseType.Spring:
					return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
				default:
					return t;
			}
		}
	}

	/// <summary>
	/// Only the properties, ease, OnComplete and OnUpdate are kept. HOTween's TweenParms also
	/// offers a delay, loops and other settings, which this stub lacks.
	/// </summary>
	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal EaseType easeType = EaseType.EaseOutQuad;
		internal TweenDelegate.TweenCallback onComplete;
		internal TweenDelegate.TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;
		internal TweenDelegate.TweenCallback onUpdate;

		public TweenParms Prop(string p_propName, object p_endVal)
		{
			props.Add(new KeyValuePair<string, object>(p_propName, p_endVal));
			return this;
		}

		public TweenParms Prop(string p_propName, ABSTweenPlugin p_plugin)
		{
			props.Add(new KeyValuePair<string, object>(p_propName, p_plugin));
			return this;
		}

		public TweenParms Ease(EaseType p_easeType)
		{
			easeType = p_easeType;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallback p_function)
		{
			onComplete = p_function;
			onCompleteWParms = null;
			return this;
		}

		public TweenParms OnComplete(TweenDelegate.TweenCallbackWParms p_function, params object[] p_funcParms)
		{
			onCompleteWParms = p_function;
			onCompleteParms = p_funcParms;
			onComplete = null;
			return this;
		}

		public TweenParms OnUpdate(TweenDelegate.TweenCallback p_function)
		{
			onUpdate = p_function;
			return this;
		}
	}

	/// <summary>What a callback with parameters receives.</summary>
	public class TweenEvent
	{
		internal TweenEvent(object[] parms)
		{
			this.parms = parms;
		}

		public object[] parms { get; private set; }
	}

	public class Tweener : ABSTweenComponent
	{
		internal readonly object target;
		readonly float duration;
		readonly EaseType easeType;
		readonly TweenDelegate.TweenCallback onComplete;
		readonly TweenDelegate.TweenCallbackWParms onCompleteWParms;
		readonly object[] onCompleteParms;
		readonly TweenDelegate.TweenCallback onUpdate;
		readonly List<PropTween> props = new List<PropTween>();
		float elapsed;
		bool started;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			easeType = parms.easeType;
			onComplete = parms.onComplete;
			onCompleteWParms = parms.onCompleteWParms;
			onCompleteParms = parms.onCompleteParms ?? new object[0];
			onUpdate = parms.onUpdate;
			if (ReferenceEquals(target, null)) return;
			foreach (KeyValuePair<string, object> p in parms.props)
			{
				PropTween prop = PropTween.Bind(target, p.Key, p.Value);
				if (prop != null) props.Add(prop);
			}
		}

		bool TargetGone
		{
			get
			{
				UnityEngine.Object o = target as UnityEngine.Object;
				return !ReferenceEquals(o, null) && o == null;
			}
		}

		void Startup()
		{
			started = true;
			foreach (PropTween p in props) p.Start(target);
		}

		void Apply(float t)
		{
			float e = t >= 1f ? 1f : HOTween.Ease(easeType, t);
			foreach (PropTween p in props) p.Apply(target, e);
		}

		internal void Update(float dt)
		{
			if (TargetGone) { killed = true; return; }
			if (!started) Startup();
			elapsed += dt;
			float t = duration <= 0f || elapsed >= duration - 1e-5f ? 1f : elapsed / duration;
			Apply(t);
			Call(onUpdate);
			if (t >= 1f && !IsDone) Finish();
		}

		/// <summary>Sets the end values and calls OnComplete once.</summary>
		internal void Finish()
		{
			if (TargetGone) { killed = true; return; }
			if (!started) Startup();
			Apply(1f);
			completed = true;
			if (onComplete != null) Call(onComplete);
			if (onCompleteWParms != null)
			{
				try { onCompleteWParms(new TweenEvent(onCompleteParms)); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static void Call(TweenDelegate.TweenCallback callback)
		{
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	/// <summary>One property or field of the target, read at the start and written each step.</summary>
	internal class PropTween
	{
		PropertyInfo property;
		FieldInfo field;
		Type type;
		object endValue;
		ABSTweenPlugin plugin;
		object startValue;

		internal static PropTween Bind(object target, string name, object end)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			PropTween p = new PropTween();
			p.property = target.GetType().GetProperty(name, flags);
			if (p.property != null && (!p.property.CanRead || !p.property.CanWrite)) p.property = null;
			if (p.property == null) p.field = target.GetType().GetField(name, flags);
			if (p.property == null && p.field == null)
			{
				Debug.LogError("HOTween : the property \"" + name + "\" doesn't exist in " + target.GetType().Name);
				return null;
			}
			p.type = p.property != null ? p.property.PropertyType : p.field.FieldType;
			p.plugin = end as ABSTweenPlugin;
			if (p.plugin != null)
			{
				if (!p.plugin.Accepts(p.type))
				{
					Debug.LogError("HOTween : " + p.plugin.GetType().Name + " can't tween \"" + name + "\" (" + p.type.Name + ")");
					return null;
				}
				return p;
			}
			p.endValue = Convert(end, p.type);
			if (p.endValue == null)
			{
				Debug.LogError("HOTween : can't tween \"" + name + "\" (" + p.type.Name + ") to " + end);
				return null;
			}
			return p;
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return null;
			// Only float, Vector3, Vector2 and Color end values are taken here. A number is turned
			// into a float, and a Vector2 and a Vector3 are turned into each other. HOTween itself
			// also tweens ints, Quaternions, Rects, Vector4s, strings and more, but this stub
			// makes Bind reject them with an error.
			if (type.IsInstanceOfType(value)) return type == typeof(float) || type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color) ? value : null;
			if (type == typeof(float) && value is IConvertible) return System.Convert.ToSingle(value);
			if (type == typeof(Vector3) && value is Vector2) return (Vector3)(Vector2)value;
			if (type == typeof(Vector2) && value is Vector3) return (Vector2)(Vector3)value;
			return null;
		}

		object Get(object target) { return property != null ? property.GetValue(target) : field.GetValue(target); }

		void Set(object target, object value)
		{
			if (property != null) property.SetValue(target, value);
			else field.SetValue(target, value);
		}

		internal void Start(object target)
		{
			startValue = Get(target);
			if (plugin != null) plugin.Startup(startValue);
		}

		internal void Apply(object target, float e)
		{
			Set(target, plugin != null ? plugin.Evaluate(e) : Lerp(startValue, endValue, e));
		}

		static object Lerp(object a, object b, float e)
		{
			if (a is float) return (float)a + ((float)b - (float)a) * e;
			if (a is Vector3) return (Vector3)a + ((Vector3)b - (Vector3)a) * e;
			if (a is Vector2) return (Vector2)a + ((Vector2)b - (Vector2)a) * e;
			return (Color)a + ((Color)b - (Color)a) * e;
		}
	}
}

namespace Holoville.HOTween.Core
{
	public abstract class ABSTweenComponent
	{
		internal bool killed;
		internal bool completed;

		internal bool IsDone { get { return killed || completed; } }

		/// <summary>Stops the tween where it is, without a callback.</summary>
		public void Kill()
		{
			killed = true;
		}
	}

	public static class TweenDelegate
	{
		public delegate void TweenCallback();
		public delegate void TweenCallbackWParms(TweenEvent p_callbackData);
	}
}
