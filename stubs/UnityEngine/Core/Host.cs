// Stand-in for the engine's player loop: the host side (scene builders, start, frames, prefabs) and the lifecycle it runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> running = new List<Coroutine>();
        static List<(Object target, float at)> destroyQueue = new List<(Object, float)>();
        static List<AsyncOperation> loads = new List<AsyncOperation>();
        static List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static bool beforeEndOfFrame;
        static float fixedAccumulator;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at;
            public float repeat;
        }

        internal static event Action FixedStepped;
        internal static event Action Updated;
        internal static event Action FrameEnded;
        internal static event Action WorldReset;

        // ---- host side ----

        public static void RegisterScene(string name, Action build)
        {
            builders[name] = build;
            if (!sceneOrder.Contains(name))
                sceneOrder.Add(name);
        }

        // Empties the world, then loads the scene as the engine does on start.
        public static void StartIn(string sceneName)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed)
                    DestroyNow(go);
            objects = new List<GameObject>();
            running = new List<Coroutine>();
            destroyQueue = new List<(Object, float)>();
            loads = new List<AsyncOperation>();
            invokes = new List<Invocation>();
            building = 0;
            fixedAccumulator = 0f;
            SceneManager.ClearHandlers();
            Time.Reset();
            WorldReset?.Invoke();
            Load(new AsyncOperation { sceneName = sceneName });
        }

        // Runs one frame in the engine's order.
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.scaledDelta = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Time.time += Time.scaledDelta;
            Time.timeSinceLevelLoad += Time.scaledDelta;
            beforeEndOfFrame = true;

            RunStarts();
            fixedAccumulator += Time.scaledDelta;
            // The catch-up steps have no cap, so a long frame runs every fixed step that fits,
            // while Unity limits them through Time.maximumDeltaTime.
            while (Time.timeScale > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = Time.fixedDeltaTime;
                try
                {
                    CallAll("FixedUpdate");
                    FixedStepped?.Invoke();
                }
                finally
                {
                    Time.inFixedStep = -1f;
                }
            }
            RunStarts();
            CallAll("Update");
            Updated?.Invoke();
            ResumeCoroutines(false);
            RunInvokes();
            CallAll("LateUpdate");
            // Called once per frame with no GUI events, while Unity calls OnGUI once for each GUI
            // event, often several times a frame.
            CallAll("OnGUI");
            RenderCameras();
            beforeEndOfFrame = false;
            ResumeCoroutines(true);
            // Scheduled destroys run here, after rendering and the end-of-frame coroutines, while
            // Unity finishes them after the Update loop and before rendering.
            ProcessDestroys();
            FrameEnded?.Invoke();
            ProcessLoads();
        }

        // Takes the object out of every scene: it keeps its state and gets no calls until instantiated.
        public static void MakePrefab(GameObject go)
        {
            foreach (GameObject g in go.Descendants(true))
            {
                if (g.activeInHierarchy)
                    Deactivate(g);
                g.prefab = true;
                g.pending = false;
            }
            go.transform.SetParent(null, true);
        }

        // ---- objects ----

        internal static void Register(GameObject go)
        {
            go.pending = building > 0;
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            return objects.Where(g => !g.pending && g.activeInHierarchy).ToList();
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            if (type == typeof(GameObject))
                return LiveObjects().Cast<Object>();
            return LiveObjects().SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>().ToList();
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            return c;
        }

        internal static void ComponentAdded(Component c)
        {
            GameObject go = c.gameObject;
            if (!go.pending && go.activeInHierarchy)
                Wake(c);
        }

        static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                CallOn(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !b.enableCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                b.enableCalled = true;
                CallOn(c, "OnEnable");
            }
        }

        // Wakes an object that became live, then its active children: parents before children.
        internal static void Activate(GameObject go)
        {
            if (go.pending || !go.activeInHierarchy)
                return;
            foreach (Component c in go.components.ToList())
            {
                if (c.destroyed || !go.activeInHierarchy)
                    continue;
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active)
                    Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                Disable(c);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active)
                    Deactivate(child.gameObject);
        }

        // OnDisable for a behaviour that had OnEnable, and an end to its coroutines.
        static void Disable(Component c)
        {
                if (c is Behaviour b && b.enableCalled)
                {
                    b.enableCalled = false;
                    CallOn(c, "OnDisable");
                }
                if (c is MonoBehaviour mb)
                    foreach (Coroutine co in mb.coroutines.ToList())
                        Stop(co);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            GameObject go = b.gameObject;
            if (go == null || go.pending || !go.activeInHierarchy)
                return;
            if (b.enabled)
                Wake(b);
            else if (b.enableCalled)
            {
                b.enableCalled = false;
                CallOn(b, "OnDisable");
            }
        }

        // Runs a scene builder or a clone with wakes held back until all of its objects exist.
        static List<GameObject> Build(Action make)
        {
            int before = objects.Count;
            building++;
            try
            {
                make();
            }
            finally
            {
                building--;
            }
            List<GameObject> made = objects.Skip(before).Where(g => g.pending).ToList();
            if (building == 0)
                foreach (GameObject g in made)
                    g.pending = false;
            return made;
        }

        static void WakeAll(List<GameObject> made)
        {
            foreach (GameObject g in made)
            {
                Transform p = g.transform.parentTransform;
                if (p == null || !made.Contains(p.gameObject))
                    Activate(g);
            }
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                return original.CloneShallow();
            var map = new Dictionary<object, object>();
            GameObject copy = null;
            List<GameObject> made = Build(() => copy = CloneTree(source, map));
            copy.name = source.name + "(Clone)";
            foreach (Component c in made.SelectMany(g => g.components))
                Remap(c, map);
            if (parent != null)
                copy.transform.SetParent(parent, worldStays);
            if (position.HasValue)
                copy.transform.position = position.Value;
            if (rotation.HasValue)
                copy.transform.rotation = rotation.Value;
            WakeAll(made);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(true);
            copy.name = source.name;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.active = source.active;
            map[source] = copy;
            Register(copy);
            foreach (Component c in source.components.Where(c => !c.destroyed))
            {
                Component cc = (Component)c.CloneShallow();
                cc.owner = copy;
                cc.awoken = false;
                cc.destroyed = false;
                if (cc is Behaviour b)
                {
                    b.enableCalled = false;
                    b.started = false;
                }
                if (cc is MonoBehaviour mb)
                    mb.coroutines = new List<Coroutine>();
                if (cc is Transform t)
                {
                    t.ResetHierarchyForClone();
                    copy.transform = t;
                }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.ToList())
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        // Points the copy's references into the copied hierarchy at the copies; lists and arrays are copied.
        static void Remap(Component c, Dictionary<object, object> map)
        {
            // Private and non-serialized fields are remapped as well, while Unity's Instantiate
            // carries over only serialized fields.
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(Transform) || f.DeclaringType == typeof(MonoBehaviour))
                        continue;
                    object value = f.GetValue(c);
                    if (value == null)
                        continue;
                    if (map.TryGetValue(value, out object mapped))
                        f.SetValue(c, mapped);
                    else if (value is Array array && !(value is string))
                    {
                        Array copyArray = (Array)array.Clone();
                        for (int i = 0; i < copyArray.Length; i++)
                        {
                            object e = copyArray.GetValue(i);
                            if (e != null && map.TryGetValue(e, out object me))
                                copyArray.SetValue(me, i);
                        }
                        f.SetValue(c, copyArray);
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        IList copyList = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object e in list)
                            copyList.Add(e != null && map.TryGetValue(e, out object me) ? me : e);
                        f.SetValue(c, copyList);
                    }
                }
            }
        }

        // ---- destroying ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add((obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            List<(Object target, float at)> due = destroyQueue.Where(d => d.at <= Time.time + 1e-5f).ToList();
            destroyQueue = destroyQueue.Except(due).ToList();
            foreach (var d in due)
                if (!d.target.destroyed)
                    DestroyNow(d.target);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                bool live = go.activeInHierarchy && !go.pending;
                if (live)
                    Deactivate(go);
                foreach (Transform child in go.transform.children.ToList())
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToList())
                {
                    if (c.awoken && !(c is Transform))
                        CallOn(c, "OnDestroy");
                    c.destroyed = true;
                }
                Transform p = go.transform.parentTransform;
                if (p != null)
                    p.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform takes its whole GameObject with it here, while Unity
                // refuses to destroy a Transform and logs an error.
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                Disable(c);
                if (c.awoken)
                    CallOn(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // ---- calls ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        internal static void Call(Component c, MethodInfo m, params object[] args)
        {
            object[] parameters = m.GetParameters().Length == 0 ? null : args.Take(m.GetParameters().Length).ToArray();
            if (parameters != null && parameters.Length < m.GetParameters().Length)
                parameters = new object[m.GetParameters().Length];
            object result;
            try
            {
                result = m.Invoke(c, parameters);
            }
            catch (TargetInvocationException e)
            {
                // The message's exception leaves the frame here, while Unity logs an exception
                // from a script message and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            // Any message that returns an IEnumerator is started as a coroutine, Update and Awake
            // included, while Unity allows this only for Start and some event messages.
            if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy)
                mb.StartCoroutine(routine);
        }

        static void CallOn(Component c, string method)
        {
            MethodInfo m = FindMethod(c.GetType(), method);
            if (m != null && m.GetParameters().Length == 0)
                Call(c, m);
        }

        static IEnumerable<Behaviour> LiveBehaviours()
        {
            return LiveObjects().SelectMany(g => g.components.ToList()).OfType<Behaviour>().ToList();
        }

        static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (Behaviour b in LiveBehaviours())
                {
                    if (b.started || !b.awoken || !b.enabled || b.destroyed || !b.gameObject.activeInHierarchy)
                        continue;
                    b.started = true;
                    any = true;
                    CallOn(b, "Start");
                }
            }
        }

        static void CallAll(string method)
        {
            foreach (Behaviour b in LiveBehaviours())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                    CallOn(b, method);
        }

        static void RenderCameras()
        {
            foreach (Camera cam in FindLive(typeof(Camera)).Cast<Camera>().ToList())
            {
                if (!cam.enabled || cam.destroyed)
                    continue;
                // Both textures are new and blank, so OnRenderImage gets no camera image in
                // source, unlike Unity, where source holds what the camera rendered.
                RenderTexture source = new RenderTexture(Screen.width, Screen.height, 24);
                RenderTexture destination = new RenderTexture(Screen.width, Screen.height, 24);
                foreach (Behaviour b in cam.gameObject.components.OfType<Behaviour>().ToList())
                {
                    if (!b.started || !b.enabled || b.destroyed)
                        continue;
                    MethodInfo m = FindRenderMethod(b.GetType());
                    if (m != null)
                        m.Invoke(b, new object[] { source, destination });
                }
            }
        }

        // OnRenderImage takes the source and destination textures, so FindMethod (one parameter at most) misses it.
        static MethodInfo FindRenderMethod(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod("OnRenderImage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, new[] { typeof(RenderTexture), typeof(RenderTexture) }, null);
                if (m != null)
                    return m;
            }
            return null;
        }

        // ---- coroutines ----

        // Runs a coroutine until its next yield, then records what it waits for.
        internal static void Step(Coroutine co)
        {
            while (!co.done)
            {
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                {
                    Stop(co);
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch
                {
                    Stop(co);
                    throw;
                }
                if (co.done)
                    return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Stop(co);
                        return;
                    }
                    continue;
                }
                object current = top.Current;
                co.waitingOn = current;
                if (current is WaitForSeconds w)
                    co.resumeAt = Time.time + w.seconds;
                else if (current is WaitForEndOfFrame)
                    co.resumeFrame = beforeEndOfFrame ? Time.frameCount : Time.frameCount + 1;
                else if (current is CustomYieldInstruction)
                {
                    if (!((CustomYieldInstruction)current).keepWaiting)
                        co.waitingOn = null;
                    co.resumeFrame = Time.frameCount;
                }
                else if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                else
                    co.resumeFrame = Time.frameCount;
                if (!running.Contains(co))
                    running.Add(co);
                return;
            }
        }

        internal static void Stop(Coroutine co)
        {
            co.done = true;
            running.Remove(co);
            co.owner.coroutines.Remove(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.waitingOn;
            if (w is WaitForEndOfFrame)
                return endOfFrame && Time.frameCount >= co.resumeFrame;
            if (endOfFrame)
                return false;
            if (w is WaitForSeconds)
                return Time.time >= co.resumeAt - 1e-5f;
            if (w is CustomYieldInstruction cy)
                return !cy.keepWaiting;
            if (w is Coroutine other)
                return other.done;
            if (w is AsyncOperation op)
                return op.isDone;
            return Time.frameCount > co.resumeFrame;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in running.ToList())
            {
                if (co.done || !Ready(co, endOfFrame))
                    continue;
                running.Remove(co);
                Step(co);
            }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            invokes.RemoveAll(i => i.target == target && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour target, string method)
        {
            return invokes.Any(i => i.target == target && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToList())
            {
                if (!i.target)
                {
                    invokes.Remove(i);
                    continue;
                }
                if (Time.time < i.at - 1e-5f || !i.target.gameObject.activeInHierarchy)
                    continue;
                if (i.repeat > 0f)
                    i.at += i.repeat;
                else
                    invokes.Remove(i);
                MethodInfo m = FindMethod(i.target.GetType(), i.method);
                if (m != null)
                    Call(i.target, m);
            }
        }

        // ---- scenes ----

        internal static string SceneName(int buildIndex)
        {
            return sceneOrder[buildIndex];
        }

        internal static AsyncOperation QueueLoad(string sceneName)
        {
            if (!builders.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' has no builder registered");
            AsyncOperation op = new AsyncOperation { sceneName = sceneName };
            loads.Add(op);
            return op;
        }

        static void ProcessLoads()
        {
            while (loads.Count > 0)
            {
                AsyncOperation op = loads[0];
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    return;
                }
                loads.RemoveAt(0);
                Load(op);
            }
        }

        // Destroys what is not kept, builds the new scene, wakes it, then raises sceneLoaded.
        static void Load(AsyncOperation op)
        {
            foreach (GameObject go in objects.Where(g => !g.keptOnLoad && !g.prefab && g.transform.parentTransform == null).ToList())
                if (!go.destroyed)
                    DestroyNow(go);
            Scene scene = new Scene { name = op.sceneName, buildIndex = sceneOrder.IndexOf(op.sceneName) };
            SceneManager.active = scene;
            Time.timeSinceLevelLoad = 0f;
            List<GameObject> made = Build(builders[op.sceneName]);
            WakeAll(made);
            op.progress = 1f;
            op.isDone = true;
            SceneManager.RaiseLoaded(scene);
        }
    }
}
