// Stand-in only, not part of Unity's API: the frame loop and object registry that the host program and the tests drive in place of the Unity player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(Object obj, float time)> pendingDestroy = new List<(Object, float)>();
		static readonly HashSet<GameObject> deferred = new HashSet<GameObject>();
		static readonly List<MonoBehaviour> deferredBehaviours = new List<MonoBehaviour>();
		static int deferDepth;
		internal static int assetDepth;
		static float fixedAccumulator;

		internal class Invocation { public MonoBehaviour owner; public string method; public float time, rate; }

		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static void Step(float dt = 1f / 60f)
		{
			Time.BeginFrame(dt);
			SceneManager.Tick();
			for (bool any = true; any;)
			{
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.enableCalled && !mb.destroyed)
					{
						any = mb.started = true;
						if (Send(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
					}
			}
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Time.fixedTime += Time.fixedDeltaTime;
				Broadcast("FixedUpdate");
				Physics2D.Simulate(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			Broadcast("Update");
			RunCoroutines();
			Broadcast("LateUpdate");
			foreach (Invocation inv in invokes.ToArray())
			{
				if (Object.IsNull(inv.owner)) { invokes.Remove(inv); continue; }
				if (Time.time < inv.time) continue;
				if (inv.rate < 0) invokes.Remove(inv); else inv.time += Math.Max(inv.rate, 0.0001f);
				Send(inv.owner, inv.method);
			}
			foreach (var entry in pendingDestroy.ToArray())
				if (entry.time <= Time.time)
				{
					pendingDestroy.Remove(entry);
					DestroyNow(entry.obj);
				}
		}

		public static void Run(int frames, float dt = 1f / 60f)
		{
			for (int i = 0; i < frames; i++) Step(dt);
		}

		// A fresh world, as if the player quit (OnDisable, OnDestroy) and started again.
		public static void Reset()
		{
			deferred.Clear(); deferredBehaviours.Clear(); deferDepth = assetDepth = 0;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null) DestroyNow(go);
			foreach (ScriptableObject so in scriptables.ToArray()) DestroyNow(so);
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); Physics2D.colliders.Clear(); Physics2D.bodies.Clear(); scriptables.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
			fixedAccumulator = 0;
			Exceptions.Clear();
			Time.Reset();
			SceneManager.Reset();
			Resources.cache.Clear();
			Application.Reset();
			ModulesState.Reset();
			PlayerPrefs.Load();
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && mb.enableCalled && !mb.destroyed && mb.enabled) Send(mb, message);
		}

		// Messages

		// The message's method on the type (null when it has none), looked up and compiled once per type and message.
		static readonly Dictionary<(Type, string), Func<object, object>> methods = new Dictionary<(Type, string), Func<object, object>>();

		static Func<object, object> FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out Func<object, object> f)) return f;
			MethodInfo m = null;
			for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
				m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(type, name)] = m == null ? null : Invoker(m);
		}

		static readonly Dictionary<MethodInfo, Func<object, object>> invokers = new Dictionary<MethodInfo, Func<object, object>>();

		static Func<object, object> Invoker(MethodInfo m)
		{
			if (invokers.TryGetValue(m, out Func<object, object> f)) return f;
			var target = Expression.Parameter(typeof(object));
			Expression call = Expression.Call(Expression.Convert(target, m.DeclaringType), m);
			call = m.ReturnType == typeof(void)
				? Expression.Block(call, Expression.Constant(null))
				: Expression.Convert(call, typeof(object));
			return invokers[m] = Expression.Lambda<Func<object, object>>(call, target).Compile();
		}

		internal static object Send(Object target, string message)
		{
			Func<object, object> call = FindMethod(target.GetType(), message);
			if (call == null) return null;
			try { return call(target); }
			catch (Exception e) { Report(e); }
			return null;
		}

		// Stand-in only: sends a message (OnTriggerEnter2D, OnCollisionEnter2D...) to every script of the object, enabled or not, as the physics engine would.
		public static void SendMessage(GameObject target, string message, object argument = null)
		{
			foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
			{
				MethodInfo m = null;
				for (Type t = mb.GetType(); t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == message && (x.GetParameters().Length == 0 || (x.GetParameters().Length == 1 && (argument == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(argument)))));
				if (m == null || mb.destroyed) continue;
				try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { argument }); }
				catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			}
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		// [RuntimeInitializeOnLoadMethod] static methods, run once as the first scene loads.
		internal static void RunInitializeOnLoad(bool afterSceneLoad)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly != typeof(Object).Assembly && !assembly.GetReferencedAssemblies().Any(a => a.Name == typeof(Object).Assembly.GetName().Name)) continue;
				foreach (Type type in assembly.GetTypes())
					foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						RuntimeInitializeOnLoadMethodAttribute a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
						if (a == null || (a.loadType == RuntimeInitializeLoadType.AfterSceneLoad) != afterSceneLoad) continue;
						try { m.Invoke(null, null); }
						catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
					}
			}
		}

		// Lifecycle

		internal static bool IsDeferred(GameObject go) => deferDepth > 0 && deferred.Contains(go);

		internal static void BeginDefer() => deferDepth++;

		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			deferred.Clear();
			MonoBehaviour[] list = deferredBehaviours.ToArray();
			deferredBehaviours.Clear();
			foreach (MonoBehaviour mb in list) Activate(mb);
		}

		internal static void Created(GameObject go)
		{
			if (assetDepth > 0) { go.isAsset = true; return; }
			objects.Add(go);
			if (deferDepth > 0) deferred.Add(go);
		}

		internal static void Added(Component c)
		{
			if (c.owner.isAsset) return;
			if (c is Collider2D collider) Physics2D.colliders.Add(collider);
			if (c is Rigidbody2D body) Physics2D.bodies.Add(body);
			if (c is not MonoBehaviour mb) return;
			behaviours.Add(mb);
			if (IsDeferred(mb.owner)) deferredBehaviours.Add(mb);
			else Activate(mb);
		}

		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.owner.isAsset || IsDeferred(mb.owner) || !mb.owner.activeInHierarchy) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Send(mb, "Awake");
			}
			if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.owner.activeInHierarchy)
			{
				mb.enableCalled = true;
				Send(mb, "OnEnable");
			}
		}

		internal static void Deactivate(MonoBehaviour mb, bool objectInactive)
		{
			if (objectInactive) StopCoroutines(mb);
			if (!mb.enableCalled) return;
			mb.enableCalled = false;
			Send(mb, "OnDisable");
		}

		internal static void ActiveChanged(GameObject go, bool before)
		{
			if (go.isAsset || IsDeferred(go) || before == go.activeInHierarchy) return;
			Walk(go, !before);
		}

		static void Walk(GameObject go, bool activate)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
				{
					if (activate) Activate(mb); else Deactivate(mb, true);
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Walk(child.gameObject, activate);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree)
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray()) Deactivate(mb, true);
				foreach (GameObject g in tree)
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
						if (mb.awoken && !mb.destroyed) Send(mb, "OnDestroy");
				go.transform.Detach();
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (obj is Component c)
			{
				// A Transform is kept without any message, where Unity refuses to destroy it and
				// logs an error.
				if (c is Transform) return;
				if (c is MonoBehaviour mb)
				{
					Deactivate(mb, true);
					if (mb.awoken) Send(mb, "OnDestroy");
				}
				Forget(c);
				c.owner.components.Remove(c);
			}
			else
			{
				if (obj is ScriptableObject so)
				{
					Send(so, "OnDisable");
					Send(so, "OnDestroy");
					scriptables.Remove(so);
				}
				obj.destroyed = true;
			}
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.children) Collect(t.gameObject, list);
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is Collider2D collider) Physics2D.colliders.Remove(collider);
			if (c is Rigidbody2D body) Physics2D.bodies.Remove(body);
			if (c is not MonoBehaviour mb) return;
			behaviours.Remove(mb);
			StopCoroutines(mb);
			invokes.RemoveAll(i => i.owner == mb);
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.owner == mb) c.Stop();
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (!c.done && c.Ready()) Advance(c);
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e); c.Stop(); return; }
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count > 0) continue;
					c.Stop();
					foreach (Coroutine waiter in coroutines.ToArray())
						if (waiter.IsWaitingFor(c)) Advance(waiter);
					return;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.Wait(y);
				return;
			}
		}
	}
}
