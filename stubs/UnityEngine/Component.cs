// Stand-in for Unity's engine (UnityEngine): Component, Behaviour, MonoBehaviour, coroutines and Invoke.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour b && gameObject is not null) EngineHost.Sync(b);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, live, started; // live: OnEnable sent and no OnDisable since

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = this, routine = routine };
			// On an inactive object this stub returns a Coroutine already marked done, whereas
			// Unity logs the same error and returns null.
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				co.done = true;
				return co;
			}
			EngineHost.Step(co);
			if (!co.done) EngineHost.routines.Add(co);
			return co;
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.invokes.Add(new EngineHost.Timer { owner = this, method = methodName, frame = EngineHost.frame + 1, due = Time.time + time });
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;        // not before this frame
		internal float until;      // nor before this game time
	}
}
