// Stand-in for HOTween (Holoville.HOTween), the tween library that no registry serves here: a small
// working replacement with the members the game's scripts call. Tweens move float, Vector3 or
// Color fields and properties, eased, once a frame by Time.deltaTime, so they freeze while the
// game is paused.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum LoopType { Restart, Yoyo, YoyoInverse }
	/// <summary>
	/// Only two ease types exist here, out of HOTween's many.
	/// </summary>
	public enum EaseType { EaseOutQuad, EaseInQuad }

	public class TweenDelegate
	{
		public delegate void TweenCallback();
	}

	/// <summary>
	/// Sequence has no members here, unlike HOTween's, which chains and groups tweens.
	/// </summary>
	public class Sequence { }

	public class TweenParms
	{
		internal readonly List<Tuple<string, object, bool>> props = new List<Tuple<string, object, bool>>();
		internal int loops = 1;
		internal LoopType loopType;
		internal EaseType ease;
		internal TweenDelegate.TweenCallback onComplete;
		internal bool paused, autoKill = true;

		public TweenParms Prop(string name, object value, bool isRelative = false)
		{
			props.Add(Tuple.Create(name, value, isRelative));
			return this;
		}
		public TweenParms Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
		public TweenParms Ease(EaseType ease) { this.ease = ease; return this; }
		public TweenParms OnComplete(TweenDelegate.TweenCallback callback) { onComplete = callback; return this; }
		public TweenParms Pause(bool pause = true) { paused = pause; return this; }
		public TweenParms AutoKill(bool autoKill) { this.autoKill = autoKill; return this; }
	}

	public class Tweener
	{
		internal readonly object target;
		readonly float duration;
		readonly TweenParms parms;
		readonly MemberInfo[] members;
		object[] starts;
		float elapsed;
		internal bool killed;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			this.parms = parms;
			isPaused = parms.paused;
			members = parms.props.Select(p => target.GetType().GetMember(p.Item1)[0]).ToArray();
		}

		public bool isPaused { get; private set; }
		public void Play() { isPaused = false; }
		public void Pause() { isPaused = true; }
		public void Kill() { killed = true; }

		/// <summary>Puts the start values back and leaves the tween paused at its start.</summary>
		public void Rewind()
		{
			elapsed = 0;
			isPaused = true;
			if (starts != null)
				Apply(0);
		}

		object Get(MemberInfo m) { return m is FieldInfo ? ((FieldInfo)m).GetValue(target) : ((PropertyInfo)m).GetValue(target); }

		void Set(MemberInfo m, object v)
		{
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, v);
			else ((PropertyInfo)m).SetValue(target, v);
		}

		float Ease(float t) { return parms.ease == EaseType.EaseInQuad ? t * t : 1 - (1 - t) * (1 - t); }

		/// <summary>Sets each member at the eased fraction between its start and end values.</summary>
		void Apply(float fraction)
		{
			for (int i = 0; i < members.Length; i++)
			{
				object start = starts[i], end = parms.props[i].Item2;
				bool relative = parms.props[i].Item3;
				if (start is Vector3)
				{
					Vector3 a = (Vector3)start, b = relative ? a + (Vector3)end : (Vector3)end;
					Set(members[i], Vector3.Lerp(a, b, fraction));
				}
				else if (start is Color)
				{
					Color a = (Color)start, b = relative ? a + (Color)end : (Color)end;
					Set(members[i], Color.Lerp(a, b, fraction));
				}
				else
				{
					// Any member that is neither Vector3 nor Color is read as a float here, where
					// HOTween also tweens types such as int and Quaternion.
					float a = (float)start, b = Convert.ToSingle(end) + (relative ? a : 0);
					Set(members[i], a + (b - a) * fraction);
				}
			}
		}

		/// <summary>Start values are read when the tween first runs.</summary>
		internal void Update(float dt)
		{
			if (isPaused || killed)
				return;
			if (target is UnityEngine.Object && !(UnityEngine.Object)target)
			{
				killed = true;
				return;
			}
			if (starts == null)
				starts = members.Select(Get).ToArray();
			elapsed += dt;
			int loops = parms.loops;
			bool done = loops >= 0 && elapsed >= duration * loops;
			float time = done ? duration * loops : elapsed;
			int loop = Math.Min((int)(time / duration), done ? loops - 1 : int.MaxValue);
			float t = Math.Min((time - loop * duration) / duration, 1);
			bool back = parms.loopType != LoopType.Restart && loop % 2 == 1;
			Apply(!back ? Ease(t) : parms.loopType == LoopType.Yoyo ? Ease(1 - t) : 1 - Ease(t));
			if (!done)
				return;
			if (parms.onComplete != null)
				parms.onComplete();
			if (parms.autoKill)
				killed = true;
			else
				isPaused = true;
		}
	}

	public static class HOTween
	{
		/// <summary>Advances the tweens from an object that lives across scene loads.</summary>
		class Runner : MonoBehaviour
		{
			internal readonly List<Tweener> tweens = new List<Tweener>();

			void Update()
			{
				tweens.RemoveAll(t => t.killed);
				foreach (Tweener tween in tweens.ToList())
					tween.Update(Time.deltaTime);
			}
		}

		static Runner runner;

		static List<Tweener> Tweens()
		{
			if (!runner)
			{
				var go = new GameObject("HOTween");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<Runner>();
			}
			return runner.tweens;
		}

		/// <summary>
		/// Init ignores all three arguments here and only creates the runner, which is always kept
		/// across scene loads; in HOTween, permanentInstance decides that.
		/// </summary>
		public static void Init(bool permanentInstance, bool renameInstance, bool allowOverwriteManager) { Tweens(); }

		public static Tweener To(object target, float duration, string propName, object endValue)
		{
			return To(target, duration, new TweenParms().Prop(propName, endValue));
		}

		public static Tweener To(object target, float duration, TweenParms parms)
		{
			var tween = new Tweener(target, duration, parms);
			Tweens().Add(tween);
			return tween;
		}

		public static void Kill()
		{
			foreach (Tweener tween in Tweens())
				tween.Kill();
		}

		/// <summary>
		/// includeNestedTweens is ignored; with no Sequence able to hold tweens, there are none
		/// nested to include.
		/// </summary>
		public static List<Tweener> GetTweenersByTarget(object target, bool includeNestedTweens)
		{
			return Tweens().Where(t => !t.killed && t.target == target).ToList();
		}
	}
}
