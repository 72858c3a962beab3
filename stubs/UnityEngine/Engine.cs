// Stand-in for the Unity engine's player loop (UnityEngine), headless: the host builds a scene
// with the engine's API, registers its assets, then runs frames, gives input and reads a text
// "render" of what each camera sees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invoke
        {
            public MonoBehaviour owner;
            public string methodName;
            public float next, rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool playing;
        internal static int errors;
        static bool inEndOfFrame;
        static GameObject hovered;

        /// <summary>Messages that failed or were logged as errors since the last Reset.</summary>
        public static int Errors { get { return errors; } }

        /// <summary>True once a script called Application.Quit.</summary>
        public static bool QuitRequested { get { return Application.quitting; } }

        /// <summary>Forgets every object, asset and setting, for a new scene.</summary>
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); pendingDestroy.Clear();
            Resources.assets.Clear(); GUI.drawn.Clear(); PlayerPrefs.Forget();
            Time.frameCount = 0;
            Input.mousePosition = Vector3.zero; Input.mouseDown = false; Input.keyDown = KeyCode.None;
            Screen.SetResolution(1024, 768, false); Screen.showCursor = true;
            Application.isEditor = false; Application.quitting = false;
            playing = false; errors = 0; hovered = null;
        }

        /// <summary>An asset: out of play, found by Resources.Load under the path.</summary>
        public static void Register(string path, Object asset)
        {
            Resources.assets[path] = asset;
            if (asset is GameObject go) MarkAsset(go);
        }

        static void MarkAsset(GameObject go)
        {
            go.asset = true;
            foreach (Transform child in go.transform) MarkAsset(child.gameObject);
        }

        /// <summary>Ends the building: Awake and OnEnable for active objects in creation order.</summary>
        public static void Begin()
        {
            playing = true;
            foreach (var o in objects.ToArray())
                if (o.inPlay) foreach (var c in o.components.ToArray()) Awaken(c);
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void MoveMouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }

        /// <summary>Moves to the point for a frame, then presses the left button there for one frame.</summary>
        public static void Click(float x, float y)
        {
            MoveMouse(x, y);
            Frame();
            Input.mouseDown = true;
            Frame();
        }

        public static void PressKey(KeyCode key)
        {
            Input.keyDown = key;
            Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            foreach (var mb in behaviours.ToArray())
                if (mb.awoken && !mb.started && Live(mb)) { mb.started = true; Send(mb, "Start"); }
            // Exactly one FixedUpdate is sent per frame here, where Unity sends as many as the
            // elapsed fixed steps call for, zero or several; Frame sends no LateUpdate at all.
            Phase("FixedUpdate");
            // Only OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDown are sent here; Unity
            // also sends OnMouseUp, OnMouseDrag and OnMouseUpAsButton.
            MouseMessages();
            Phase("Update");
            RunCoroutines();
            RunInvokes();
            // WaitForEndOfFrame coroutines resume here, before OnGUI, whereas Unity resumes them
            // after OnGUI at the very end of the frame.
            inEndOfFrame = true;
            RunCoroutines();
            inEndOfFrame = false;
            GUI.drawn.Clear();
            Phase("OnGUI");
            while (pendingDestroy.Count > 0)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            Input.mouseDown = false;
            Input.keyDown = KeyCode.None;
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.inPlay; }

        static void Phase(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && Live(mb)) Send(mb, message);
        }

        static void MouseMessages()
        {
            GameObject hit = null;
            foreach (var cam in Cameras())
            {
                if (!cam.pixelRect.Contains(Input.mousePosition)) continue;
                var hits = Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), float.PositiveInfinity, ~(1 << 2));
                if (hits.Length > 0) { hit = hits[0].collider.gameObject; break; }
            }
            if (hit != hovered)
            {
                if (hovered) hovered.SendMessage("OnMouseExit");
                hovered = hit;
                if (hit) hit.SendMessage("OnMouseEnter");
            }
            if (hovered) hovered.SendMessage("OnMouseOver");
            if (hovered && Input.mouseDown) hovered.SendMessage("OnMouseDown");
        }

        static IEnumerable<Camera> Cameras()
        {
            return objects.Where(o => o.inPlay).Select(o => o.GetComponent<Camera>())
                          .Where(c => c != null && c.enabled).OrderByDescending(c => c.depth).ToList();
        }

        // ---- messages ----

        static MethodInfo Method(Type type, string name)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name), out found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                         .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        internal static object Call(Component c, string name, object value)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                errors++;
                Console.Error.WriteLine("exception in {0}.{1}: {2}", c.GetType().Name, name, e.InnerException);
                return null;
            }
        }

        internal static void Send(Component c, string name, object value = null)
        {
            if (c is MonoBehaviour && !c.destroyed) Call(c, name, value);
        }

        internal static void Awaken(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled && mb.gameObject.inPlay) Send(mb, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            if (!playing || !go.inPlay) return;
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null) continue;
                if (!mb.awoken) Awaken(mb);
                else if (mb.enabled) Send(mb, "OnEnable");
            }
        }

        internal static void Deactivated(GameObject go)
        {
            // Only coroutines stop here, and OnDisable is never sent, while Unity sends it to each
            // enabled script when its object is deactivated.
            foreach (var mb in go.components.OfType<MonoBehaviour>()) StopCoroutines(mb);
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.inPlay)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive");
                return null;
            }
            var co = new Coroutine { routine = routine, methodName = methodName, owner = owner };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (co.owner == owner) co.done = true;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                errors++;
                Console.Error.WriteLine("exception in coroutine of {0}: {1}", co.owner.GetType().Name, e);
                co.done = true;
                return;
            }
            object y = co.routine.Current;
            co.resumeFrame = Time.frameCount + 1;
            co.resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
            co.endOfFrame = y is WaitForEndOfFrame;
            if (co.endOfFrame && !inEndOfFrame) co.resumeFrame = Time.frameCount;
            co.waitingFor = y as Coroutine;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.endOfFrame != inEndOfFrame || !co.owner.gameObject.inPlay) continue;
                if (Time.frameCount < co.resumeFrame || Time.time + 1e-4f < co.resumeTime) continue;
                if (co.waitingFor != null && !co.waitingFor.done) continue;
                Advance(co);
            }
            coroutines.RemoveAll(co => co.done || co.owner.destroyed);
        }

        static void RunInvokes()
        {
            invokes.RemoveAll(i => i.owner.destroyed);
            foreach (var inv in invokes.ToArray())
            {
                while (inv.owner.gameObject.inPlay && !inv.owner.destroyed && Time.time + 1e-4f >= inv.next)
                {
                    inv.next += inv.rate;
                    Send(inv.owner, inv.methodName);
                }
            }
        }

        // ---- destroying and copying ----

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                var parent = go.transform.parent;
                if (parent != null) parent.children.Remove(go.transform);
                go.destroyed = true;
                objects.Remove(go);
                if (hovered == go) hovered = null;
            }
            else if (obj is Transform t) DestroyNow(t.gameObject);
            else if (obj is Component c) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                // OnDestroy comes without a preceding OnDisable, which Unity would send first to
                // an enabled script on an active object.
                if (mb.awoken) Send(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            c.destroyed = true;
        }

        internal static Object Copy(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            if (original is Material m) return new Material(m);
            var go = original as GameObject;
            // Any other object, a component included, gets a shallow copy with no new game object;
            // Unity's Instantiate of a component clones its whole game object and returns the
            // matching component of the clone.
            if (go == null) return original.MemberwiseCopy();
            var map = new Dictionary<Object, Object>();
            var root = CopyTree(go, null, map);
            root.name = go.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is MonoBehaviour) CopyFields(pair.Key, pair.Value, map);
            if (position.HasValue) root.transform.localPosition = position.Value;
            if (rotation.HasValue) root.transform.localRotation = rotation.Value;
            if (playing)
                foreach (var copy in map.Values.OfType<GameObject>().ToList())
                    if (copy.inPlay) foreach (var c in copy.components.ToArray()) Awaken(c);
            return root;
        }

        static GameObject CopyTree(GameObject source, GameObject parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActiveSilently(source.active);
            map[source] = copy;
            map[source.transform] = copy.transform;
            var t = copy.transform;
            t.localPosition = source.transform.localPosition;
            t.localScale = source.transform.localScale;
            t.localRotation = source.transform.localRotation;
            if (parent != null) t.SetParentSilently(parent.transform);
            foreach (var c in source.components.Skip(1))
            {
                Component cc;
                if (c is MonoBehaviour) cc = (Component)Activator.CreateInstance(c.GetType(), true);
                else
                {
                    cc = (Component)c.MemberwiseCopy();
                    cc.NewInstanceId();
                    if (cc is Renderer r && r.current != r.sharedMaterial) r.material = new Material(r.current);
                    if (cc is AudioSource a) a.Stop();
                }
                map[c] = copy.AddComponentInternal(cc);
            }
            foreach (Transform child in source.transform) CopyTree(child.gameObject, copy, map);
            return copy;
        }

        /// <summary>Public fields, as the engine serializes them; references into the copy point at the copies.</summary>
        static void CopyFields(Object source, Object copy, Dictionary<Object, Object> map)
        {
            // Only public fields are copied, by reference except arrays and generic lists, which
            // get new ones with their items remapped; Unity also copies private [SerializeField]
            // fields, skips [NonSerialized] and unserializable ones such as dictionaries, and
            // clones nested serializable objects.
            for (var type = source.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    f.SetValue(copy, Remap(f.GetValue(source), map));
            var b = (Behaviour)source;
            ((Behaviour)copy).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) { Object found; return map.TryGetValue(o, out found) ? found : value; }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }

        // ---- geometry ----

        internal static Bounds Box(Transform t)
        {
            // Rotation is ignored: the box stays axis-aligned with sides equal to the absolute
            // world scale, so a scale of 2,1,-3 gives a size of 2,1,3, where Unity's bounds
            // enclose the rotated mesh.
            Vector3 s = t.lossyScale;
            return new Bounds(t.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal static bool Intersect(Ray ray, Bounds box, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            if (box.size.x <= 0 || box.size.z <= 0) return false;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { box.min.x, box.min.y, box.min.z }, hi = { box.max.x, box.max.y, box.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            if (tmin < 0 || tmax < tmin) return false;
            hit.distance = tmin;
            hit.point = ray.GetPoint(tmin);
            // u runs from 0 at the box's max x to 1 at its min x, and v likewise over z, so a hit
            // at the centre gives 0.5,0.5; Unity fills textureCoord only for mesh colliders, from
            // the mesh's UVs.
            hit.textureCoord = new Vector2((box.max.x - hit.point.x) / box.size.x, (box.max.z - hit.point.z) / box.size.z);
            return true;
        }

        // ---- the render ----

        /// <summary>A texture slot's texture, with its offset where it has one.</summary>
        static string Slot(Material mat, string name)
        {
            Vector2 cell = mat.GetTextureOffset(name);
            string tex = mat.GetTexture(name).name;
            return cell.x != 0 || cell.y != 0 ? string.Format("{0}@{1:0.###},{2:0.###}", tex, cell.x, cell.y) : tex;
        }

        /// <summary>
        /// A text list of what each camera sees (screen rectangle, texture slots, alpha, light, topmost
        /// first), the images drawn with GUI and the sounds playing.
        /// </summary>
        public static string Render()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("time {0:0.00}s, screen {1}x{2}\n", Time.time, Screen.width, Screen.height);
            foreach (var cam in Cameras().Reverse())
            {
                Rect v = cam.pixelRect;
                Color sky = cam.backgroundColor;
                sb.AppendFormat("camera {0}: viewport {1:0},{2:0} {3:0}x{4:0}, background {5:0.##},{6:0.##},{7:0.##}\n", cam.name, v.x, v.y, v.width, v.height, sky.r, sky.g, sky.b);
                var seen = new List<(float, string)>();
                foreach (var o in objects)
                {
                    var r = o.renderer;
                    string path = o.transform.parent != null ? o.transform.parent.name + "/" + o.name : o.name;
                    var light = o.GetComponent<Light>();
                    string lit = light != null && light.enabled ? string.Format(" intensity={0:0.##}", light.intensity) : "";
                    if (o.inPlay && (r == null || !r.enabled) && lit != "")
                    {
                        // A light without a renderer shows at its point.
                        Vector3 p = cam.WorldToScreenPoint(o.transform.position);
                        if (v.Contains(p) && p.z >= 0) seen.Add((p.z, string.Format("  {0} [{1:0},{2:0}]{3}", path, p.x, p.y, lit)));
                    }
                    if (!o.inPlay || r == null || !r.enabled) continue;
                    Bounds b = r.bounds;
                    Vector3 a = cam.WorldToScreenPoint(b.min), z = cam.WorldToScreenPoint(b.max);
                    float x0 = Math.Max(a.x, v.x), y0 = Math.Max(a.y, v.y), x1 = Math.Min(z.x, v.x + v.width), y1 = Math.Min(z.y, v.y + v.height);
                    if (x1 - x0 < 1 || y1 - y0 < 1 || z.z < 0) continue;
                    var mat = r.current;
                    var tex = mat == null ? null : mat.mainTexture;
                    Color col = mat != null ? mat.color : Color.white;
                    string alpha = mat != null && mat.HasProperty("_TintColor") ? string.Format(" a={0:0.##}", mat.GetColor("_TintColor").a)
                                 : mat != null && mat.HasProperty("_Color") ? string.Format(" a={0:0.##}", col.a) + (col.r + col.g + col.b < 2.99f ? string.Format(" rgb={0:0.##},{1:0.##},{2:0.##}", col.r, col.g, col.b) : "") : "";
                    string texture = tex == null ? "-" : Slot(mat, "_MainTex") + (mat.mainTextureScale.x < 0 ? " mirrored" : "");
                    foreach (var slot in mat == null ? new string[0] : mat.TextureSlots.Where(n => n != "_MainTex" && mat.GetTexture(n) != null))
                        texture += " " + slot + "=" + Slot(mat, slot);
                    Vector3 turn = o.transform.eulerAngles;
                    string turned = turn.x != 0 || turn.y != 0 || turn.z != 0 ? string.Format(" turned {0:0},{1:0},{2:0}", turn.x, turn.y, turn.z) : "";
                    seen.Add((z.z, string.Format("  {0} [{1:0},{2:0} {3:0},{4:0}] {5}{6}{7}{8}", path, x0, y0, x1, y1, texture, alpha, turned, lit)));
                }
                foreach (var line in seen.OrderBy(s => s.Item1)) sb.AppendLine(line.Item2);
            }
            foreach (var g in GUI.drawn) sb.AppendLine("gui: " + g);
            foreach (var o in objects)
                if (o.inPlay)
                    foreach (var s in o.GetComponents<AudioSource>())
                        if (s.isPlaying) sb.AppendFormat("sound: {0} ({1}) volume {2:0.##}\n", s.clip.name, o.name, s.volume);
            return sb.ToString();
        }
    }
}
